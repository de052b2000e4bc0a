/*
 * Options page that exposes license facts from the license service to its GeneralOptionsForm and
 * refreshes that form's license display whenever the service raises LicenseChanged. The form is
 * created on first use of Form, shown as the page window, and receives the page's load and save
 * calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Contracts.Services;

namespace Lannera.VSIX.UI.Options
{
    [Guid("945749AE-1FF6-4FC9-B0E1-0604F93F4A8F")]
    public class GeneralOptionsPage : DialogPage
    {
        private GeneralOptionsForm _form;

        public GeneralOptionsPage()
        {
            // Subscribing here means OnLicenseChanged can run before the page is shown; it goes
            // through Form, which then creates the form.
            _licenseService.LicenseChanged += OnLicenseChanged;
        }

        private GeneralOptionsForm Form
        {
            get
            {
                if (_form == null)
                {
                    _form = new GeneralOptionsForm
                    {
                        optionsPage = this
                    };
                    _form.Initialize();
                }
                return _form;
            }
        }

        private void OnLicenseChanged(object sender, EventArgs e)
        {
            Form.Initialize();
        }

        #region Properties

        [Inject]
        private ILicenseService _licenseService { get; set; }

        public string RegisteredUser
        {
            get { return _licenseService.GetLicenseUser(); }
        }

        public string LicenseDetails
        {
            get
            {
                if (_licenseService.IsTrial())
                {
                    var days = _licenseService.GetDaysRemaining(true);
                    // Maps days remaining to text: 1 gives tomorrow, 0 gives today, any negative
                    // count gives expired, and any other count, such as 5, gives "Trial License -
                    // Expires in 5 days".
                    if (days == 1)
                    {
                        return "Trial License - Expires tomorrow";
                    }
                    if (days == 0)
                    {
                        return "Trial License - Expires today";
                    }
                    if (days < 0)
                    {
                        return "Trial License - Expired";
                    }
                    return "Trial License - Expires in " + days + " days";
                }
                return null;
            }
        }

        public bool ShowActivationLink()
        {
            // Shown for trials or invalid licenses but never for strictly-trial ones; a valid
            // non-trial license gives false || false, so the button is hidden.
            return (_licenseService.IsTrial() || !_licenseService.IsValid()) && !_licenseService.IsStrictlyTrial();
        }
        #endregion

        protected override IWin32Window Window
        {
            get { return Form; }
        }

        public override void LoadSettingsFromStorage()
        {
            Form.LoadSettingsFromStorage();
        }

        public override void SaveSettingsToStorage()
        {
            Form.SaveSettingsToStorage();
        }

       
    }
}
