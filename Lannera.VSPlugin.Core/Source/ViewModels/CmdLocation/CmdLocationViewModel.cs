/*
 * Wizard step view model holding only a command-line tool location, which is required, checked as
 * a valid location, required to be at least version 6.0.0 and marked for change notification.
 */
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.ViewModels.BaseWizard;
using Lannera.VSPlugin.Core.Source.Validation;
using System.ComponentModel.DataAnnotations;

namespace Lannera.VSPlugin.Core.Source.ViewModels.CmdLocation
{
    public class CmdLocationViewModel : WizardBaseViewModel
    {
        [Required]
        [CmdLocationValidator]
        [CmdMinVersionValidator("6.0.0")]
        [NotifyPropertyChanged]
        public string CmdLocation { get; set; }
    }
}
