/*
 * Tool window pane that acts as an IOutputWindow by forwarding text to its AppWatchControl
 * content, ignoring every pane name. Writes and clears run synchronously on the application
 * dispatcher, so they can be called from background threads, which block until the UI update
 * finishes.
 */
namespace Lannera.VSIX.UI.ToolWindow
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Lannera.VSPlugin.Core.Contracts.VisualStudio;
    using Lannera.VSPlugin.Core.Source.Utils;
    using Source.Menus;

    [Guid("74075c54-7b4a-4ecb-acb5-1463d0c050a3")]
    public sealed class AppWatchWindow : ToolWindowPane,IOutputWindow
    {
        public AppWatchWindow()
            : base(null)
        {
            this.Caption = Resources.ToolWindowTitle;
            this.BitmapResourceID = 301;
            this.BitmapIndex = 1;

            // WriteLine and Clear cast Content to AppWatchControl, so changing this content type
            // would make them throw.
            this.Content = new ToolWindow.AppWatchControl();
            // The toolbar is identified by the command set together with ToolbarId.
            this.ToolBar = new System.ComponentModel.Design.CommandID(AppWatchWindowCommands.CommandSet, ToolbarId);
            this.ToolBarLocation = (int)VSTWT_LOCATION.VSTWT_TOP;
        }

        public void Activate(string paneName)
        {
        }

        public void WriteLine(string text)
        {
            if (StringUtils.IsNullOrEmpty(text)) return;
            Application.Current.Dispatcher.Invoke(() => ((AppWatchControl)this.Content).WriteLine(text));
        }

        public void WriteLine(string text, string paneName)
        {
            this.WriteLine(text);
        } 

        public void Clear(string paneName)
        {
            Application.Current.Dispatcher.Invoke(() => ((AppWatchControl)this.Content).Clear());
        }

        public void Hide(string paneName)
        {
        }

        #region Constants

        public const int ToolbarId = 0x1000;

        #endregion
    }
}
