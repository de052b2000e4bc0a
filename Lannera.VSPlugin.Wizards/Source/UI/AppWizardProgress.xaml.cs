/*
 * Dialog that shows a message from the caller and, once loaded, strips the system menu so the
 * header has no close button.
 */
using Microsoft.VisualStudio.PlatformUI;
using Lannera.VSPlugin.Wizards.Source.Utils;
using System.Windows;

namespace Lannera.VSPlugin.Wizards.Source.UI
{
    public partial class AppWizardProgress : DialogWindow
    {
        public AppWizardProgress(string message)
        {
            InitializeComponent();

            Message.Content = message;
        }

        private void dialogWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.HideCloseButtonOnHeader();
        }
    }
}
