namespace Lannera.VSIX.Source.Menus
{
    using System;
    using System.ComponentModel.Design;
    using System.Diagnostics;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Lannera.VSPlugin.Core.Source.Aspects;
    using Task = System.Threading.Tasks.Task;

    /// <summary>
    /// Command handler
    /// </summary>
    internal sealed class LanneraHelpCommands : MenuCommandBase
    {
        /// <summary>
        /// Command ID for guide item
        /// </summary>
        public const int GuideCommandId = 0x0100;

        /// <summary>
        /// Command ID for forum item
        /// </summary>
        public const int ForumCommandId = 0x0110;

        /// <summary>
        /// Command menu group (command set GUID).
        /// </summary>
        public static readonly Guid CommandSet = new Guid("F596F5FC-CBA0-4E44-8762-ACAF613F46CA");

        /// <summary>
        /// Initializes a new instance of the <see cref="LanneraHelpCommands"/> class.
        /// Adds our command handlers for menu (commands must exist in the command table file)
        /// </summary>
        /// <param name="package">Owner package, not null.</param>
        private LanneraHelpCommands(Package package) : base(package, CommandSet)
        {
            this.InitializeCommand(GuideCommandId, GuideCallback);
            this.InitializeCommand(ForumCommandId, ForumCallback);
        }

        /// <summary>
        /// Initializes the singleton instance of the command.
        /// </summary>
        /// <param name="package">Owner package, not null.</param>
        [TraceEnterAndExit(AttributeExclude = true)]
        public static void Initialize(Package package)
        {
            Instance = new LanneraHelpCommands(package);
        }

        /// <summary>
        /// This function is the callback used to execute a command when the menu item is clicked.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private static void GuideCallback(object sender, EventArgs e)
        {
            Process.Start("http://docs.vendor.example/ide_plugins/visual_studio_ide_plugin.html");
        }

        private static void ForumCallback(object sender, EventArgs e)
        {
            Process.Start("https://www.vendor.example/forum/forumdisplay.php?142-Visual-Studio-Plugin");
        }
    }
}
