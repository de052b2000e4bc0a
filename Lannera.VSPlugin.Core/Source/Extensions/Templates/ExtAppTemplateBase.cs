/*
 * Generates an app and then builds it in development mode, on top of the shared generation flow in
 * ExtTemplateBase, whose Start and StartAsync call the overridden steps in a fixed order. The
 * shared config is read as ExtAppInfo. The remembered defaults add the SDK location, toolkit and
 * theme. When the app sits in a workspace, the project also gets the workspace's ext, touch and
 * build folders.
 */
using System.IO;
using System.Threading.Tasks;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;
using System;
using Lannera.VSPlugin.Core.Source.Domain;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Extensions.Templates
{
    public abstract class ExtAppTemplateBase : ExtTemplateBase
    {
        protected readonly IExtService _extService;

        protected ExtAppTemplateBase(ILanneraCommand lanneraCommand, IParserService parserService, IStatusBar statusBar, IFileManager fileManager, IFileMonitor fileMonitor, IKeyValueStore keyValueStore, IExtService extService)
            : base(lanneraCommand, parserService, statusBar, fileManager, fileMonitor, keyValueStore)
        {
            if(extService == null){ throw new ArgumentNullException("extService"); }

            _extService = extService;
        }

        /// <summary>
        /// Casts the shared config, so it is only usable after Start or StartAsync has stored an
        /// ExtAppInfo; any other config type throws InvalidCastException here.
        /// </summary>
        protected ExtAppInfo AppConfig
        {
            get { return (ExtAppInfo)_config; }
        }

        protected override string StatusBarMessage
        {
            get { return Texts.GeneratingLanneraApp; }
        }

        protected override void ExecuteLanneraCommand()
        {
            // Generation must finish first, because the build runs on the folder it creates at
            // TargetLocation.
            _lanneraCommand.GenerateApp(AppConfig);
            _lanneraCommand.BuildApp(AppConfig.TargetLocation, BuildType.Development);
        }

        protected override async Task ExecuteLanneraCommandAsync()
        {
            await _lanneraCommand.GenerateAppAsync(AppConfig);
            await _lanneraCommand.BuildAppAsync(AppConfig.TargetLocation, BuildType.Development);
        }

        protected override void StoreDefaultLocations()
        {
            base.StoreDefaultLocations();

            // Thanks to short-circuiting, IsWorkspaceSdk is only evaluated when a workspace
            // location is set. Example: WorkspaceLocation "C:\ws" with SdkLocation "C:\ws\ext"
            // skips the store; SdkLocation "D:\sdk" stores it.
            if (!IsWorkspaceApp || !IsWorkspaceSdk)
            {
                _keyValueStore.SetValue("SdkLocation", AppConfig.SdkLocation);
            }

            if (!AppConfig.Toolkit.IsNullOrEmpty())
            {
                _keyValueStore.SetValue("Toolkit", AppConfig.Toolkit);
            }

            if (!AppConfig.Theme.IsNullOrEmpty())
            {
                // The key holds the toolkit name, so each toolkit keeps its own last theme:
                // Toolkit "classic" gives the key "Themeclassic".
                var themeKey = "Theme" + AppConfig.Toolkit;
                _keyValueStore.SetValue(themeKey, AppConfig.Theme);
            }
        }

        protected override void AddFilesToProject()
        {
            base.AddFilesToProject();

            // Apps outside a workspace only get the TargetLocation contents that the base step
            // adds.
            if (!IsWorkspaceApp) { return; }

            _project.AddFromDirectoryIfExist(Path.Combine(AppConfig.WorkspaceLocation, "ext"));
            _project.AddFromDirectoryIfExist(Path.Combine(AppConfig.WorkspaceLocation, "touch"));
            _project.AddFromDirectoryIfExist(Path.Combine(AppConfig.WorkspaceLocation, "build"));
        }

        private bool IsWorkspaceApp
        {
            get { return !AppConfig.WorkspaceLocation.IsNullOrEmpty(); }
        }

        public bool IsWorkspaceSdk
        {
            // This is a case-insensitive substring test on the two strings, not a check that one
            // path is the parent of the other.
            get { return AppConfig.SdkLocation.Contains(AppConfig.WorkspaceLocation, StringComparison.InvariantCultureIgnoreCase); }
        }
    }
}
