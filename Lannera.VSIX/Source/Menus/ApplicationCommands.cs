namespace Lannera.VSIX.Source.Menus
{
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Lannera.VSPlugin.Core.Contracts.Infrastructure;
    using Lannera.VSPlugin.Core.Contracts.Services;
    using Lannera.VSPlugin.Core.Contracts.VisualStudio;
    using Lannera.VSPlugin.Core.Source.Utils;
    using Lannera.VSPlugin.Wizards.Source.Adapters;
    using Lannera.VSPlugin.Core.Source.Aspects;
    using Source.Utils;
    using System;
    using System.ComponentModel.Design;

    /// <summary>
    /// Command handler
    /// </summary>
    internal sealed class ApplicationCommands : MenuCommandBase
    {
        /// <summary>
        /// Start up App menu item
        /// </summary>
        public const int StartUpAppCommandId = 272;

        /// <summary>
        /// Command menu group (command set GUID).
        /// </summary>
        public static readonly Guid CommandSet = new Guid("a0afc634-e426-48fa-bcb4-f8d019a98f8c");

        [Inject]
        private IFileManager _fileManager { get; set; }
        [Inject]
        private IExtService _extService { get; set; }

        private IProject _project;
        private string _itemFullPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationCommands"/> class.
        /// Adds our command handlers for menu (commands must exist in the command table file)
        /// </summary>
        /// <param name="package">Owner package, not null.</param>
        private ApplicationCommands(Package package)
            : base( package, CommandSet )
        {
            this.InitializeCommand(StartUpAppCommandId, StartUpAppCallback, StartUpAppStatusCallback);
        }

        /// <summary>
        /// Initializes the singleton instance of the command.
        /// </summary>
        /// <param name="package">Owner package, not null.</param>
        [TraceEnterAndExit(AttributeExclude = true)]
        public static void Initialize(Package package)
        {
            Instance = new ApplicationCommands(package);
        }

        /// <summary>
        /// Callback for handling click on menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartUpAppCallback(object sender, EventArgs e)
        {
            if (_project == null || StringUtils.IsNullOrEmpty(_itemFullPath))
            {
                throw new InvalidOperationException();
            }

            var parentDir = _fileManager.GetParentDirectory(_project.FullName);
            var appFolderName = _itemFullPath.Replace(parentDir, string.Empty).Trim(Symbols.BackSlash);
            _project.SetStartPage($"{appFolderName}\\");
            _project.Save();
        }

        /// <summary>
        /// Callback for changing menu item's status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartUpAppStatusCallback(object sender, EventArgs e)
        {
            var menuCommand = sender as OleMenuCommand;
            if (menuCommand == null)
            {
                return;
            }

            menuCommand.Visible = false;
            menuCommand.Enabled = false;

            IVsHierarchy hierarchy;
            uint itemId;
            if (VsixUtils.IsSingleProjectItemSelection(out hierarchy, out itemId))
            {
                _project = VsixUtils.GetDteProject(hierarchy).Adapt();
                ((IVsProject)hierarchy).GetMkDocument(itemId, out _itemFullPath);

                if (!_extService.IsExtApp(_itemFullPath))
                {
                    return;
                }

                menuCommand.Visible = true;
                menuCommand.Enabled = true;
            }
            else
            {
                _project = null;
                _itemFullPath = null;
            }

            menuCommand.Visible = menuCommand.Enabled = _project != null && !StringUtils.IsNullOrEmpty(_itemFullPath);
        }
    }
}
