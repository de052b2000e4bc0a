/*
 * A themed message dialog that shows a message and, when asked, a Yes/No button panel. Yes closes
 * it with a true result only when it was opened through its own ShowDialog.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualStudio.PlatformUI;

namespace Lannera.VSIX.UI
{
    /// <summary>
    /// Interaction logic for VSThemedMessageDialog.xaml
    /// </summary>
    public partial class VSThemedMessageDialog : DialogWindow
    {
        public bool IsModal { get; set; }
        public string Message { get; set; }

        public VSThemedMessageDialog(string message, bool showYesNo = false)
        {
            Message = message;

            SizeToContent = SizeToContent.WidthAndHeight;

            InitializeComponent();

            // Without Yes/No the panel is collapsed.
            ButtonsPanel.Visibility = showYesNo ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// This hides the base method rather than overriding it, so IsModal is set only when the
        /// call goes through a VSThemedMessageDialog reference.
        /// </summary>
        public new bool? ShowDialog()
        {
            IsModal = true;
            return base.ShowDialog();
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            // WPF accepts DialogResult only on a window shown modally, hence this check.
            if (IsModal)
            {
                DialogResult = true;
            }
        }
    }
}
