using PostSharp.Patterns.Contracts;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.ViewModels.BaseWizzard;

namespace Lannera.VSPlugin.Core.Source.ViewModels.ModelGenerator
{
    public class ModelGeneratorViewModel : WizardBaseViewModel
    {
        [NotifyPropertyChanged]
        public string SelectedType { get; set; }
    }
}
