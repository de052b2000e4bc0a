/*
 * Implements the license view by opening the registration and activation dialogs modally and
 * writing a trial countdown to the status bar.
 */
using Lannera.VSIX.UI;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Contracts.Views;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSIX.Source.Adapters
{
    public class LicenseViewAdapter : ILicenseView
    {
        [Inject]
        private IStatusBar _statusBar { get; set; }

        public void ShowRegistration()
        {
            new UserRegistration().ShowModal();
        }

        public void ShowActivation()
        {
            var licenseActivation = new LicenseActivation();
            licenseActivation.ShowModal();
        }

        public void ShowTrialReminder(int daysRemaining)
        {
            // Only exactly 1 takes the singular, so 1 gives "Expires in 1 day", while 0 or 5 give
            // "days".
            _statusBar.Text = "Lannera Visual Studio Plugin Trial version - Expires in " + daysRemaining +
                              (daysRemaining == 1 ? " day" : " days");
        }
    }
}
