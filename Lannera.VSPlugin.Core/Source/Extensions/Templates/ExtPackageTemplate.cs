/*
 * Generates a package using the shared generation flow, with no build step. Only the new package's
 * folder is added to the project, not the whole target location. Before the base finish, the
 * project item passed to StartAsync is deleted and the project saved. The base finish then marks,
 * saves, adds files, restarts the parser and re-enables the monitor.
 */
using System.IO;
using System.Threading.Tasks;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Extensions.Templates;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;

namespace Lannera.VSPlugin.Core.Source.Extensions.Templates
{
    public class ExtPackageTemplate : ExtTemplateBase, IExtPackageTemplate
    {
        public ExtPackageTemplate(ILanneraCommand lanneraCommand, IParserService parserService, IStatusBar statusBar, IFileManager fileManager, IFileMonitor fileMonitor, IKeyValueStore keyValueStore)
            : base(lanneraCommand, parserService, statusBar, fileManager, fileMonitor, keyValueStore)
        {

        }

        protected ExtPackageInfo PackageConfig
        {
            get { return (ExtPackageInfo)_config; }
        }

        protected override void OnGenerationFinished()
        {
            // Removes the item used to start generation before the base finish saves the project
            // again and adds the package files.
            _projectItem.Delete();
            _project.Save();
            base.OnGenerationFinished();
        }

        protected override void AddFilesToProject()
        {
            // With TargetLocation "C:\app" and Name "grid", the added folder is C:\app, then
            // Constants.LocalPackagesDirectory, then grid.
            _project.AddFromDirectory(Path.Combine(PackageConfig.TargetLocation, Constants.LocalPackagesDirectory, PackageConfig.Name));
        }

        protected override string StatusBarMessage
        {
            get { return Texts.GeneratingPackage; }
        }

        protected override void ExecuteLanneraCommand()
        {
            _lanneraCommand.GeneratePackage(PackageConfig);
        }

        protected override async Task ExecuteLanneraCommandAsync()
        {
            await _lanneraCommand.GeneratePackageAsync(PackageConfig);
        }
    }
}
