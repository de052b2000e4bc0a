namespace Lannera.VSPlugin.Core.Source.ViewModels.BaseWizzard
{
    public class WizardBaseViewModel : ViewModelBase
    {
    }
}
