namespace Lannera.VSPlugin.Core.Source.ViewModels.BaseWizard
{
    public class WizardBaseViewModel : ViewModelBase
    {
    }
}
