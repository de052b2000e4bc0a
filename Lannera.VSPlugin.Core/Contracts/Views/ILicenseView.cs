/*
 * Declares views for registration, activation and a trial reminder with remaining days.
 */
namespace Lannera.VSPlugin.Core.Contracts.Views
{
    public interface ILicenseView
    {
        void ShowRegistration();
        void ShowActivation();
        void ShowTrialReminder(int daysRemaining);
    }
}
