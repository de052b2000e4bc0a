/*
 * Edits the Cmd location and the Inspector switch, reading and writing both through the key-value
 * store under the keys "InspectorEnabled" and "CmdLocation". The owning page calls the load and
 * save methods.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Ookii.Dialogs.Wpf;

namespace Lannera.VSIX.UI.Options
{
    public partial class CmdOptionsForm : UserControl
    {
        /// <summary>
        /// Back-reference to the owning page, assigned by the page when it creates this form.
        /// </summary>
        internal CmdOptionsPage optionsPage;
        public CmdOptionsForm()
        {
            InitializeComponent();
        }

        public void Initialize()
        {
            
        }

        private void cmdPathPickerButton_Click(object sender, EventArgs e)
        {
            VistaFolderBrowserDialog folderPickerDialog = new VistaFolderBrowserDialog();
            // ShowDialog returns a nullable bool, and only an explicit true copies the chosen
            // folder into the text box, so cancelling leaves the earlier path in place.
            bool? dialogResult = folderPickerDialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                customCmdLocationTextBox.Text = folderPickerDialog.SelectedPath;
            }
        }

        private void InspectorLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://www.vendor.example/products/inspector/");
        }

        public void SaveSettingsToStorage()
        {
            _keyValueStore.SetValue("InspectorEnabled", InspectorCheckbox.Checked);
            _keyValueStore.SetValue("CmdLocation", customCmdLocationTextBox.Text);
        }

        public void LoadSettingsFromStorage()
        {
            InspectorCheckbox.Checked = _keyValueStore.GetValue<bool>("InspectorEnabled");
            customCmdLocationTextBox.Text = _keyValueStore.GetValue<string>("CmdLocation");
        }
    }
}
