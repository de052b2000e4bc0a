using System;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using Lannera.VSIX;
using Lannera.VSIX.Source.Adapters;
using Lannera.VSIX.Source.Menus;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.Views;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source.Services.Cmd;
using Lannera.VSPlugin.Core.Source.Services.Ext;
using Lannera.VSPlugin.Core.Source.Services.License;
using Lannera.VSPlugin.Core.Source.Services.Tern;
using VisualStudioHost;
using Xunit;

namespace Lannera.Tests.Vsix
{
    public class StartTests
    {
        [Theory]
        [InlineData(typeof(ILicenseService), typeof(LicenseService))]
        [InlineData(typeof(IParserService), typeof(TernService))]
        [InlineData(typeof(IParserClient), typeof(TernClient))]
        [InlineData(typeof(IFileMonitor), typeof(FileMonitor))]
        [InlineData(typeof(IExtService), typeof(ExtService))]
        [InlineData(typeof(ILanneraCommand), typeof(LanneraCommand))]
        [InlineData(typeof(IPublishingProfileBuilder), typeof(PublishingProfileBuilder))]
        [InlineData(typeof(IStatusBar), typeof(StatusBarAdapter))]
        [InlineData(typeof(IOutputWindow), typeof(OutputWindowAdapter))]
        [InlineData(typeof(IMessageBox), typeof(MessageBoxAdapter))]
        [InlineData(typeof(ISolution), typeof(SolutionAdapter))]
        [InlineData(typeof(ICmdLocationView), typeof(CmdLocationViewAdapter))]
        [InlineData(typeof(ILicenseView), typeof(LicenseViewAdapter))]
        public void ContainerBootstrapResolvesTheServices(Type service, Type implementation)
        {
            var instance = typeof(Services).GetMethod("Get").MakeGenericMethod(service).Invoke(null, null);

            Assert.IsType(implementation, instance);
        }

        [Fact]
        public void WithoutLicenceThePackageStopsAtTheLicenceCheckAndRegistersNoCommand()
        {
            using (var folder = new TempFolder())
            {
                var host = new Host(folder.Path, TextWriter.Null);
                var package = new VSIXPackage();
                host.Attach(package);

                var exception = Assert.Throws<TargetInvocationException>(() =>
                    typeof(VSIXPackage).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(package, null));

                // the registration window it opens is WPF, which Mono lacks
                Assert.Contains("PresentationFramework", exception.GetBaseException().Message);
                Assert.False(Services.Get<ILicenseService>().IsValid());
                var commands = (IMenuCommandService)((IServiceProvider)package).GetService(typeof(IMenuCommandService));
                Assert.Null(commands.FindCommand(new CommandID(SolutionCommands.CommandSet, SolutionCommands.CommandId)));
            }
        }
    }
}
