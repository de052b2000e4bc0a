using PostSharp.Patterns.Contracts;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.Domain;
using Lannera.VSPlugin.Core.Source.ViewModels.BaseWizzard;

namespace Lannera.VSPlugin.Core.Source.ViewModels.PackageWizard
{
    public class PackageWizardViewModel : WizardBaseViewModel
    {
        [NotifyPropertyChanged]
        public string PackageName { get; set; }

        [NotifyPropertyChanged]
        public PackageType PackageType { get; set; }

        [NotifyPropertyChanged]
        public string CmdLocation { get; set; }
    }
}
