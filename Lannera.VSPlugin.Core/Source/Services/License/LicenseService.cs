/*
 * Holds the plugin's current license and decides whether it counts as valid, trial or expired. The
 * constructor first reads an embedded expiration resource. If that resource parses to a build date
 * and a day count, a trial license is built in memory from them, and no file or network work
 * happens. Otherwise the saved license file is loaded and checked, and a repeating expiration
 * check is scheduled. DownloadLicense fetches a license as JSON, saves the raw text to the same
 * file that is loaded at startup, and validates it before raising LicenseChanged.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Web;
using System.Xml;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.Views;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Services.License
{
    public class LicenseService : ILicenseService
    {
        private readonly IFileManager _fileManager;
        private readonly ILicenseView _view;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly IPhysicalAddressProvider _addressProvider;
        /// <summary>
        /// Null when no license is loaded or the last one failed validation; every query method
        /// below treats null as "no license".
        /// </summary>
        private Contracts.DTO.License _license;
        /// <summary>
        /// Set to true only by a successful download, by ProcessLicense through the expiration
        /// check, or by the embedded trial; a failed download leaves it unchanged.
        /// </summary>
        private bool _valid;
        /// <summary>
        /// Base address for DownloadLicense; any query parameters already in it are kept and
        /// extended.
        /// </summary>
        private string _licenseUrl;
        /// <summary>
        /// True only when the embedded expiration resource supplied the trial dates.
        /// </summary>
        private bool _strictlyTrial;

        public event EventHandler LicenseChanged;

        /// <summary>
        /// Write-only; replaces the endpoint chosen in the constructor.
        /// </summary>
        public string LicenseUrl
        {
            set { _licenseUrl = value; }
        }

        public bool IsValid()
        {
            return _valid;
        }

        public bool IsTrial()
        {
            // Case-insensitive substring match on the product name; the embedded trial's product
            // contains "Trial", so it qualifies.
            return _license?.Product.ToLower().Contains("trial") == true;
        }

        public string GetLicenseUser()
        {
            return _license?.Username;
        }

        /// <summary>
        /// TimeSpan.Days truncates toward zero. An expiry 1 day 23 hours away gives 1, and one 12
        /// hours in the past gives 0, not -1.
        /// </summary>
        public int GetDaysRemaining(bool useTimeServer = false)
        {
            if (_license == null)
                return 0;

            var currentTime = useTimeServer ? _dateTimeProvider.GetCurrentDateTime() : DateTime.Now;
            return (_license.ExpirationDate() - currentTime).Days;
        }

        /// <summary>
        /// Strict comparison, so a license expiring exactly now is not yet expired; with no license
        /// loaded this reports false.
        /// </summary>
        public bool HasExpired(bool useTimeServer = false)
        {
            if (_license == null)
                return false;

            var currentTime = useTimeServer ? _dateTimeProvider.GetCurrentDateTime() : DateTime.Now;
            return _license.ExpirationDate() < currentTime;
        }

        /// <summary>
        /// Same file SaveLicense writes and ProcessLicense reads; TernService also passes it to the
        /// Tern process.
        /// </summary>
        public string GetLicenseFilePath()
        {
            var solarisProfilePath = _fileManager.GetSpecialFolder(Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(solarisProfilePath, "Lannera", "VSPlugin", "user.license");
        }

        /// <summary>
        /// Returns true whenever the server answers OK with a license that validates, even an
        /// expired trial, in which case _valid is not set. Every path assigns resultMessage, either
        /// a resource text or an exception message.
        /// </summary>
        public bool DownloadLicense(string username, string password, out string resultMessage, string activationCode = null)
        {
            // The server receives only the MD5 hash of the password, never the plain text.
            var passwordHash = CryptoUtils.MD5Hash(password);
            var builder = new UriBuilder(_licenseUrl);
            // Parsing the existing query keeps its parameters; the collection's ToString
            // URL-encodes the values when the query is rebuilt below.
            var queryString = HttpUtility.ParseQueryString(builder.Query);
            queryString["u"] = username;
            queryString["p"] = passwordHash;
            // "|" is the same separator ValidateLicense uses to split the returned Print field.
            queryString["print"] = _addressProvider.GetPhysicalAddressHash("|");
            queryString["product"] = "visualstudio";
            queryString["version"] = "6";
            queryString["format"] = "json";
            // Trimmed so that whitespace around a pasted code does not reach the server.
            if (activationCode != null)
                queryString["authCode"] = activationCode.Trim();
            builder.Query = queryString.ToString();

            using (var httpClient = new HttpClient())
            {
                HttpResponseMessage response;
                try
                {
                    // A timeout or network failure surfaces through .Result as an
                    // AggregateException, and its innermost message becomes resultMessage.
                    httpClient.Timeout = TimeSpan.FromSeconds(5);
                    response = httpClient.GetAsync(builder.Uri).Result;
                }
                catch (AggregateException e)
                {
                    resultMessage = e.GetBaseException().Message;
                    return false;
                }

                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        var content = response.Content.ReadAsStringAsync().Result;
                        var license = Newtonsoft.Json.JsonConvert.DeserializeObject<LicenseRoot>(content);
                        // The raw response is saved before validation, so even a license that
                        // fails the checks replaces the file on disk.
                        _license = license.License;

                        SaveLicense(content);
                        if (!ValidateLicense())
                        {
                            resultMessage = Resources.Texts.License_Invalid;
                            // Drop the rejected license so that IsTrial and the date queries
                            // report no license.
                            _license = null;
                            return false;
                        }

                        // An expired trial still returns true and raises LicenseChanged, but
                        // leaves _valid as it was. The expiry test uses the time-server clock.
                        if (IsTrial() && HasExpired(true))
                            resultMessage = Resources.Texts.License_Trial_Expired;
                        else if (IsTrial())
                        {
                            // Uses the local clock, unlike the expiry test above.
                            var remainingDays = GetDaysRemaining();
                            // 1 gives "1 day", while 0 and 5 give "0 days" and "5 days".
                            var days = remainingDays + (remainingDays == 1 ? " day" : " days");
                            resultMessage = string.Format(Resources.Texts.License_Trial_Valid, days);
                            _valid = true;
                        }
                        else
                        {
                            resultMessage = Resources.Texts.License_Valid;
                            _valid = true;
                        }

                        LicenseChanged?.Invoke(this, new EventArgs());
                        return true;

                    case HttpStatusCode.Forbidden:
                        resultMessage = Resources.Texts.License_InvalidCredentials;
                        return false;

                    // Without an activation code, these statuses are reported as a connection
                    // problem; with one, they are blamed on the code.
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.InternalServerError:
                        if (activationCode == null)
                        {
                            resultMessage = Resources.Texts.License_ConnectionError;
                            return false;
                        }
                        resultMessage = Resources.Texts.License_InvalidActivationCode;
                        return false;

                    default:
                        resultMessage = Resources.Texts.License_ConnectionError;
                        return false;
                }
            }
        }

        /// <summary>
        /// Loads and checks the saved license. A missing file or a failed validation leaves
        /// _license null and _valid untouched. A malformed file makes DeserializeObject throw, and
        /// the exception propagates out of the constructor.
        /// </summary>
        private void ProcessLicense()
        {
            var licensePath = GetLicenseFilePath();
            if (!_fileManager.FileExists(licensePath))
            {
                _license = null;
                return;
            }

            var license = Newtonsoft.Json.JsonConvert.DeserializeObject<LicenseRoot>(_fileManager.ReadAllTextFromFile(GetLicenseFilePath()));
            _license = license.License;

            if (!ValidateLicense())
            {
                _license = null;
                return;
            }

            _valid = VerifyLicenseExpiration();
        }

        /// <summary>
        /// Uses the time-server clock. As a side effect, a non-expired trial shows the view's
        /// reminder with the days left.
        /// </summary>
        private bool VerifyLicenseExpiration()
        {
            if (!HasExpired(true))
            {
                if (IsTrial())
                    _view.ShowTrialReminder(GetDaysRemaining());

                return true;
            }

            return false;
        }

        /// <summary>
        /// The folder is created first so the write succeeds on first run; the resulting path
        /// matches GetLicenseFilePath.
        /// </summary>
        private void SaveLicense(string licenseData)
        {
            var solarisProfilePath = _fileManager.GetSpecialFolder(Environment.SpecialFolder.LocalApplicationData);
            var licenseDirPath = Path.Combine(solarisProfilePath, "Lannera", "VSPlugin");
            _fileManager.CreateDirectory(licenseDirPath);
            _fileManager.WriteAllTextToFile(Path.Combine(licenseDirPath, "user.license"), licenseData);
        }

        /// <summary>
        /// Three checks run in order, each skipped once one fails. First, the product must begin
        /// with "vs plugin" in any case. Second, the "|"-separated Print must share at least one
        /// entry with this machine's addresses: Print "A|B" and local {B, C} pass on B. Third, the
        /// signature must verify.
        /// </summary>
        private bool ValidateLicense()
        {
            var isValid = false;
            if (_license != null)
            {
                isValid = _license.Product.ToLower().StartsWith("vs plugin");
                if (isValid)
                {
                    var print = _license.Print.Split('|');
                    isValid = _addressProvider.GetPhysicalAddresses().Intersect(print).Any();
                }
                if (isValid)
                    isValid = VerifyLicenseSignature();
            }

            return isValid;
        }

        private bool VerifyLicenseSignature()
        {
            if (_license == null)
                return false;

            // The signed text is Expires, Print, Product and Username joined in that order with no
            // separators; changing the order would fail every existing signature.
            var signedString = _license.Expires + _license.Print + _license.Product + _license.Username;

            try
            {
                return CryptoUtils.VerifyBase64Signature(signedString, _license.Signature);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Schedules the next check after one hour (3600000 ms). When a valid trial has less than a
        /// full day left, the delay is instead the exact time until expiry: 5 hours left gives
        /// 18000000 ms. That branch only runs under one day, so the int cast stays in range.
        /// </summary>
        private void StartExpirationCheckTask()
        {
            var millis = 3600000;
            if (_valid && IsTrial() && !HasExpired() && GetDaysRemaining() < 1)
                millis = (int) (_license.ExpirationDate() - DateTime.Now).TotalMilliseconds;

            MiscUtils.RunWithDelay(millis, ExpirationCheckTest);
        }

        /// <summary>
        /// Uses the time-server clock for the expiry test, then schedules the next run, so the
        /// checks keep repeating.
        /// </summary>
        private void ExpirationCheckTest()
        {
            if (IsTrial() && HasExpired(true))
                _view.ShowActivation();
            else if (IsTrial())
                _view.ShowTrialReminder(GetDaysRemaining());

            StartExpirationCheckTask();
        }

        public bool IsStrictlyTrial()
        {
            return _strictlyTrial;
        }

        public LicenseService(IDateTimeProvider dateTimeProvider, ILicenseView view, IFileManager fileManager, IPhysicalAddressProvider addressProvider)
        {
            if (dateTimeProvider == null)
                throw new ArgumentNullException(nameof(dateTimeProvider));
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            if (fileManager == null)
                throw new ArgumentNullException(nameof(fileManager));

            if (addressProvider == null)
                throw new ArgumentNullException(nameof(addressProvider));

            _dateTimeProvider = dateTimeProvider;
            _view = view;
            _fileManager = fileManager;
            _addressProvider = addressProvider;
            // Default endpoint; it is replaced below when VSPLUGIN_TEST parses as true.
            _licenseUrl = "https://www.licensing.example/api/license/index.php";

            var testMode = false;
            // TryParse leaves testMode false when the variable is missing or is not "true" or
            // "false" in some casing.
            bool.TryParse(Environment.GetEnvironmentVariable("VSPLUGIN_TEST"), out testMode);
            if (testMode)
                _licenseUrl = "https://test.licensing.example/api/license/index.php";

            const string resourceId = "Lannera.VSPlugin.Core.Resources.expiration.xml";
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceId))
            using (var streamReader = new StreamReader(stream))
            {
                var text = streamReader.ReadToEnd();

                //Check the contents of the expiration file in order to check for
                //a "strictly" trial license
                var document = new XmlDocument();
                document.LoadXml(text);

                // Both nodes must exist: SelectSingleNode returns null for a missing node, and
                // reading InnerText would then throw.
                var innerCodeDate = document.DocumentElement.SelectSingleNode("/Expiration/BuildDate").InnerText;
                var innerTrialDays = document.DocumentElement.SelectSingleNode("/Expiration/TrialDays").InnerText;

                DateTime codeDate;
                int trialDays;

                // Both values must parse, with the date exactly in MM-dd-yyyy form; otherwise the
                // saved license file is used. Expires is then set TrialDays after the build date,
                // written in the same format.
                if (
                    DateTime.TryParseExact(innerCodeDate, "MM-dd-yyyy", CultureInfo.InvariantCulture,
                        DateTimeStyles.NoCurrentDateDefault, out codeDate) && int.TryParse(innerTrialDays, out trialDays))
                {
                    _strictlyTrial = true;
                    _license = new Contracts.DTO.License();
                    _license.Expires = codeDate.AddDays(trialDays).ToString("MM-dd-yyyy");
                    _license.Username = "Trial user";
                    _license.Product = "Lannera Visual Stuio Plugin - Trial";
                    // Validity is decided once, here. No expiration task is started for this
                    // trial, so this class does not recheck it later.
                    _valid = !HasExpired(true);
                }
                else
                {
                    // The file is processed before scheduling so that the first check sees the
                    // resulting license and _valid.
                    ProcessLicense();
                    StartExpirationCheckTask();
                }
            }
        }
    }
}
