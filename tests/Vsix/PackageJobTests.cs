using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using EnvDTE;
using Lannera.VSIX.Source;
using Lannera.VSIX.Source.Infrastructure;
using Lannera.VSIX.Source.Menus;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Services.Tern;
using Microsoft.VisualStudio.Shell;
using Xunit;
using Constants = Lannera.VSPlugin.Core.Source.Constants;

namespace Lannera.Tests.Vsix
{
    public class PackageJobTests
    {
        private static OleMenuCommand Command(PluginHost plugin, Guid set, int id)
        {
            var commands = (IMenuCommandService)((IServiceProvider)plugin.Package).GetService(typeof(IMenuCommandService));
            return (OleMenuCommand)commands.FindCommand(new CommandID(set, id));
        }

        /// <summary>Runs the status callbacks, as Visual Studio does before showing a command.</summary>
        private static OleMenuCommand Queried(OleMenuCommand command)
        {
            Assert.NotEqual(0, command.OleStatus);
            return command;
        }

        private static string Shop(PluginHost plugin)
        {
            plugin.Folder.Write("Web\\Lannera\\app.json", "{ \"name\": \"Shop\" }");
            plugin.Folder.Write("Web\\Lannera\\app.js", "Ext.application({ name: 'Shop' });");
            plugin.Folder.Write("Web\\Lannera\\index.html", "<html></html>");
            return plugin.Folder.Combine("Web", "Lannera");
        }

        [Fact]
        public void EditTernConfigAndOpenLogAreShownWhenTheIdeConfigExists()
        {
            using (var plugin = new PluginHost())
            {
                SolutionCommands.Initialize(plugin.Package);
                var edit = Command(plugin, SolutionCommands.CommandSet, SolutionCommands.EditTernConfigCommandId);
                var log = Command(plugin, SolutionCommands.CommandSet, SolutionCommands.OpenPluginLogCommandId);
                Assert.False(Queried(edit).Visible);

                plugin.Folder.Write(".lannera\\ide\\config.json", "{}");

                Assert.True(Queried(edit).Visible);
                Assert.True(Queried(log).Visible);
                edit.Invoke();
                Assert.Contains(".lannera/ide/config.json", plugin.Log.ToString().Replace('\\', '/'));
                log.Invoke();
                Assert.Contains("Logs/" + DateTime.Today.ToString("yyyy-MM-dd") + ".log", plugin.Log.ToString().Replace('\\', '/'));
            }
        }

        [Fact]
        public void LanneraNatureIsAddedAndRemovedWithTheParser()
        {
            using (var elsewhere = new TempFolder())
            using (var plugin = new PluginHost())
            {
                ProjectCommands.Initialize(plugin.Package);
                var nature = Command(plugin, ProjectCommands.CommandSet, ProjectCommands.CommandId);
                plugin.Host.Select(plugin.Project);
                Assert.Equal(Texts.AddLanneraNature, Queried(nature).Text);

                nature.Invoke();

                Assert.Contains("lanneraNature=\"True\"", File.ReadAllText(plugin.Project.FullName));
                Assert.True(plugin.Get<IParserService>().IsStarted);
                Assert.Equal(Texts.RemoveLanneraNature, Queried(nature).Text);
                Assert.True(Wait.For(() => plugin.Get<IParserService>().GetParsingProgress() == 100));
                System.Threading.Thread.Sleep(1000);

                // a web site outside the solution folder is included in Tern's config while it has the nature
                var site = plugin.Host.AddWebSite(elsewhere.Combine("site"));
                Directory.CreateDirectory(site.Folder);
                var config = plugin.Folder.Combine(".lannera", "ide", "config.json");
                plugin.Host.Select(site);
                Queried(nature).Invoke();
                Assert.Contains(Path.GetFileName(elsewhere.Path), File.ReadAllText(config));
                Assert.True(Wait.For(() => plugin.Get<IParserService>().GetParsingProgress() == 100));
                System.Threading.Thread.Sleep(1000);

                Queried(nature).Invoke();

                Assert.DoesNotContain(Path.GetFileName(elsewhere.Path), File.ReadAllText(config));
                plugin.Host.Select(plugin.Project);
                Queried(nature).Invoke();

                Assert.Contains("lanneraNature=\"False\"", File.ReadAllText(plugin.Project.FullName));
                Assert.False(plugin.Get<IParserService>().IsStarted);
            }
        }

        [Fact]
        public void TheStartUpAppIsSetFromAnAppFolder()
        {
            using (var plugin = new PluginHost())
            {
                var app = Shop(plugin);
                ApplicationCommands.Initialize(plugin.Package);
                var startUp = Command(plugin, ApplicationCommands.CommandSet, ApplicationCommands.StartUpAppCommandId);
                plugin.Host.Select(plugin.Project, plugin.Folder.Combine("Web", "Web.csproj"));
                Assert.False(Queried(startUp).Visible);
                plugin.Host.Select(plugin.Project, app);
                Assert.True(Queried(startUp).Visible);

                startUp.Invoke();

                Assert.EndsWith("Lannera\\", (string)plugin.Project.Settings["WebApplication.StartPageUrl"]);
                Assert.Equal(1, plugin.Project.Saves);
            }
        }

