/*
 * Dialog bound to an injected model-generator view model. The choices in its combo box column come
 * from the view model's TypesJs, and OK closes it with a true result.
 */
using Microsoft.VisualStudio.PlatformUI;
using Lannera.VSPlugin.Core.Source.ViewModels.ModelGenerator;
using Lannera.VSPlugin.Core.Source.Aspects;
using System.Windows;

namespace Lannera.VSPlugin.Wizards.Source.UI
{
    public partial class ModelGeneratorForm : DialogWindow
    {
        [Inject]
        public ModelGeneratorViewModel ViewModel { get; set; }

        public ModelGeneratorForm()
        {
            InitializeComponent();
            this.DataContext = ViewModel;
            // ViewModel must already be injected here, or this line throws.
            TypesJsComboBoxColumn.ItemsSource = ViewModel.TypesJs;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
