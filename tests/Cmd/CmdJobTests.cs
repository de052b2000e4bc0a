using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Domain;
using Lannera.VSPlugin.Core.Source.Extensions.Templates;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Lannera.Tests.Cmd
{
    public class CmdJobTests
    {
        public static ExtAppInfo AppInfo(PluginHost plugin, string target, string toolkit = "classic")
        {
            return new ExtAppInfo
            {
                ProjectName = "Shop",
                SolutionLocation = plugin.Folder.Path,
                ProjectLocation = plugin.ProjectFolder,
                TargetLocation = target,
                CmdLocation = PluginHost.CmdLocation,
                SdkLocation = PluginHost.SdkLocation,
                SdkMajorVersion = 6,
                Toolkit = toolkit,
                Theme = "theme-triton"
            };
        }

        public static string GenerateApp(PluginHost plugin, string toolkit = "classic")
        {
            var target = plugin.Folder.Combine("Web", "Lannera");
            plugin.Get<ExtAppProjectTemplate>().Start(AppInfo(plugin, target, toolkit), new ProjectAdapter(plugin.Project.Project));
            return target;
        }

        private static ExtWorkspaceInfo WorkspaceInfo(PluginHost plugin, bool addSdk)
        {
            return new ExtWorkspaceInfo
            {
                ProjectName = "Workspace",
                SolutionLocation = plugin.Folder.Path,
                ProjectLocation = plugin.ProjectFolder,
                TargetLocation = plugin.Folder.Combine("Web", "Workspace"),
                CmdLocation = PluginHost.CmdLocation,
                SdkLocation = PluginHost.SdkLocation,
                AddSdkToWorkspace = addSdk
            };
        }

        private static string Json(string path, string property) => (string)JObject.Parse(File.ReadAllText(path))[property];

        [Fact]
        public void GenerateAppBuildsItAndJoinsItToTheProject()
        {
            using (var plugin = new PluginHost())
            {
                var target = GenerateApp(plugin);

                Assert.Equal("Shop", Json(target + "\\app.json", "name"));
                Assert.True(File.Exists(target + "\\build\\development\\Shop\\app.js"));
                Assert.Equal("Lannera/", plugin.Project.Settings["WebApplication.StartPageUrl"]);
                Assert.Equal("True", plugin.Project.GlobalValues["lanneraNature"]);
                Assert.Contains("app.json", File.ReadAllText(plugin.Project.FullName));
                Assert.Equal("theme-triton", plugin.Store.GetValue<string>("Themeclassic"));
                Assert.Contains(plugin.Host.Output, line => line.Contains("generate app --theme-name=theme-triton --classic Shop"));
                Assert.True(plugin.Get<IParserService>().IsStarted);
            }
        }

        [Fact]
        public void GenerateUniversalAppWithoutToolkit()
        {
            using (var plugin = new PluginHost())
            {
                var target = GenerateApp(plugin, toolkit: null);

                Assert.Equal("universal", Json(target + "\\app.json", "toolkit"));
            }
        }

        [Fact]
        public void GenerateWebSiteAppWritesThePublishingProfile()
        {
            using (var plugin = new PluginHost())
            {
                var site = plugin.Host.AddWebSite(plugin.Folder.Combine("Site"));
                Directory.CreateDirectory(site.Folder);
                var info = AppInfo(plugin, site.Folder);

                plugin.Get<ExtAppWebSiteTemplate>().Start(info, new ProjectAdapter(site.Project));

                var profile = File.ReadAllText(plugin.Folder.Combine("Site", "Site.wpp.targets"));
                Assert.Contains("ExcludeFromPackageFolders Include=\"" + site.Folder.Replace('\\', '/'), profile.Replace('\\', '/'));
                Assert.Contains("build/production/Shop/**/*".Replace('/', Path.DirectorySeparatorChar), profile);
                Assert.Contains("app build", profile);
                Assert.Equal("True", site.GlobalValues["lanneraNature"]);
            }
        }

        [Fact]
        public async Task GenerateAppItemReplacesThePlaceholderItem()
        {
            using (var plugin = new PluginHost())
            {
                var placeholder = plugin.Folder.Write("Web\\Shop", "placeholder");
                var finished = false;

                await plugin.Get<ExtAppItemTemplate>().StartAsync(AppInfo(plugin, plugin.Folder.Combine("Web", "Lannera")),
                    new ProjectItemAdapter(plugin.Project.Item(placeholder)), () => finished = true);

                Assert.True(finished);
                Assert.False(File.Exists(placeholder));
                Assert.True(File.Exists(plugin.Folder.Combine("Web", "Lannera", "app.js")));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void GenerateWorkspaceWithAndWithoutTheSdk(bool addSdk)
        {
            using (var plugin = new PluginHost())
            {
                var info = WorkspaceInfo(plugin, addSdk);

                plugin.Get<ExtWorkspaceProjectTemplate>().Start(info, new ProjectAdapter(plugin.Project.Project));

                Assert.True(File.Exists(info.TargetLocation + "\\workspace.json"));
                Assert.Equal(addSdk, File.Exists(info.TargetLocation + "\\ext\\package.json"));
                Assert.Equal(addSdk ? 1 : 0, plugin.Get<IExtService>().GetWorkspaceSdks(info.TargetLocation).Count);
            }
        }

        [Fact]
        public async Task GenerateWorkspaceItem()
        {
            using (var plugin = new PluginHost())
            {
                var placeholder = plugin.Folder.Write("Web\\Workspace.txt", "placeholder");

                await plugin.Get<ExtWorkspaceItemTemplate>().StartAsync(WorkspaceInfo(plugin, true), new ProjectItemAdapter(plugin.Project.Item(placeholder)), null);

                Assert.True(File.Exists(plugin.Folder.Combine("Web", "Workspace", "workspace.json")));
            }
        }

        [Fact]
        public async Task GeneratePackagePassesTypeAndName()
        {
            using (var plugin = new PluginHost())
            {
                var app = GenerateApp(plugin);
                var placeholder = plugin.Folder.Write("Web\\Lannera\\Colors", "placeholder");
                var info = new ExtPackageInfo
                {
                    Name = "Colors",
                    ProjectName = "Colors",
                    Type = PackageType.Theme,
                    SolutionLocation = plugin.Folder.Path,
                    ProjectLocation = plugin.ProjectFolder,
                    SelectedLocation = app,
                    TargetLocation = app,
                    CmdLocation = PluginHost.CmdLocation
                };

                await plugin.Get<ExtPackageTemplate>().StartAsync(info, new ProjectItemAdapter(plugin.Project.Item(placeholder)), null);

                var packageJson = app + "\\packages\\local\\Colors\\package.json";
                Assert.Equal("theme", Json(packageJson, "type"));
                Assert.Equal("Colors", Json(packageJson, "name"));
            }
        }

        [Fact]
        public async Task BuildAndRefreshAnApp()
        {
            using (var plugin = new PluginHost())
            {
                var app = GenerateApp(plugin);
                var command = plugin.Get<ILanneraCommand>();

                command.BuildApp(app, BuildType.Production);
                await command.BuildAppAsync(app, BuildType.Testing);
                command.RefreshApp(AppInfo(plugin, app));
                File.Delete(app + "\\bootstrap.json");
                await command.RefreshAppAsync(AppInfo(plugin, app));

                Assert.True(File.Exists(app + "\\build\\production\\Shop\\index.html"));
                Assert.True(File.Exists(app + "\\build\\testing\\Shop\\index.html"));
                Assert.True(File.Exists(app + "\\bootstrap.json"));
                Assert.Contains(plugin.Host.Output, line => line.StartsWith("Build: lannera app build production"));
            }
        }

        [Fact]
        public async Task TheBuildServiceBuildsTheAppsOfLanneraProjects()
        {
            using (var plugin = new PluginHost())
            {
                var app = GenerateApp(plugin);

                await plugin.Get<IBuildService>().BuildAsync(new[] { new ProjectAdapter(plugin.Project.Project) }, BuildType.Production);

                Assert.True(File.Exists(app + "\\build\\production\\Shop\\app.js"));
                Assert.Equal("Ready", plugin.Host.StatusText);
            }
        }

        [Fact]
        public void AppWatchRebuildsUntilStopped()
        {
            using (var plugin = new PluginHost())
            {
                var app = GenerateApp(plugin);
                var command = plugin.Get<ILanneraCommand>();

                command.StartAppWatch(app, enableInspector: true, enableFashion: true);
                Assert.True(Wait.For(() => plugin.Host.Output.Any(line => line.Contains("Waiting for changes"))));
                File.AppendAllText(app + "\\app\\Application.js", "\n// changed\n");
                Assert.True(Wait.For(() => plugin.Host.Output.Any(line => line.Contains("Rebuilding after change"))));
                Assert.True(command.AppWatchRunning(app));
                Assert.Contains(plugin.Host.Output, line => line.Contains("app watch --inspector --fashion"));

                command.StopAppWatch(app);

                Assert.False(command.AppWatchRunning(app));
                Assert.DoesNotContain(plugin.Host.Output, line => line.StartsWith("Lannera App Watch: "));
            }
        }

        [Fact]
        public void WithoutCmdLocationTheLocationFormIsAsked()
        {
            using (var plugin = new PluginHost())
            {
                plugin.Store.SetValue("CmdLocation", string.Empty);

                // CmdLocationForm is WPF, which Mono lacks: reaching it is the form being asked
                var exception = Assert.ThrowsAny<Exception>(() => plugin.Get<ILanneraCommand>().BuildApp(plugin.ProjectFolder, BuildType.Production));

                Assert.Contains("PresentationFramework", exception.Message);
            }
        }
    }
}
