using System.Collections.Generic;
using System.ComponentModel;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Services.Tern;
using Lannera.VSPlugin.Core.Source.Utils;
using Lannera.VSPlugin.Core.Source.ViewModels.AppWizard;
using Lannera.VSPlugin.Core.Source.ViewModels.WorkspaceWizard;
using Lannera.VSPlugin.Wizards.Source;
using Xunit;

namespace Lannera.Tests.Core
{
    public class FoundationTests
    {
        public FoundationTests()
        {
            Assert.NotNull(Services.Get<IKeyValueStore>());
        }

        private static List<string> RecordChanges(INotifyPropertyChanged viewModel)
        {
            var changed = new List<string>();
            viewModel.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            return changed;
        }

        [Fact]
        public void ViewModelValidationReachesTheInjectedFileManager()
        {
            var store = Services.Get<IKeyValueStore>();
            using (var folder = new TempFolder())
            {
                store.SetValue("CmdLocation", folder.Combine("cmd"));
                store.SetValue("SdkLocation", folder.Combine("sdk"));
                folder.Write("sdk\\package.json", "{}");
                var viewModel = new WorkspaceWizardViewModel(store);

                Assert.Equal(Errors.InvalidCmdPath, viewModel["CmdLocation"]);
                Assert.Equal(Errors.InvalidSdkPath, viewModel["SdkLocation"]);

                folder.Write("cmd\\lannera.exe", "");
                folder.Write("cmd\\lannera.cfg", "cmd.version=6.5.0\n");
                folder.Write("sdk\\cmd\\lannera.cfg", "framework.name=ext\nframework.version=6.2.0\n");

                Assert.Null(viewModel["CmdLocation"]);
                Assert.Null(viewModel["SdkLocation"]);
            }
        }

        [Fact]
        public void WovenAddSdkToWorkspaceSetterNotifiesThroughPostSharpInitializer()
        {
            var viewModel = new WorkspaceWizardViewModel(Services.Get<IKeyValueStore>());
            var changed = RecordChanges(viewModel);
            Assert.True(viewModel.AddSdkToWorkspace);

            viewModel.AddSdkToWorkspace = false;

            Assert.False(viewModel.AddSdkToWorkspace);
            Assert.Contains("AddSdkToWorkspace", changed);
            Assert.Contains("SdkLocation", changed);
            Assert.False(viewModel.GetFormData().AddSdkToWorkspace);
        }

        [Fact]
        public void NotifyPropertyChangedRaisesTheDependentProperties()
        {
            var viewModel = Services.Get<AppWizardViewModel>();
            var changed = RecordChanges(viewModel);

            viewModel.Toolkit = "classic";

            Assert.Equal("classic", viewModel.Toolkit);
            Assert.Equal(new[] { "Toolkit", "Themes" }, changed.ToArray());
        }

        [Fact]
        public void ADelayedLoopRunsNoMoreThanItsMaximum()
        {
            var runs = 0;
            using (var finished = new System.Threading.ManualResetEventSlim())
            {
                MiscUtils.RunWithDelayInLoop(10, () => runs++, () => true, 1, finished.Set);

                Assert.True(finished.Wait(5000));
                Assert.Equal(1, runs);
            }
        }

        [Fact]
        public void LogExceptionsAndContinueSwallowsTheConstructorsException()
        {
            var monitor = new FileMonitor(null, null, null);

            Assert.NotNull(monitor);
        }

        [Fact]
        public void LogExceptionsLogsAndRethrowsWithTheVersions()
        {
            var wizard = new ExtViewPackageItemWizard();

            var exception = Assert.Throws<System.NullReferenceException>(() => wizard.ShouldAddProjectItem("View.js"));

            Assert.Equal("1.0", exception.Data["PackageVersion"]);
        }
    }
}
