using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Contracts.Views;

namespace Lannera.VSIX.UI.Options
{
    partial class GeneralOptionsForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        [Inject]
        private ILicenseView _licenseView { get; set; }
        [Inject]
        private IKeyValueStore _keyValueStore { get; set; }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.licensePanel = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.RegisteredTo = new System.Windows.Forms.Label();
            this.LicenseDetail = new System.Windows.Forms.Label();
            this.ActivateButton = new System.Windows.Forms.Button();
            this.GeneralGroup = new System.Windows.Forms.GroupBox();
            this.privacyPolicyLink = new System.Windows.Forms.LinkLabel();
            this.UsageStats = new System.Windows.Forms.CheckBox();
            this.AutomaticIntellisenseInStrings = new System.Windows.Forms.CheckBox();
            this.IntellisenseGroup = new System.Windows.Forms.GroupBox();
            this.licensePanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.GeneralGroup.SuspendLayout();
            this.IntellisenseGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // licensePanel
            // 
            this.licensePanel.Controls.Add(this.tableLayoutPanel1);
            this.licensePanel.Location = new System.Drawing.Point(4, 129);
            this.licensePanel.Margin = new System.Windows.Forms.Padding(4);
            this.licensePanel.Name = "licensePanel";
            this.licensePanel.Padding = new System.Windows.Forms.Padding(4);
            this.licensePanel.Size = new System.Drawing.Size(488, 125);
            this.licensePanel.TabIndex = 0;
            this.licensePanel.TabStop = false;
            this.licensePanel.Text = "License";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.RegisteredTo, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.LicenseDetail, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ActivateButton, 0, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(20, 23);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(457, 84);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // RegisteredTo
            // 
            this.RegisteredTo.Location = new System.Drawing.Point(4, 0);
            this.RegisteredTo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.RegisteredTo.Name = "RegisteredTo";
            this.RegisteredTo.Size = new System.Drawing.Size(449, 20);
            this.RegisteredTo.TabIndex = 0;
            this.RegisteredTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LicenseDetail
            // 
            this.LicenseDetail.Location = new System.Drawing.Point(4, 20);
            this.LicenseDetail.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LicenseDetail.Name = "LicenseDetail";
            this.LicenseDetail.Size = new System.Drawing.Size(449, 30);
            this.LicenseDetail.TabIndex = 1;
            this.LicenseDetail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ActivateButton
            // 
            this.ActivateButton.Location = new System.Drawing.Point(4, 54);
            this.ActivateButton.Margin = new System.Windows.Forms.Padding(4);
            this.ActivateButton.Name = "ActivateButton";
            this.ActivateButton.Size = new System.Drawing.Size(117, 26);
            this.ActivateButton.TabIndex = 2;
            this.ActivateButton.Text = "Activate Now";
            this.ActivateButton.UseVisualStyleBackColor = true;
            this.ActivateButton.Click += new System.EventHandler(this.ActivateButton_Click);
            // 
            // GeneralGroup
            // 
            this.GeneralGroup.Controls.Add(this.privacyPolicyLink);
            this.GeneralGroup.Controls.Add(this.UsageStats);
            this.GeneralGroup.Location = new System.Drawing.Point(3, 1);
            this.GeneralGroup.Margin = new System.Windows.Forms.Padding(4);
            this.GeneralGroup.Name = "GeneralGroup";
            this.GeneralGroup.Padding = new System.Windows.Forms.Padding(4);
            this.GeneralGroup.Size = new System.Drawing.Size(488, 57);
            this.GeneralGroup.TabIndex = 1;
            this.GeneralGroup.TabStop = false;
            this.GeneralGroup.Text = "General";
            // 
            // privacyPolicyLink
            // 
            this.privacyPolicyLink.AutoSize = true;
            this.privacyPolicyLink.Location = new System.Drawing.Point(188, 26);
            this.privacyPolicyLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.privacyPolicyLink.Name = "privacyPolicyLink";
            this.privacyPolicyLink.Size = new System.Drawing.Size(93, 16);
            this.privacyPolicyLink.TabIndex = 1;
            this.privacyPolicyLink.TabStop = true;
            this.privacyPolicyLink.Text = "Privacy Policy";
            this.privacyPolicyLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.privacyPolicyLink_LinkClicked);
            // 
            // UsageStats
            // 
            this.UsageStats.AutoSize = true;
            this.UsageStats.Location = new System.Drawing.Point(20, 25);
            this.UsageStats.Margin = new System.Windows.Forms.Padding(4);
            this.UsageStats.Name = "UsageStats";
            this.UsageStats.Size = new System.Drawing.Size(163, 20);
            this.UsageStats.TabIndex = 0;
            this.UsageStats.Text = "Send anonymous stats";
            this.UsageStats.UseVisualStyleBackColor = true;
            // 
            // AutomaticIntellisenseInStrings
            // 
            this.AutomaticIntellisenseInStrings.AutoSize = true;
            this.AutomaticIntellisenseInStrings.Checked = true;
            this.AutomaticIntellisenseInStrings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AutomaticIntellisenseInStrings.Location = new System.Drawing.Point(19, 25);
            this.AutomaticIntellisenseInStrings.Name = "AutomaticIntellisenseInStrings";
            this.AutomaticIntellisenseInStrings.Size = new System.Drawing.Size(291, 20);
            this.AutomaticIntellisenseInStrings.TabIndex = 2;
            this.AutomaticIntellisenseInStrings.Text = "Enable automatic intellisense in string literals";
            this.AutomaticIntellisenseInStrings.UseVisualStyleBackColor = true;
            // 
            // IntellisenseGroup
            // 
            this.IntellisenseGroup.Controls.Add(this.AutomaticIntellisenseInStrings);
            this.IntellisenseGroup.Location = new System.Drawing.Point(3, 65);
            this.IntellisenseGroup.Name = "IntellisenseGroup";
            this.IntellisenseGroup.Size = new System.Drawing.Size(488, 57);
            this.IntellisenseGroup.TabIndex = 2;
            this.IntellisenseGroup.TabStop = false;
            this.IntellisenseGroup.Text = "IntelliSense";
            // 
            // GeneralOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.IntellisenseGroup);
            this.Controls.Add(this.GeneralGroup);
            this.Controls.Add(this.licensePanel);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "GeneralOptionsForm";
            this.Size = new System.Drawing.Size(485, 263);
            this.licensePanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.GeneralGroup.ResumeLayout(false);
            this.GeneralGroup.PerformLayout();
            this.IntellisenseGroup.ResumeLayout(false);
            this.IntellisenseGroup.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox licensePanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label RegisteredTo;
        private System.Windows.Forms.Label LicenseDetail;
        private System.Windows.Forms.Button ActivateButton;
        private System.Windows.Forms.GroupBox GeneralGroup;
        private System.Windows.Forms.CheckBox UsageStats;
        private System.Windows.Forms.LinkLabel privacyPolicyLink;
        private System.Windows.Forms.CheckBox AutomaticIntellisenseInStrings;
        private System.Windows.Forms.GroupBox IntellisenseGroup;
    }
}
