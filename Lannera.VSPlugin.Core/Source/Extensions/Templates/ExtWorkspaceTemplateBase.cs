/*
 * Generates a workspace using the shared generation flow, reading the config as ExtWorkspaceInfo.
 * The remembered defaults include the SDK location only when the SDK is added to the workspace.
 * The whole target location is added to the project. The class is not abstract, so it can also be
 * used on its own.
 */
using System.Threading.Tasks;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;

namespace Lannera.VSPlugin.Core.Source.Extensions.Templates
{
    public class ExtWorkspaceTemplateBase : ExtTemplateBase
    {
        public ExtWorkspaceTemplateBase(ILanneraCommand lanneraCommand, IParserService parserService, IStatusBar statusBar, IFileManager fileManager, IFileMonitor fileMonitor, IKeyValueStore keyValueStore)
            : base(lanneraCommand, parserService, statusBar, fileManager, fileMonitor, keyValueStore)
        {

        }

        /// <summary>
        /// Casts the shared config, so it throws InvalidCastException unless the stored config is
        /// an ExtWorkspaceInfo.
        /// </summary>
        protected ExtWorkspaceInfo WorkspaceConfig
        {
            get { return (ExtWorkspaceInfo)_config; }
        }

        protected override void StoreDefaultLocations()
        {
            base.StoreDefaultLocations();

            // When the SDK is not added to the workspace, any previously stored SdkLocation is
            // left unchanged.
            if (WorkspaceConfig.AddSdkToWorkspace)
            {
                _keyValueStore.SetValue("SdkLocation", WorkspaceConfig.SdkLocation);
            }
        }

        protected override string StatusBarMessage
        {
            get { return Texts.GeneratingLanneraWorkspace; }
        }

        protected override void ExecuteLanneraCommand()
        {
            _lanneraCommand.GenerateWorkspace(WorkspaceConfig);
        }

        protected override async Task ExecuteLanneraCommandAsync()
        {
            await _lanneraCommand.GenerateWorkspaceAsync(WorkspaceConfig);
        }

        /// <summary>
        /// Matches the base behaviour and adds everything under TargetLocation.
        /// </summary>
        protected override void AddFilesToProject()
        {
            _project.AddFromDirectory(_config.TargetLocation);
        }
    }
}
