using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Web;
using Lannera.VSIX.Source.Navigation;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.Views;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Services.License;
using Lannera.VSPlugin.Core.Source.Utils;
using Xunit;
using Constants = Lannera.VSPlugin.Core.Source.Constants;

namespace Lannera.Tests.Licence
{
    public class LicenceTests
    {
        [Fact]
        public void WithoutLicenceNothingIsLicensedAndTheCheckRefuses()
        {
            using (var plugin = new PluginHost())
            {
                var licence = plugin.Get<ILicenseService>();

                Assert.False(licence.IsValid());
                Assert.False(licence.IsTrial());
                Assert.False(licence.HasExpired());
                Assert.False(licence.IsStrictlyTrial());
                Assert.Null(licence.GetLicenseUser());
                var refused = Assert.Throws<ApplicationException>(() => new CommandController().VsTextViewCreated(null));
                Assert.Equal(Errors.LanneraExtensionExpired, refused.Message);
            }
        }

        [Fact]
        public void TheLicenceServerRefusesRegistrationAndActivation()
        {
            var port = new Random().Next(52000, 53000);
            var requests = new List<string>();
            var server = Process.Start(new ProcessStartInfo("node", "\"" + Path.Combine(Constants.WorkingDirectory, "LicenseServer", "server.js") + "\" " + port)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            server.OutputDataReceived += (sender, e) => { lock (requests) requests.Add(e.Data); };
            server.BeginOutputReadLine();
            try
            {
                var licence = (LicenseService)Services.Get<ILicenseService>();
                licence.LicenseUrl = "http://127.0.0.1:" + port + "/api/license/index.php";
                Assert.True(Wait.For(() => { lock (requests) return requests.Count > 0; }));

                Assert.False(licence.DownloadLicense("ann", "secret", out var registration));
                Assert.False(licence.DownloadLicense("ann", "secret", out var activation, " CODE-1 "));

                Assert.Equal(Texts.License_InvalidCredentials, registration);
                Assert.Equal(Texts.License_InvalidCredentials, activation);
                Assert.False(licence.IsValid());
                var query = HttpUtility.ParseQueryString(new Uri("http://host" + requests[2].Substring(4)).Query);
                Assert.Equal(new[] { "ann", CryptoUtils.MD5Hash("secret"), "visualstudio", "6", "json", "CODE-1" },
                    new[] { query["u"], query["p"], query["product"], query["version"], query["format"], query["authCode"] });
                Assert.Equal(Services.Get<IPhysicalAddressProvider>().GetPhysicalAddressHash("|"), query["print"]);
                Assert.Null(HttpUtility.ParseQueryString(new Uri("http://host" + requests[1].Substring(4)).Query)["authCode"]);
            }
            finally
            {
                server.Kill();
            }
        }

        [Fact]
        public void WithoutALicenceServerTheConnectionErrorIsGiven()
        {
            var licence = (LicenseService)Services.Get<ILicenseService>();
            licence.LicenseUrl = "http://127.0.0.1:1/api/license/index.php";

            Assert.False(licence.DownloadLicense("ann", "secret", out var message));

            Assert.False(string.IsNullOrEmpty(message));
            Assert.NotEqual(Texts.License_InvalidCredentials, message);
        }

        [Fact]
        public void TheTrialReminderWritesTheDaysLeftOnTheStatusBar()
        {
            using (var plugin = new PluginHost())
            {
                plugin.Get<ILicenseView>().ShowTrialReminder(3);

                Assert.Equal("Lannera Visual Studio Plugin Trial version - Expires in 3 days", plugin.Host.StatusText);
            }
        }
    }
}
