/*
 * Dialog that gathers workspace settings through an injected view model set as the DataContext.
 * Validation is off while the window is built and turns on once it loads. Two folder pickers fill
 * the command and SDK path boxes, and OK closes the dialog with a true result.
 */
using EnvDTE;
using Microsoft.VisualStudio.PlatformUI;
using Ookii.Dialogs.Wpf;
using Lannera.VSPlugin.Core.Source.ViewModels.WorkspaceWizard;
using Lannera.VSPlugin.Core.Source.Aspects;
using System.Windows;

namespace Lannera.VSPlugin.Wizards.Source.UI
{
    public partial class WorkspaceWizardForm : DialogWindow
    {
        [Inject]
        private WorkspaceWizardViewModel _viewModel { get; set; }

        public WorkspaceWizardForm()
        {
            InitializeComponent();
            // The ViewModel property casts DataContext, so the next line throws if injection left
            // _viewModel null.
            DataContext = _viewModel;
            ViewModel.ValidationEnabled = false;
        }

        public WorkspaceWizardViewModel ViewModel
        {
            get { return (WorkspaceWizardViewModel)DataContext; }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CmdLocationButton_Click(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new VistaFolderBrowserDialog();
            bool? result = folderBrowserDialog.ShowDialog(this);

            // Only a true result copies the chosen path, so cancelling leaves the box unchanged.
            if (result != null && result.Value) CmdLocation.Text = folderBrowserDialog.SelectedPath;
        }

        private void SdkLocationButton_Click(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new VistaFolderBrowserDialog();
            bool? result = folderBrowserDialog.ShowDialog(this);

            if (result != null && result.Value) SdkLocation.Text = folderBrowserDialog.SelectedPath;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Validation starts only once the window is loaded.
            ViewModel.ValidationEnabled = true;
        }
    }
}
