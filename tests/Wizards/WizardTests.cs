using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Lannera.Tests.Cmd;
using Lannera.Tests.Tern;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Extensions.Templates;
using Lannera.VSPlugin.Core.Source.Services.Tern;
using Lannera.VSPlugin.Core.Source.Validation;
using Lannera.VSPlugin.Core.Source.ViewModels.ModelGenerator;
using Lannera.VSPlugin.Wizards.Source;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using Lannera.VSPlugin.Wizards.Source.Utils;
using Microsoft.VisualStudio.TemplateWizard;
using Xunit;
using Constants = Lannera.VSPlugin.Core.Source.Constants;

namespace Lannera.Tests.Wizards
{
    /// <summary>
    /// The wizards as Visual Studio's template engine runs them, from the step after their window
    /// (WPF, which Mono lacks), with the state their window would have left.
    /// </summary>
    public class WizardTests
    {
        private static readonly string Templates = Path.Combine(Constants.WorkingDirectory, "Templates");

        private static void Set(object wizard, string field, object value)
        {
            wizard.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wizard, value);
        }

        private static Dictionary<string, string> Replacements(PluginHost plugin, string name)
        {
            return new Dictionary<string, string>
            {
                ["$solutiondirectory$"] = plugin.Folder.Path,
                ["$destinationdirectory$"] = plugin.ProjectFolder,
                ["$projectname$"] = name,
                ["$safeitemname$"] = name
            };
        }

        private static void AssertStoppedAtItsWindow(Action step)
        {
            var exception = Assert.ThrowsAny<Exception>(step);
            Assert.Contains("PresentationFramework", exception.GetBaseException().Message);
        }

        [Fact]
        public void ProjectWizardsGenerateAppAndWorkspace()
        {
            using (var plugin = new PluginHost())
            {
                var app = new ExtAppProjectWizard();
                Set(app, "_extAppInfo", CmdJobTests.AppInfo(plugin, plugin.Folder.Combine("Web", "Lannera")));
                var workspace = new ExtWorkspaceProjectWizard();
                Set(workspace, "_extWorkspaceInfo", new ExtWorkspaceInfo
                {
                    ProjectName = "Web", SolutionLocation = plugin.Folder.Path, ProjectLocation = plugin.ProjectFolder,
                    TargetLocation = plugin.Folder.Combine("Web", "Workspace"), CmdLocation = PluginHost.CmdLocation
                });

                app.ProjectFinishedGenerating(plugin.Project.Project);
                workspace.ProjectFinishedGenerating(plugin.Project.Project);

                Assert.True(File.Exists(plugin.Folder.Combine("Web", "Lannera", "app.json")));
                Assert.True(File.Exists(plugin.Folder.Combine("Web", "Workspace", "workspace.json")));
                Assert.Equal("True", plugin.Project.GlobalValues["lanneraNature"]);
            }
        }

