using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Lannera.VSIX.UI.Options;
using Microsoft.Win32;
using Xunit;

namespace Lannera.Tests.Vsix
{
    /// <summary>The options forms are WinForms (run under Xvfb); their DialogPage wrappers need WPF on Mono.</summary>
    public class OptionsTests
    {
        private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void CmdOptionsAreReadFromAndSavedToTheStore()
        {
            using (var plugin = new PluginHost())
            using (var form = new CmdOptionsForm())
            {
                plugin.Store.SetValue("InspectorEnabled", true);

                form.LoadSettingsFromStorage();
                Assert.Equal(PluginHost.CmdLocation, Find<TextBox>(form, "customCmdLocationTextBox").Text);
                Assert.True(Find<CheckBox>(form, "InspectorCheckbox").Checked);
                Find<TextBox>(form, "customCmdLocationTextBox").Text = plugin.Folder.Path;
                Find<CheckBox>(form, "InspectorCheckbox").Checked = false;
                form.SaveSettingsToStorage();

                Assert.Equal(plugin.Folder.Path, plugin.Store.GetValue<string>("CmdLocation"));
                Assert.False(plugin.Store.GetValue<bool>("InspectorEnabled"));
            }
        }

        [Fact]
        public void GeneralOptionsShowTheLicenceStateAndKeepTheSettings()
        {
            using (var plugin = new PluginHost())
            using (var window = new Form())
            {
                // nothing stored yet, or a value that is not a flag: the defaults apply
                Registry.CurrentUser.DeleteSubKeyTree("Software\\Lannera", false);
                plugin.Store.SetValue("AutomaticIntellisenseInStringsEnabled", "yes");
                var page = (GeneralOptionsPage)FormatterServices.GetUninitializedObject(typeof(GeneralOptionsPage));
                var form = new GeneralOptionsForm { optionsPage = page };
                window.Controls.Add(form);
                window.Show();

                form.Initialize();
                form.LoadSettingsFromStorage();

                Assert.Equal("Unregistered", Find<Label>(form, "RegisteredTo").Text);
                Assert.Equal(string.Empty, Find<Label>(form, "LicenseDetail").Text);
                Assert.True(Find<Button>(form, "ActivateButton").Visible);
                Assert.True(Find<CheckBox>(form, "AutomaticIntellisenseInStrings").Checked);
                Find<CheckBox>(form, "UsageStats").Checked = true;
                Find<CheckBox>(form, "AutomaticIntellisenseInStrings").Checked = false;
                form.SaveSettingsToStorage();

                Assert.True(plugin.Store.GetValue<bool>("SendingStatsAllowed"));
                Assert.False(plugin.Store.GetValue("AutomaticIntellisenseInStringsEnabled", true));
                plugin.Store.SetValue("CmdLocation", PluginHost.CmdLocation);
            }
        }
    }
}
