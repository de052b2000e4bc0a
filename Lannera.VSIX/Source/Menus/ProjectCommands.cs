using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Lannera.VSIX.Source.Utils;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Wizards.Source.Adapters;
using System.Linq;
using System.IO;

namespace Lannera.VSIX.Source.Menus
{
    /// <summary>
    /// Defines the project menu commands for the plugin
    /// </summary>
    internal sealed class ProjectCommands : MenuCommandBase
    {
        /// <summary>
        /// Command ID.
        /// </summary>
        public const int CommandId = 0x100;

        /// <summary>
        /// Command menu group (command set GUID).
        /// </summary>
        public static readonly Guid CommandSet = new Guid("A3EA994F-032A-446F-9F8C-7B02A270E02D");

        [Inject]
        private IParserService _parserService { get; set; }
        [Inject]
        private IExtService _extService { get; set; }
        [Inject]
        private ISolution _solution { get; set; }

        private IProject _project;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectCommands"/> class.
        /// Adds our command handlers for menu (commands must exist in the command table file)
        /// </summary>
        private ProjectCommands(Package package) : base(package, CommandSet)
        {
            InitializeCommand(CommandId, MenuItemCallback, StatusCallback);
        }

        /// <summary>
        /// Initializes the singleton instance of the command.
        /// </summary>
        /// <param name="package">Owner package, not null.</param>
        public static void Initialize(Package package)
        {
            Instance = new ProjectCommands(package);
        }

        /// <summary>
        /// This function is the callback used to execute the command when the menu item is clicked.
        /// See the constructor to see how the menu item is associated with this function using
        /// OleMenuCommandService service and MenuCommand class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void MenuItemCallback(object sender, EventArgs e)
        {
            try
            {             
                _project.Save();
                if (_project.IsLanneraNature)
                {
                    _project.IsLanneraNature = false;
                    _extService.RemoveExternalSdkPath(Path.GetDirectoryName(_solution.FullName), _project.IsWebSite ? _project.FullName : Path.GetDirectoryName(_project.FullName));                    
                }
                else
                {
                    _project.IsLanneraNature = true;
                    _extService.CheckForExternalLanneraProject(Path.GetDirectoryName(_solution.FullName), _project);
                    _parserService.RestartParser(Path.GetDirectoryName(_solution.FullName));
                }

                _project.Save();

                var projects = _solution.Projects;
                if (!projects.Any(solnProject => solnProject.IsLanneraNature))
                {
                    _parserService.StopParser();
                }
            } 
            catch (Exception exception)
            {
                Logger.PublishExceptionToTelemetry(exception);
                Logger.PublishMessagesToVisualStudioLog(exception.Message);
            }
        }

        /// <summary>
        /// Perform all operation necessary to update the display status of the given menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StatusCallback(object sender, EventArgs e)
        {
            try
            {
                var command = sender as OleMenuCommand;
                if (command == null)
                    return;

                command.Visible = false;
                IVsHierarchy project;
                uint itemId;
                VsixUtils.GetHierarchy(out project, out itemId);
                _project = VsixUtils.GetDteProject(project).Adapt();
                command.Text = _project.IsLanneraNature ? Texts.RemoveLanneraNature : Texts.AddLanneraNature;             
                command.Visible = true;
            }
            catch (Exception exception)
            {
                Logger.PublishExceptionToTelemetry(exception);
                Logger.PublishMessagesToVisualStudioLog(exception.Message);
            }
        }
    }
}
