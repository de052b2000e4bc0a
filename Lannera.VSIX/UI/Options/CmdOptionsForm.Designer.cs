using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSIX.UI.Options
{
    public partial class CmdOptionsForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        [Inject]
        private IKeyValueStore _keyValueStore { get; set; }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.InspectorLink = new System.Windows.Forms.LinkLabel();
            this.InspectorCheckbox = new System.Windows.Forms.CheckBox();
            this.cmdPathPickerButton = new System.Windows.Forms.Button();
            this.customCmdLocationTextBox = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.InspectorLink);
            this.groupBox1.Controls.Add(this.InspectorCheckbox);
            this.groupBox1.Controls.Add(this.cmdPathPickerButton);
            this.groupBox1.Controls.Add(this.customCmdLocationTextBox);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(364, 90);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Cmd Settings";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Cmd Location";
            // 
            // InspectorLink
            // 
            this.InspectorLink.AutoSize = true;
            this.InspectorLink.Location = new System.Drawing.Point(64, 62);
            this.InspectorLink.Name = "InspectorLink";
            this.InspectorLink.Size = new System.Drawing.Size(91, 13);
            this.InspectorLink.TabIndex = 5;
            this.InspectorLink.TabStop = true;
            this.InspectorLink.Text = "Lannera Inspector";
            this.InspectorLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.InspectorLink_LinkClicked);
            // 
            // InspectorCheckbox
            // 
            this.InspectorCheckbox.AutoSize = true;
            this.InspectorCheckbox.Location = new System.Drawing.Point(17, 61);
            this.InspectorCheckbox.Name = "InspectorCheckbox";
            this.InspectorCheckbox.Size = new System.Drawing.Size(59, 17);
            this.InspectorCheckbox.TabIndex = 4;
            this.InspectorCheckbox.Text = "Enable";
            this.InspectorCheckbox.UseVisualStyleBackColor = true;
            // 
            // cmdPathPickerButton
            // 
            this.cmdPathPickerButton.Location = new System.Drawing.Point(325, 28);
            this.cmdPathPickerButton.Name = "cmdPathPickerButton";
            this.cmdPathPickerButton.Size = new System.Drawing.Size(30, 20);
            this.cmdPathPickerButton.TabIndex = 3;
            this.cmdPathPickerButton.Text = "...";
            this.cmdPathPickerButton.UseVisualStyleBackColor = true;
            this.cmdPathPickerButton.Click += new System.EventHandler(this.cmdPathPickerButton_Click);
            // 
            // customCmdLocationTextBox
            // 
            this.customCmdLocationTextBox.Location = new System.Drawing.Point(94, 28);
            this.customCmdLocationTextBox.Name = "customCmdLocationTextBox";
            this.customCmdLocationTextBox.Size = new System.Drawing.Size(225, 20);
            this.customCmdLocationTextBox.TabIndex = 2;
            // 
            // CmdOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "CmdOptionsForm";
            this.Size = new System.Drawing.Size(370, 95);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button cmdPathPickerButton;
        private System.Windows.Forms.TextBox customCmdLocationTextBox;
        private System.Windows.Forms.LinkLabel InspectorLink;
        private System.Windows.Forms.CheckBox InspectorCheckbox;
        private System.Windows.Forms.Label label1;
    }
}
