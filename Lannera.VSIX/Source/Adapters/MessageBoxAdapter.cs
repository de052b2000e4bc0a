/*
 * Shows a message in a themed modal dialog owned by the main window, run on the UI thread.
 */
using System;
using System.Windows;
using Microsoft.VisualStudio.PlatformUI;
using Lannera.VSIX.UI;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;

namespace Lannera.VSIX.Source.Adapters
{
    public class MessageBoxAdapter : IMessageBox
    {
        #region Implementation of IMessageBox

        public void ShowMessage(String message)
        {
            // Invoke blocks the caller until the dialog closes; the lambda's ShowModal result is
            // then dropped.
            Application.Current.Dispatcher.Invoke(() =>
                {
                    var messageDialog = new VSThemedMessageDialog(message, false)
                        {
                            Owner = Application.Current.MainWindow
                        };

                    return messageDialog.ShowModal();
                }
            );
        }

        #endregion
    }
}
