using System;
using System.IO;
using Microsoft.VisualStudio.Shell;
using Lannera.VSIX.Source.Utils;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source;
using EnvDTE80;

namespace Lannera.VSIX.Source.Menus
{
    /// <summary>
    /// Defines the solution commands for the plugin
    /// </summary>
    internal sealed class SolutionCommands : MenuCommandBase
    {
        /// <summary>
        /// Command ID.
        /// </summary>
        public const int CommandId = 0x100;

        /// <summary>
        /// Command edit tern config file
        /// </summary>
        public const int EditTernConfigCommandId = 0x100;

        /// <summary>
        /// Command to open plugin log file
        /// </summary>
        public const int OpenPluginLogCommandId = 0x110;

        /// <summary>
        /// Command menu group (command set GUID).
        /// </summary>
        public static readonly Guid CommandSet = new Guid("1B7BF4E9-598D-4D55-BA0B-8DD187820530");
        [Inject]
        private ISolution _solution { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionCommands"/> class.
        /// Adds our command handlers for menu (commands must exist in the command table file)
        /// </summary>
        private SolutionCommands(Package package) : base(package, CommandSet)
        {
            InitializeCommand(CommandId, EditTernConfigCallback, StatusCallback);
            InitializeCommand(OpenPluginLogCommandId, OpenPluginLogCallback, StatusCallback);    
        }

        /// <summary>
        /// Initializes the singleton instance of the command.
        /// </summary>
        /// <param name="package">Owner package, not null.</param>
        public static void Initialize(Package package)
        {
            Instance = new SolutionCommands(package);
        }

        /// <summary>
        /// This function is the callback used to execute the command when the menu item is clicked.
        /// See the constructor to see how the menu item is associated with this function using
        /// OleMenuCommandService service and MenuCommand class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void EditTernConfigCallback(object sender, EventArgs e)
        {
            try
            {
                var ideConfigPath = Path.Combine(_solution.SolutionFolder, ".lannera\\ide", "config.json");
                if (File.Exists(ideConfigPath))
                {
                    VsShellUtilities.OpenDocument(ServiceProvider, ideConfigPath);
                }
            }
            catch (Exception exception)
            {
                Logger.PublishExceptionToTelemetry(exception);
                Logger.PublishMessagesToVisualStudioLog(exception.Message);
            }
        }

        /// <summary>
        /// This function is the callback used to execute the command when the menu item is clicked.
        /// See the constructor to see how the menu item is associated with this function using
        /// OleMenuCommandService service and MenuCommand class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void OpenPluginLogCallback(object sender, EventArgs e)
        {
            try
            {
                var logFilePath = Path.Combine(Constants.WorkingDirectory, "Logs", DateTime.Today.ToString("yyyy-MM-dd") + ".log");
                if (File.Exists(logFilePath))
                {
                    VsShellUtilities.OpenDocument(ServiceProvider, logFilePath);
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
                var ideConfigPath = Path.Combine(_solution.SolutionFolder, ".lannera\\ide", "config.json");
                command.Visible = File.Exists(ideConfigPath);
                return;
            }
            catch (Exception exception)
            {
                Logger.PublishExceptionToTelemetry(exception);
                Logger.PublishMessagesToVisualStudioLog(exception.Message);
            }
        }       
    }
}
