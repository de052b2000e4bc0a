/*
 * Options page that builds one CmdOptionsForm on first use, shows it as its window, and forwards
 * settings load and save to it.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;

namespace Lannera.VSIX.UI.Options
{
    [Guid("8D2129EF-AE40-402B-86AF-3CB7A4D4FEC9")]
    public class CmdOptionsPage : DialogPage
    {
        private CmdOptionsForm _form;

        private CmdOptionsForm Form
        {
            get
            {
                if (_form == null)
                {
                    // The back-reference is set in the initializer, before Initialize runs, and
                    // the form is cached so later calls reuse the same controls.
                    _form = new CmdOptionsForm
                    {
                        optionsPage = this
                    };
                    _form.Initialize();
                }
                return _form;
            }
        }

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
