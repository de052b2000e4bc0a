using PostSharp.Patterns.Contracts;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.ViewModels.BaseWizzard;

namespace Lannera.VSPlugin.Core.Source.ViewModels.CmdLocation
{
    public class CmdLocationViewModel : WizardBaseViewModel
    {
        [NotifyPropertyChanged]
        public string CmdLocation { get; set; }
    }
}
