/*
 * Declares license download, validity, trial and expiry queries, plus a LicenseChanged event.
 */
using System;

namespace Lannera.VSPlugin.Core.Contracts.Services
{
    public interface ILicenseService
    {
        /// <summary>
        /// Reports success as a bool and the detail through resultMessage; authCode is optional.
        /// </summary>
        bool DownloadLicense(string username, string password, out string resultMessage, string authCode = null);

        bool IsValid();

        bool IsTrial();

        string GetLicenseUser();

        int GetDaysRemaining(bool useTimeServer = false);

        bool HasExpired(bool useTimeServer = false);

        string GetLicenseFilePath();

        bool IsStrictlyTrial();

        event EventHandler LicenseChanged;
    }

}
