namespace Lannera.VSPlugin.Core.Source.ViewModels.AppWizard
{
    public class SdkViewModel : ViewModelBase
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
