/*
 * Handles license activation. Activate checks that the id, password and activation code are filled
 * in, stores the statistics opt-in, and asks the license service to download a license. On success
 * the window closes and the returned message is shown; on failure the message appears inline.
 * Cancel closes the window and warns that the plugin is disabled when no valid license exists.
 * Links switch to registration or open web pages, and loading hides the header close button.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Microsoft.VisualStudio.PlatformUI;
using Lannera.VSIX.UI;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Wizards.Source.Utils;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSIX.UI
{
    /// <summary>
    ///     Interaction logic for LicenseActivation.xaml
    /// </summary>
    public partial class LicenseActivation
    {
        public LicenseActivation()
        {
            InitializeComponent();
        }

        [Inject]
        private ILicenseService _licenseService { get; set; }

        [Inject]
        private IKeyValueStore _keyValueStore { get; set; }

        private void SwitchUserLink_Click(object sender, RoutedEventArgs e)
        {
            // Closes this dialog before opening registration, so the two modal windows are not
            // shown together.
            Close();
            new UserRegistration().ShowModal();
        }

        private void PurchaseLicenseLink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.vendor.example/store/");
        }

        private void PrivacyPolicyLink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.vendor.example/legal/privacy/");
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();

            if (!_licenseService.IsValid())
            {
                new VSThemedMessageDialog(Texts.PluginDisabled, false).ShowModal();
            }
        }

        private void Activate_Click(object sender, RoutedEventArgs e)
        {
            // Credentials are checked before the code, so when all fields are blank only the
            // credentials error shows; whitespace-only input counts as blank.
            if (string.IsNullOrWhiteSpace(LanneraId.Text) || string.IsNullOrWhiteSpace(Password.Password))
            {
                ErrorLabel.Content = Texts.BlankLoginCredentials;
                ErrorLabel.Visibility = Visibility.Visible;
                return;
            }

            if (string.IsNullOrWhiteSpace(ActivationCode.Text))
            {
                ErrorLabel.Content = Texts.BlankActivationCode;
                ErrorLabel.Visibility = Visibility.Visible;
                return;
            }

            // Saved before the download attempt, so the choice is kept even if activation fails,
            // and an unset checkbox is stored as false.
            _keyValueStore.SetValue("SendingStatsAllowed", SendStats.IsChecked.GetValueOrDefault());

            string message = null;
            // The one out message serves both the success dialog and the inline error label.
            var result = _licenseService.DownloadLicense(LanneraId.Text, Password.Password, out message,
                ActivationCode.Text);

            if (result)
            {
                Close();

                new VSThemedMessageDialog(message, false).ShowModal();
            }
            else
            {
                ErrorLabel.Content = message;
                ErrorLabel.Visibility = Visibility.Visible;
            }
        }

        private void DialogWindow_Loaded(object sender, RoutedEventArgs e)
        {
            WindowUtils.HideCloseButtonOnHeader(this);
        }
    }
}
