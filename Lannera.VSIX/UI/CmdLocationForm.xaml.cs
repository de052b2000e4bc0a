/*
 * Code-behind for a dialog that edits a command location. The injected view model becomes the data
 * context, validation stays off until the window has loaded, a folder picker fills the location
 * text box, and OK sets a true dialog result.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Ookii.Dialogs.Wpf;
using Lannera.VSPlugin.Core.Source.ViewModels.CmdLocation;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSIX.UI
{
    /// <summary>
    ///     Interaction logic for CmdLocationForm.xaml
    /// </summary>
    public partial class CmdLocationForm
    {
        public CmdLocationForm()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            InitializeComponent();
            DataContext = _viewModel;
            ViewModel.ValidationEnabled = false;
        }

        [Inject]
        private CmdLocationViewModel _viewModel { get; set; }

        /// <summary>
        /// Reads back through DataContext, so it returns whatever object the constructor assigned
        /// there.
        /// </summary>
        public CmdLocationViewModel ViewModel => (CmdLocationViewModel) DataContext;

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.ValidationEnabled = true;
        }

        private void CmdLocationButton_Click(object sender, RoutedEventArgs e)
        {
            var folderDialog = new VistaFolderBrowserDialog();
            var result = folderDialog.ShowDialog(this);
            // ShowDialog returns a nullable bool, so cancelling or closing the picker leaves the
            // text box unchanged.
            if (result == true)
            {
                cmdLocation.Text = folderDialog.SelectedPath;
            }
        }
    }
}
