/*
 * WPF content that shows text lines as they are appended, scrolls to the newest line, and can be
 * cleared.
 */
namespace Lannera.VSIX.UI.ToolWindow
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;

    public partial class AppWatchControl : UserControl
    {
        public AppWatchControl()
        {
            this.InitializeComponent();
        }

        public void WriteLine(string text)
        {
            this.ContentTextBlock.Text += text + System.Environment.NewLine;
            this.ContentScrollViewer.ScrollToEnd();
        }

        public void Clear()
        {
            // Setting the text to null clears the block, and later appends still work because null
            // concatenates as an empty string.
            this.ContentTextBlock.Text = null;
        }
    }
}
