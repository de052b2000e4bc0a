/*
 * Registration dialog that takes an ID and password, records the statistics opt-in, and downloads
 * a license through the license service. On success it shows the service's message and opens
 * LicenseActivation if the downloaded license has expired. Cancelling shows a plugin-disabled
 * notice when the license is not valid, and link buttons open web pages or switch to activation.
 */
using System.Windows.Controls;

namespace Lannera.VSIX.UI
{
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Markup;
    using Autofac;
    using Microsoft.VisualStudio.PlatformUI;
    using Lannera.VSPlugin.Core;
    using Lannera.VSPlugin.Core.Contracts.Infrastructure;
    using Lannera.VSPlugin.Core.Contracts.Services;
    using Lannera.VSPlugin.Core.Source.Aspects;
    using Lannera.VSPlugin.Core.Resources;
    using Lannera.VSPlugin.Wizards.Source.Utils;

    /// <summary>
    /// Interaction logic for UserRegistration.xaml
    /// </summary>
    public partial class UserRegistration : DialogWindow
    {
        #region Using Aspect Oriented Programming 

        /// <summary>
        /// Both injected services are dereferenced without null checks in the button handlers, so
        /// they must be set before Register or Cancel is clicked.
        /// </summary>
        [Inject]
        private ILicenseService _licenseService { get; set; }

        [Inject]
        private IKeyValueStore _keyValueStore { get; set; }

        #endregion
        public UserRegistration()
        {
            this.InitializeComponent();
        }

        private void ActivationLink_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            new LicenseActivation().ShowModal();
        }

        private void RegisterLink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.plugin-vendor.example/forum/register.php");
        }

        private void ForgotPasswordLink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.plugin-vendor.example/forum/login.php?do=lostpw");
        }

        private void PrivacyPolicyLink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.plugin-vendor.example/legal/privacy/");
        }

        private void Register_Click(object sender, RoutedEventArgs e)
        {
            // Whitespace-only input counts as blank; the error label is shown and nothing is
            // stored or downloaded.
            if (string.IsNullOrWhiteSpace(this.LanneraId.Text) || string.IsNullOrWhiteSpace(this.Password.Password))
            {
                this.ErrorLabel.Content = Texts.BlankLoginCredentials;
                this.ErrorLabel.Visibility = Visibility.Visible;
                return;
            }

            // The opt-in is saved before the download, so it persists even when registration
            // fails; an indeterminate checkbox stores false.
            _keyValueStore.SetValue("SendingStatsAllowed", this.SendStats.IsChecked.GetValueOrDefault());

            string registerResult = null;
            // registerResult carries the service's message in both outcomes: it appears in a
            // dialog on success, and in the error label on failure, where this dialog stays open
            // for a retry.
            var cached = this._licenseService.DownloadLicense(this.LanneraId.Text, this.Password.Password, out registerResult);

            if (cached)
            {
                this.Close();
                new VSThemedMessageDialog(registerResult).ShowModal();

                // After a successful download, an expired license sends the user straight on to
                // activation.
                if (this._licenseService.HasExpired(false))
                {
                    new LicenseActivation().ShowModal();
                }
            }
            else
            {
                this.ErrorLabel.Content = registerResult;
                this.ErrorLabel.Visibility = Visibility.Visible;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();

            if (!this._licenseService.IsValid())
            {
                new VSThemedMessageDialog(Texts.PluginDisabled).ShowModal();
            }
        }

        private void registrationDialog_Loaded(object sender, RoutedEventArgs e)
        {
            WindowUtils.HideCloseButtonOnHeader(this);
        }
    }
}
