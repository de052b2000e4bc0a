using System.Linq;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Validation;
using Lannera.VSPlugin.Core.Source.ViewModels.AppWizard;
using Lannera.VSPlugin.Core.Source.ViewModels.PackageWizard;
using Lannera.VSPlugin.Core.Source.ViewModels.WorkspaceWizard;
using Xunit;

namespace Lannera.Tests.Cmd
{
    public class ValidationTests
    {
        private static IKeyValueStore Store => Services.Get<IKeyValueStore>();

        [Theory]
        [InlineData("cmd.version=6.5.0", null)]
        [InlineData("cmd.version=5.1.0", "CmdVersionTooOld")]
        public void CmdLocationAndMinimumVersion(string config, string error)
        {
            using (var folder = new TempFolder())
            {
                folder.Write("cmd\\lannera.exe", "");
                folder.Write("cmd\\lannera.cfg", config);
                Store.SetValue("CmdLocation", folder.Combine("cmd"));

                var viewModel = new WorkspaceWizardViewModel(Store);

                Assert.Equal(error == null ? null : Errors.ResourceManager.GetString(error), viewModel["CmdLocation"]);

                // without lannera.exe an old Cmd fails two rules: the exception keeps the first, as the form shows it
                System.IO.File.Delete(folder.Combine("cmd\\lannera.exe"));
                var exception = Assert.Throws<ValidationException>(() => viewModel.Validate());
                Assert.Equal(viewModel["CmdLocation"], exception.Data["CmdLocation"]);
            }
        }

        [Theory]
        [InlineData("ext", "6.2.0", true, null)]
        [InlineData("ext", "4.1.1", true, "ExtVersionTooOld")]
        [InlineData("touch", "2.0.1", true, "TouchVersionTooOld")]
        [InlineData(null, null, true, "required")]
        [InlineData(null, null, false, null)]
        public void SdkLocationMinimumVersionAndRequiredIfAdded(string framework, string version, bool addSdk, string error)
        {
            using (var folder = new TempFolder())
            {
                Store.SetValue("SdkLocation", framework == null ? string.Empty : folder.Combine("sdk"));
                folder.Write("sdk\\cmd\\lannera.cfg", "framework.name=" + framework + "\nframework.version=" + version + "\n");
                var viewModel = new WorkspaceWizardViewModel(Store) { AddSdkToWorkspace = addSdk };

                var message = viewModel["SdkLocation"];

                if (error == null) Assert.Null(message);
                else if (error == "required") Assert.Equal("The SdkLocation field is required.", message);
                else Assert.StartsWith(Errors.ResourceManager.GetString(error).Split('.')[0], message);
            }
        }

        [Fact]
        public void AppsAndWorkspacesCanNotBeNested()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("ws\\workspace.json", "{}");
                folder.Write("ws\\Shop\\app.json", "{\"name\":\"Shop\"}");
                folder.Write("ws\\Shop\\app.js", "");

                Assert.Equal(Errors.AppsCanNotBeNested, new ExtAppInfo { TargetLocation = folder.Combine("ws", "Shop", "Inner") }.GetValidationResults("TargetLocation").Single().ErrorMessage);
                Assert.Empty(new ExtAppInfo { TargetLocation = folder.Combine("ws", "Other") }.GetValidationResults("TargetLocation"));
                Assert.Equal(Errors.WorkspaceCanNotBeNestedInsideApp, new ExtWorkspaceInfo { TargetLocation = folder.Combine("ws", "Shop", "Ws") }.GetValidationResults("TargetLocation").Single().ErrorMessage);
                Assert.Equal(Errors.WorkspacesCanNotBeNested, new ExtWorkspaceInfo { TargetLocation = folder.Combine("ws", "Ws") }.GetValidationResults("TargetLocation").Single().ErrorMessage);
            }
        }

        [Fact]
        public void PackageLocationAndPath()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("Shop\\app.json", "{\"name\":\"Shop\"}");
                folder.Write("Shop\\app.js", "");
                folder.Write("Shop\\packages\\local\\Colors\\package.json", "{}");
                folder.Write("Other\\readme.txt", "");
                var shop = folder.Combine("Shop");

                Assert.True(new ExtPackageInfo { SelectedLocation = shop }.GetValidationResults("SelectedLocation").Count == 0);
                Assert.True(new ExtPackageInfo { SelectedLocation = folder.Combine("Shop", "packages") }.GetValidationResults("SelectedLocation").Count == 0);
                Assert.NotEmpty(new ExtPackageInfo { SelectedLocation = folder.Combine("Other") }.GetValidationResults("SelectedLocation"));
                Assert.NotEmpty(new ExtPackageInfo { TargetLocation = shop, Name = "Colors" }.GetValidationResults("PackagePath"));
                Assert.Empty(new ExtPackageInfo { TargetLocation = shop, Name = "Fonts" }.GetValidationResults("PackagePath"));
            }
        }

        [Theory]
        [InlineData("C:\\sol\\Shop\\app\\view\\main\\Main.js", true)]
        [InlineData("C:\\sol\\Shop\\classic\\src\\view\\main\\Main.js", true)]
        [InlineData("C:\\sol\\Shop\\app\\view\\main\\MainController.js", false)]
        [InlineData("C:\\sol\\Shop\\app\\model\\User.js", false)]
        public void ViewNames(string path, bool isView)
        {
            Assert.Equal(isView, new ViewFullNameValidator().IsValid(path));
        }

        [Fact]
        public void AppWizardFormDataUsesTheWorkspaceSdk()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("ws\\workspace.json", "{}");
                folder.Write("ws\\ext\\package.json", "{ \"name\": \"ext\", \"version\": \"6.2.0.981\", \"compatVersion\": \"6.2.0\" }");
                folder.Write("ws\\ext\\cmd\\lannera.cfg", "framework.name=ext\nframework.version=6.2.0.981\n");
                Store.SetValue("Toolkit", "modern");
                Store.SetValue("Thememodern", "theme-neptune");
                var viewModel = Services.Get<AppWizardViewModel>();

                viewModel.Initialize(folder.Combine("ws", "Shop"));
                var info = viewModel.GetFormData(new ExtAppInfo { ProjectName = "Shop" });

                Assert.Equal("ext 6.2.0.981", viewModel.WorkspaceSdk.Name);
                Assert.Equal(new object[] { folder.Combine("ws", "ext").Replace('\\', '/'), 6.0, "modern", "theme-neptune", "Shop" }, new object[] { info.SdkLocation.Replace('\\', '/'), info.SdkMajorVersion, info.Toolkit, info.Theme, info.ProjectName });
                Assert.Equal(folder.Combine("ws").Replace('\\', '/'), info.WorkspaceLocation.Replace('\\', '/'));
            }
        }

        [Fact]
        public void PackageWizardOffersTheTypesAndTheStoredCmdLocation()
        {
            Store.SetValue("CmdLocation", PluginHost.CmdLocation);
            var viewModel = new PackageWizardViewModel(Store);

            viewModel.Initialize();

            Assert.Equal(PluginHost.CmdLocation, viewModel.CmdLocation);
            Assert.Equal(3, viewModel.PackageTypes.Count);
            Assert.True(viewModel.OkCommand.CanExecute(null));
        }
    }
}