        [Fact]
        public void CreateSassIsShownOnViewsAndIsUnderTheLicence()
        {
            using (var plugin = new PluginHost())
            {
                Shop(plugin);
                var view = plugin.Folder.Write("Web\\Lannera\\app\\view\\main\\Main.js", "");
                var controller = plugin.Folder.Write("Web\\Lannera\\app\\view\\main\\MainController.js", "");
                ProjectItemCommands.Initialize(plugin.Package);
                var sass = Command(plugin, ProjectItemCommands.CommandSet, ProjectItemCommands.CreateSassCommandId);

                plugin.Host.Select(plugin.Project, controller);
                Assert.False(Queried(sass).Visible);
                plugin.Host.Select(plugin.Project, view);
                Assert.True(Queried(sass).Visible);

                var refused = Assert.Throws<ApplicationException>(() => sass.Invoke());
                Assert.Equal(Errors.LanneraExtensionExpired, refused.Message);
            }
        }

        [Fact]
        public void AppWatchWindowChoosesAnAppAndStopsItsWatch()
        {
            using (var plugin = new PluginHost())
            {
                var app = Shop(plugin);
                AppWatchWindowCommands.Initialize(plugin.Package);
                var combo = Command(plugin, AppWatchWindowCommands.CommandSet, AppWatchWindowCommands.AppComboCommandId);
                var start = Command(plugin, AppWatchWindowCommands.CommandSet, AppWatchWindowCommands.StartAppWatchCommandId);
                var stop = Command(plugin, AppWatchWindowCommands.CommandSet, AppWatchWindowCommands.StopAppWatchCommandId);
                var inspector = Command(plugin, AppWatchWindowCommands.CommandSet, AppWatchWindowCommands.AppWatchWithInspectorCommandId);
                var variant = Marshal.AllocHGlobal(64);
                try
                {
                    combo.Invoke("Shop", IntPtr.Zero);
                    combo.Invoke(null, variant);
                    Assert.Equal("Shop", Marshal.GetObjectForNativeVariant(variant));
                }
                finally
                {
                    Marshal.FreeHGlobal(variant);
                }
                inspector.Invoke();
                Assert.True(Queried(inspector).Checked, "inspector");
                Assert.True(Queried(start).Enabled, "start");
                Assert.False(Queried(stop).Enabled, "stop");

                // the tool window's control is WPF, which Mono lacks: the watch starts without it here
                // (the app list is a SAFEARRAY, whose marshalling crashes Mono: the combo's own value is used)
                Assert.ThrowsAny<Exception>(() => start.Invoke());
                app = plugin.Get<IExtService>().GetExtApps(plugin.ProjectFolder).Single();
                plugin.Get<ILanneraCommand>().StartAppWatch(app, true);
                Assert.True(Queried(stop).Enabled);
                Assert.False(Queried(start).Enabled);

                stop.Invoke();

                Assert.False(plugin.Get<ILanneraCommand>().AppWatchRunning(app));
                Assert.True(Queried(start).Enabled);
            }
        }

        [Fact]
        public void SolutionAndBuildEventsDriveTheParserMonitorProfilesAndBuilds()
        {
            using (var plugin = new PluginHost())
            {
                var app = Shop(plugin);
                var host = plugin.Host;
                new Lannera.VSPlugin.Wizards.Source.Adapters.ProjectAdapter(plugin.Project.Project).IsLanneraNature = true;
                host.Configuration = "Release";
                // web sites whose names end alike: each build event reaches its own
                plugin.Folder.Write("Site\\Shop\\app.json", "{ \"name\": \"Shop\" }");
                plugin.Folder.Write("Site\\Shop\\app.js", "");
                host.AddWebSite(plugin.Folder.Combine("Site"));
                Directory.CreateDirectory(host.AddWebSite(plugin.Folder.Combine("OldSite")).Folder);
                VsEventHandler.Initialize(plugin.Package);

                host.OpenSolution();
                Assert.True(plugin.Get<IParserService>().IsStarted);
                host.Build(vsBuildAction.vsBuildActionBuild);
                host.Build(vsBuildAction.vsBuildActionRebuildAll);

                Assert.True(File.Exists(plugin.Folder.Combine("Site", "Site.wpp.targets")));
                var profile = File.ReadAllText(plugin.Folder.Combine("Web", "Web.wpp.targets"));
                Assert.Single(profile.Split(new[] { "<ExcludeFromPackageFolders " }, StringSplitOptions.None).Skip(1));
                Assert.True(Wait.For(() => File.Exists(app + "\\build\\production\\Shop\\app.js")));
                Assert.True(Wait.For(() => plugin.Get<IParserService>().GetParsingProgress() == 100));
                System.Threading.Thread.Sleep(1000);

                host.CloseSolution();

                Assert.False(plugin.Get<IParserService>().IsStarted);
            }
        }

        [Fact]
        public void TheDailyLogHoldsThePluginsLinesAndTheAggregatedElapsedTimes()
        {
            using (var plugin = new PluginHost())
            {
                LoggerBootstrap.Configure();
                var log = Path.Combine(Constants.WorkingDirectory, "Logs", DateTime.Today.ToString("yyyy-MM-dd") + ".log");
                plugin.Get<IParserClient>().GetCompletions(plugin.Folder.Combine("Web", "app.js"), 0);

                LoggerBootstrap.FlushBufferingLoggers();

                Assert.Contains("ELAPSED Get Completions: count 1", File.ReadAllText(log));
            }
        }
    }
}