        [Fact]
        public void WebSiteWizardGeneratesRefreshesAndCountsTheSite()
        {
            using (var plugin = new PluginHost())
            {
                plugin.Store.SetValue("SendingStatsAllowed", true);
                var site = plugin.Host.AddWebSite(plugin.Folder.Combine("Site"));
                Directory.CreateDirectory(site.Folder);
                var wizard = new ExtAppWebSiteWizard();
                Set(wizard, "_extAppInfo", CmdJobTests.AppInfo(plugin, site.Folder));
                var monitor = plugin.Get<IFileMonitor>();
                monitor.Initialize(site.Folder);

                wizard.ProjectFinishedGenerating(site.Project);

                Assert.True(File.Exists(plugin.Folder.Combine("Site", "Site.wpp.targets")));
                Assert.Equal(1, site.WebSiteRefreshes);
                var watchers = (List<FileSystemWatcher>)typeof(FileMonitor).GetField("_fileWatchers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor);
                Assert.All(watchers, watcher => Assert.True(watcher.EnableRaisingEvents));
                monitor.Close();
                var log = File.ReadAllText(Path.Combine(Constants.WorkingDirectory, "Logs", DateTime.Today.ToString("yyyy-MM-dd") + ".log"));
                Assert.Contains("Mixpanel New Ext App Web Site", log);
            }
        }

        [Fact]
        public async Task AFailingGenerationStillClosesTheProgressWindow()
        {
            using (var plugin = new PluginHost())
            {
                var info = CmdJobTests.AppInfo(plugin, plugin.Folder.Combine("Web", "Lannera"));
                info.SdkLocation = plugin.Folder.Path;
                var closed = false;
                var monitor = plugin.Get<IFileMonitor>();
                monitor.Initialize(plugin.ProjectFolder);

                var generation = plugin.Get<ExtAppItemTemplate>().StartAsync(info, new ProjectItemAdapter(plugin.Project.Item(plugin.Folder.Write("Web\\Lannera.txt", ""))), () => closed = true);

                await Assert.ThrowsAsync<InvalidOperationException>(() => generation);
                Assert.True(closed);
                // the monitor resumes, and the generating message, due a second after the start, does not outlast the failure
                var watchers = (List<FileSystemWatcher>)typeof(FileMonitor).GetField("_fileWatchers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor);
                Assert.All(watchers, watcher => Assert.True(watcher.EnableRaisingEvents));
                monitor.Close();
                System.Threading.Thread.Sleep(1500);
                Assert.Equal(Texts.Ready, plugin.Host.StatusText);
            }
        }

        [Theory]
        [InlineData(true, true, "ViewModel.js,ViewController.js,View.js")]
        [InlineData(true, false, "ViewModel.js,ViewForModelOnly.js")]
        [InlineData(false, true, "ViewController.js,ViewForControllerOnly.js")]
        [InlineData(false, false, "ViewWithoutModelOrController.js")]
        public void ViewPackageAddsTheFilesOfTheChoice(bool model, bool controller, string files)
        {
            var wizard = new ExtViewPackageItemWizard();
            Set(wizard, "_viewPackage", new ViewPackage { CreateViewModel = model, CreateViewController = controller });
            var items = XDocument.Load(Path.Combine(Templates, "ExtViewPackage", "ExtViewPackage.vstemplate"))
                .Descendants().Where(e => e.Name.LocalName == "ProjectItem").Select(e => e.Value);

            Assert.Equal(files, string.Join(",", items.Where(wizard.ShouldAddProjectItem)));
        }

        [Fact]
        public void ViewPackageGetsTheAppNamespaceAndItsSass()
        {
            using (var shop = new ShopSolution())
            {
                shop.StartParser();
                var plugin = shop.Plugin;
                var wizard = new ExtViewPackageItemWizard();
                Set(wizard, "_viewPackage", new ViewPackage { FullName = "Main", CreateViewModel = true, CreateViewController = true, CreateSass = true });
                var files = new[] { "View.js", "ViewModel.js", "ViewController.js" }.ToDictionary(f => f, f => plugin.Folder.Write(
                    "Web\\Shop\\app\\view\\main\\Main" + f.Replace("View", string.Empty).Replace(".js", string.Empty) + ".js",
                    File.ReadAllText(Path.Combine(Templates, "ExtViewPackage", f)).Replace("$safeitemnamelower$", "main").Replace("$packagename$", "Main")));

                foreach (var file in files.Values)
                {
                    wizard.ProjectItemFinishedGenerating(plugin.Project.Item(file));
                }
                // the Sass file is opened through Package.GetGlobalService, which needs WPF's ThreadHelper on Mono
                AssertStoppedAtItsWindow(wizard.RunFinished);

                Assert.StartsWith("Ext.define('Shop.view.main.Main', {", File.ReadAllText(files["View.js"]));
                Assert.StartsWith("Ext.define('Shop.view.main.MainModel', {", File.ReadAllText(files["ViewModel.js"]));
                var sass = plugin.Folder.Combine("Web", "Shop", "sass", "src", "view", "main", "Main.scss");
                Assert.True(File.Exists(sass));
                Assert.Contains(sass, plugin.Project.AddedFiles);
            }
        }

        [Fact]
        public void ViewItemGetsItsFolderNamespaceAndEveryParameterFilled()
        {
            using (var shop = new ShopSolution())
            {
                shop.StartParser();
                var plugin = shop.Plugin;
                var replacements = Replacements(plugin, "Basket");
                new ExtItemWizard().RunStarted(null, replacements, WizardRunKind.AsNewItem, new object[] { Path.Combine(Templates, "View", "View.vstemplate") });
                var view = plugin.Folder.Write("Web\\Shop\\app\\view\\Basket.js",
                    replacements.Aggregate(File.ReadAllText(Path.Combine(Templates, "View", "View.js")), (text, parameter) => text.Replace(parameter.Key, parameter.Value)));

                // ExtItemWizard.ProjectItemFinishedGenerating asks about Sass in a WPF window first, so its namespace step runs here alone
                WizardUtils.FixAppNamespaceInProjectItem(plugin.Project.Item(view), shop.Tern);

                Assert.Equal("Ext.define('Shop.view.Basket', {\n    extend: 'Ext.panel.Panel',\n    xtype: 'Basket'\n});\n", File.ReadAllText(view));
            }
        }

        [Fact]
        public void ModelFromANetClassHasItsMembersAsFields()
        {
            using (var shop = new ShopSolution())
            {
                shop.StartParser();
                var plugin = shop.Plugin;
                Directory.CreateDirectory(plugin.Folder.Combine("Web", "bin"));
                File.Copy(typeof(SdkInfo).Assembly.Location, plugin.Folder.Combine("Web", "bin", "Web.dll"));
                var viewModel = plugin.Get<ModelGeneratorViewModel>();
                viewModel.SelectedType = viewModel.AvailableTypes.Single(t => t.Name == typeof(SdkInfo).FullName).AssemblyQualifiedName;
                viewModel.Members.Single(m => m.Name == "CompatVersion").Selected = false;
                var wizard = new ModelGeneratorItemWizard();
                Set(wizard, "_viewModel", viewModel);
                var model = plugin.Folder.Write("Web\\Shop\\app\\model\\Sdk.js", File.ReadAllText(Path.Combine(Templates, "ModelFromNetClass", "Model.js")));

                wizard.ProjectItemFinishedGenerating(plugin.Project.Item(model));

                Assert.Equal("Ext.define('Shop.model.Sdk', {\n    extend: 'Ext.data.Model',\n    fields: [\n"
                    + "        { name: 'path', type: 'string' },\n        { name: 'name', type: 'string' },\n"
                    + "        { name: 'version', type: 'string' },\n        { name: 'majorVersion', type: 'float' }\n    ]\n});\n",
                    File.ReadAllText(model));
            }
        }
    }
}
