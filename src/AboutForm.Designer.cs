using System.Drawing;
using System.Windows.Forms;

	internal sealed partial class AboutForm
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.picIcon = new PictureBox();
			this.lblName = new Label();
			this.lblVersion = new Label();
			this.lblCopyright = new Label();
			this.linkLblCompany = new LinkLabel();
			this.linkLblHomepage = new LinkLabel();
			this.pboxUpdate = new PictureBox();
			this.linkLblUpdate = new LinkLabel();
			this.chkBoxNewCheck = new CheckBox();
			this.linkLblDonation = new LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxUpdate)).BeginInit();
			this.MainTab.SuspendLayout();
			this.SuspendLayout();

			this.picIcon.Location = new Point(12, 12);
			this.picIcon.Size = new Size(32, 32);
			this.picIcon.TabStop = false;

			this.lblName.AutoSize = true;
			this.lblName.Location = new Point(56, 12);
			this.lblName.TabIndex = 0;

			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new Point(56, 32);
			this.lblVersion.TabIndex = 1;

			this.lblCopyright.AutoSize = true;
			this.lblCopyright.Location = new Point(56, 52);
			this.lblCopyright.TabIndex = 2;
			this.lblCopyright.Text = "Copyright © 2026 Folder Size Viewer Developers";

			this.linkLblCompany.AutoSize = true;
			this.linkLblCompany.Location = new Point(56, 80);
			this.linkLblCompany.TabIndex = 3;
			this.linkLblCompany.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLblCompany_LinkClicked);

			this.linkLblHomepage.AutoSize = true;
			this.linkLblHomepage.Location = new Point(56, 100);
			this.linkLblHomepage.TabIndex = 4;
			this.linkLblHomepage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLblCompany_LinkClicked);

			this.pboxUpdate.Location = new Point(34, 132);
			this.pboxUpdate.Size = new Size(16, 16);
			this.pboxUpdate.TabStop = false;

			this.linkLblUpdate.AutoSize = true;
			this.linkLblUpdate.Location = new Point(56, 134);
			this.linkLblUpdate.TabIndex = 5;
			this.linkLblUpdate.Text = "Check for a newer version now";
			this.linkLblUpdate.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLblUpdate_LinkClicked);

			this.chkBoxNewCheck.AutoSize = true;
			this.chkBoxNewCheck.Location = new Point(56, 158);
			this.chkBoxNewCheck.TabIndex = 6;
			this.chkBoxNewCheck.Text = "Offer newer versions at start";
			this.chkBoxNewCheck.UseVisualStyleBackColor = true;
			this.chkBoxNewCheck.CheckedChanged += new System.EventHandler(this.chkBoxNewCheck_CheckedChanged);

			this.linkLblDonation.AutoSize = true;
			this.linkLblDonation.Location = new Point(56, 190);
			this.linkLblDonation.TabIndex = 7;

			this.MainTab.Controls.Add(this.picIcon);
			this.MainTab.Controls.Add(this.lblName);
			this.MainTab.Controls.Add(this.lblVersion);
			this.MainTab.Controls.Add(this.lblCopyright);
			this.MainTab.Controls.Add(this.linkLblCompany);
			this.MainTab.Controls.Add(this.linkLblHomepage);
			this.MainTab.Controls.Add(this.pboxUpdate);
			this.MainTab.Controls.Add(this.linkLblUpdate);
			this.MainTab.Controls.Add(this.chkBoxNewCheck);
			this.MainTab.Controls.Add(this.linkLblDonation);

			this.SecondaryButton.Visible = false;
			this.CancelButton = this.PrimaryButton;
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxUpdate)).EndInit();
			this.MainTab.ResumeLayout(false);
			this.MainTab.PerformLayout();
			this.ResumeLayout(false);
		}
	}
