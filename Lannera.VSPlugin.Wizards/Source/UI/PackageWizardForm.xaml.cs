/*
 * Code-behind for a package wizard dialog that binds to an injected PackageWizardViewModel and
 * seeds it with a package name. It lets the user pick a folder for the CmdLocation box and closes
 * with a true result on OK.
 */
using System.Windows;
using Microsoft.Win32;
using Microsoft.VisualStudio.PlatformUI;
using Lannera.VSPlugin.Core.Source.ViewModels.PackageWizard;
using Lannera.VSPlugin.Core.Resources;
using Ookii.Dialogs.Wpf;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSPlugin.Wizards.Source.UI
{
    public partial class PackageWizardForm
    {
        public PackageWizardForm(string packageName)
        {
            InitializeComponent();

            // ViewModel reads back through DataContext, so it is usable only after this
            // assignment.
            DataContext = _viewModel;
            
            // Validation stays off while Initialize runs and the package name is set. It is
            // switched on in Dialog_Loaded.
            ViewModel.ValidationEnabled = false;
            ViewModel.Initialize();

            ViewModel.PackageName = packageName;
        }

        public PackageWizardViewModel ViewModel => (PackageWizardViewModel) DataContext;

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal dialog and makes ShowDialog return true.
            DialogResult = true;
        }

        private void CmdLocationButton_Click(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new VistaFolderBrowserDialog();
            // A cancelled picker leaves the current text unchanged.
            if (folderBrowserDialog.ShowDialog(this) == true)
            {
                CmdLocation.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void Dialog_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.ValidationEnabled = true;
        }

        [Inject]
        private PackageWizardViewModel _viewModel { get; set; }
    }
}
