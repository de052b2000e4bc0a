using System;
using System.IO;
using System.Linq;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using VisualStudioHost;
using Xunit;

namespace Lannera.Tests.Cmd
{
    public class ExtServiceTests
    {
        private static IExtService Ext => Services.Get<IExtService>();

        private static string App(TempFolder folder, string relative, string name)
        {
            folder.Write(relative + "\\app.json", "{ \"name\": \"" + name + "\" }");
            folder.Write(relative + "\\app.js", "Ext.application({ name: '" + name + "' });");
            return folder.Combine(relative);
        }

        [Fact]
        public void AppsAndWorkspacesAreFoundWithTheirRootsAndNames()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("ws\\workspace.json", "{}");
                var app = App(folder, "ws\\apps\\Shop", "Shop");
                var view = folder.Write("ws\\apps\\Shop\\app\\view\\Main.js", "");

                Assert.Equal(new[] { app.Replace('\\', '/') }, Ext.GetExtApps(folder.Path).Select(x => x.Replace('\\', '/')));
                Assert.Equal("Shop", Ext.GetExtAppName(app));
                Assert.Equal(app.Replace('\\', '/'), Ext.GetAppDirectory(Path.GetDirectoryName(view)).Replace('\\', '/'));
                Assert.Equal(folder.Combine("ws").Replace('\\', '/'), Ext.GetWorkspaceDirectory(app).Replace('\\', '/'));
                Assert.Null(Ext.GetAppDirectory(folder.Combine("ws")));
                Assert.True(Ext.IsExtWorkspace(folder.Combine("ws")));
                Assert.Throws<ArgumentException>(() => Ext.GetExtAppName(folder.Combine("ws")));
            }
        }

        [Fact]
        public void SdkInfoComesFromPackageJsonElseFromTheCmdConfig()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("sdk\\cmd\\lannera.cfg", "# copy\nframework.name=touch\nframework.version=2.4.2\n");

                var fromPackage = Ext.GetSdkInfo(PluginHost.SdkLocation);
                var fromConfig = Ext.GetSdkInfo(folder.Combine("sdk"));

                Assert.Equal(new object[] { "ext", "6.2.0.981", "6.2.0", 6.0 }, new object[] { fromPackage.Name, fromPackage.Version, fromPackage.CompatVersion, fromPackage.MajorVersion });
                Assert.Equal(new object[] { "touch", "2.4.2", 2.0 }, new object[] { fromConfig.Name, fromConfig.Version, fromConfig.MajorVersion });
                Assert.Null(Ext.GetSdkInfo(folder.Combine("nothing")));
            }
        }

        [Theory]
        [InlineData("classic", "theme-triton,theme-crisp,theme-neptune")]
        [InlineData("modern", "theme-triton,theme-neptune")]
        [InlineData(null, "theme-triton,theme-neptune")]
        public void ThemesPerToolkitInTheirOrder(string toolkit, string themes)
        {
            var sdk = Ext.GetSdkInfo(PluginHost.SdkLocation);

            Assert.Equal(themes, string.Join(",", Ext.GetThemes(sdk, toolkit)));
        }

        [Fact]
        public void ExternalProjectPathsAreAddedListedAndRemoved()
        {
            using (var plugin = new PluginHost())
            using (var outside = new TempFolder())
            {
                outside.Write("Lib\\Lib.csproj", PluginHost.EmptyProject);
                var project = new ProjectAdapter(new HostProject(plugin.Host, outside.Combine("Lib", "Lib.csproj")).Project) { IsLanneraNature = true };

                Ext.CheckForExternalLanneraProject(plugin.Folder.Path, project);
                Ext.CheckForExternalLanneraProject(plugin.Folder.Path, project);
                var included = Ext.GetExternalSdkPaths(plugin.Folder.Path);
                Ext.RemoveExternalSdkPath(plugin.Folder.Path, included.Single());

                Assert.Equal(outside.Combine("Lib").Replace('\\', '/').ToLower(), included.Single().Replace('\\', '/'));
                Assert.Empty(Ext.GetExternalSdkPaths(plugin.Folder.Path));
                Ext.CheckForExternalLanneraProject(plugin.Folder.Path, new ProjectAdapter(plugin.Project.Project));
                Assert.Empty(Ext.GetExternalSdkPaths(plugin.Folder.Path));
            }
        }

        [Fact]
        public void SassFileOfAViewIsCreatedOnce()
        {
            using (var folder = new TempFolder())
            {
                var view = folder.Write("Shop.jsdemo\\app\\view\\main\\Main.js", "");

                var sass = Ext.CreateSassFileForView(view);

                Assert.Equal(folder.Combine("Shop.jsdemo", "sass", "src", "view", "main", "Main.scss"), sass);
                Assert.True(File.Exists(sass));
                var exception = Assert.Throws<InvalidOperationException>(() => Ext.CreateSassFileForView(view));
                Assert.Contains(sass, exception.Message);
            }
        }
    }
}
