using PostSharp.Patterns.Contracts;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.ViewModels.BaseWizzard;
using Lannera.VSPlugin.Core.Source.ViewModels.CmdLocation;
namespace Lannera.VSPlugin.Core.Source.ViewModels.AppWizard
{
    public class AppWizardViewModel : WizardBaseViewModel
    {
        [NotifyPropertyChanged]
        public string CmdLocation { get; set; }

        [NotifyPropertyChanged]
        public string SdkLocation { get; set; }

        [NotifyPropertyChanged]
        public string Toolkit { get; set; }

        [NotifyPropertyChanged]
        public SdkViewModel WorkspaceSdk { get; set; }

        [NotifyPropertyChanged]
        public string Theme { get; set; }

        [NotifyPropertyChanged]
        public SdkInfo Sdk { get; set; }
    }
}
