/*
 * Dialog that collects settings for a new app through an injected view model, which it sets as the
 * DataContext. The view model is initialized with the given location, and validation stays off
 * until the window has loaded. Two folder pickers fill the command and SDK path boxes.
 */
using EnvDTE;
using Microsoft.VisualStudio.PlatformUI;
using Ookii.Dialogs.Wpf;
using Lannera.VSPlugin.Core.Source.ViewModels.AppWizard;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Wizards.Source.Utils;
using System.Windows;

namespace Lannera.VSPlugin.Wizards.Source.UI
{
    public partial class AppWizardForm : DialogWindow
    {
        /// <summary>
        /// The constructor reads this property, so it must already be set when the constructor body
        /// runs, or ViewModel.Initialize throws.
        /// </summary>
        [Inject]
        private AppWizardViewModel _viewModel { get; set; }

        public AppWizardForm(string appLocation)
        {
            SizeToContent = SizeToContent.Height;
            InitializeComponent();

            // ViewModel casts DataContext back, so this assignment has to come before the
            // Initialize call.
            DataContext = _viewModel;
            ViewModel.Initialize(appLocation);
            // Window_Loaded turns validation back on.
            ViewModel.ValidationEnabled = false;
        }

        public AppWizardViewModel ViewModel
        {
            get { return (AppWizardViewModel)DataContext; }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.HideCloseButtonOnHeader();
            ViewModel.ValidationEnabled = true;
        }

        private void CmdLocationButton_Click(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new VistaFolderBrowserDialog();
            bool? result = folderBrowserDialog.ShowDialog(this);

            // A null or false result from the picker leaves the box's text unchanged.
            if (result != null && result.Value) CmdLocation.Text = folderBrowserDialog.SelectedPath;
        }

        private void SdkLocationButton_Click(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new VistaFolderBrowserDialog();
            bool? result = folderBrowserDialog.ShowDialog(this);

            if (result != null && result.Value) SdkLocation.Text = folderBrowserDialog.SelectedPath;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog, and ShowDialog returns true.
            DialogResult = true;
        }
    }
}
