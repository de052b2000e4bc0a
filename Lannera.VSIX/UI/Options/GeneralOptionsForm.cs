/*
 * Shows license state taken from the owning page and edits the usage-stats and string-literal
 * IntelliSense switches, keeping both in the key-value store.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Lannera.VSIX.UI.Options
{
    public partial class GeneralOptionsForm : UserControl
    {
        internal GeneralOptionsPage optionsPage;
        public GeneralOptionsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads optionsPage, so the page must assign it before calling this; the page also calls
        /// it again when the license changes, to refresh the labels and the button.
        /// </summary>
        public void Initialize()
        {
            if (optionsPage.RegisteredUser == null)
            {
                RegisteredTo.Text = "Unregistered";
            }
            else
            {
                RegisteredTo.Text = "Registered to " + optionsPage.RegisteredUser;
            }
            UsageStats.Checked = _keyValueStore.GetValue<bool>("SendingStatsAllowed");
            // LicenseDetails is null for non-trial licenses, so the empty string clears any
            // earlier trial text.
            LicenseDetail.Text = optionsPage.LicenseDetails ?? "";
            ActivateButton.Visible = optionsPage.ShowActivationLink();
        }

        private void ActivateButton_Click(object sender, EventArgs e)
        {
            _licenseView.ShowActivation();
        }

        private void privacyPolicyLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.vendor.example/legal/privacy/");
        }

        public void SaveSettingsToStorage()
        {
            _keyValueStore.SetValue("SendingStatsAllowed", UsageStats.Checked);
            _keyValueStore.SetValue("AutomaticIntellisenseInStringsEnabled", AutomaticIntellisenseInStrings.Checked);
        }

        public void LoadSettingsFromStorage()
        {
            UsageStats.Checked = _keyValueStore.GetValue<bool>("SendingStatsAllowed");
            // Passes true as a second argument, matching the checked default set for this box in
            // the designer.
            AutomaticIntellisenseInStrings.Checked = _keyValueStore.GetValue("AutomaticIntellisenseInStringsEnabled",true);
        }
    }
}
