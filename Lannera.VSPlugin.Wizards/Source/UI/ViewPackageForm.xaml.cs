/*
 * Dialog holding three flags that choose which parts of a view package to create. View model and
 * view controller are on by default and Sass is off. After the dialog closes, GetFormData copies
 * the flags into a ViewPackage.
 */
using Microsoft.VisualStudio.PlatformUI;
using Lannera.VSPlugin.Core.Source.Extensions.Templates;
using Lannera.VSPlugin.Wizards.Source.Utils;
using System.Windows;

namespace Lannera.VSPlugin.Wizards.Source.UI
{
    public partial class ViewPackageForm : DialogWindow
    {
        public bool CreateViewModel { get; set; }
        public bool CreateViewController { get; set; }
        public bool CreateSass { get; set; }

        public ViewPackageForm()
        {
            SizeToContent = SizeToContent.Height;

            CreateViewModel = true;
            CreateViewController = true;

            InitializeComponent();
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void dialogWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.HideCloseButtonOnHeader();
        }

        /// <summary>
        /// Copies the three flags onto the package passed in, or onto a new one when null is
        /// passed, and returns that object. A passed package keeps its other fields as they are.
        /// </summary>
        public ViewPackage GetFormData(ViewPackage viewPackage = null)
        {
            viewPackage = viewPackage ?? new ViewPackage();
            viewPackage.CreateViewModel = this.CreateViewModel;
            viewPackage.CreateViewController = this.CreateViewController;
            viewPackage.CreateSass = this.CreateSass;

            return viewPackage;
        }
    }
}
