/*
 * Shows the program's About dialog. The constructor fills the title, labels and links from
 * AppSettings and ties the update check box to the WindowSettings object passed in. Clicking the
 * company link opens the homepage, clicking the update link starts an update check, and toggling
 * the box writes the choice straight back to that settings object.
 */
#region using

using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

#endregion

	//============================================================
	// <T>Form for About.</T>
	//============================================================
	internal sealed partial class AboutForm : BaseForm
	{
		#region Members

		/// <summary>
		/// Kept so the check box handler can store the user's choice. The form only reads and
		/// writes it and does not dispose it.
		/// </summary>
		private WindowSettings settings;		// Form Settings
		private IContainer components;		// For Designer used variables
		private PictureBox picIcon;			// Icon
		private Label lblName;				// Name
		private Label lblVersion;			// Version
		private Label lblCopyright;			// Text
		private LinkLabel linkLblCompany;	// Link 1
		private LinkLabel linkLblHomepage;	// Link 2
		private PictureBox pboxUpdate;		// Picture
        private LinkLabel linkLblUpdate;    // Link 3
        private CheckBox chkBoxNewCheck;    // Check box
        private LinkLabel linkLblDonation;

		/// <summary>
		/// Form Information
		/// </summary>
		/// <param name="showInTaskbar">Settings. Show in Taskbar?</param>
		/// <param name="settings">Settings</param>
		/// <param name="updateConfiguration">Enables the check box</param>
		public AboutForm(bool showInTaskbar, WindowSettings settings, bool updateConfiguration)
          : base(showInTaskbar, true)
		{					
			InitializeComponent();

            // Uses a bold copy of the form's current font for the donation link.
            linkLblDonation.Font = new Font(Font, FontStyle.Bold);

			ShowInTaskbar = showInTaskbar;

			this.Text = AppSettings.AboutVersion();
			linkLblDonation.Text = AppSettings.AboutVersion();
			linkLblCompany.Text = AppSettings.AboutLinkName();
			
			// Text Url
			string urlPrefix = Strings.LookupString(337291084);
			// If the URL begins with the looked-up prefix, ignoring case, only the remainder is
			// displayed; otherwise the whole URL is. The click handler still opens the full
			// AboutLinkUrl, whatever text is shown.
			if (AppSettings.AboutLinkUrl().StartsWith(urlPrefix, StringComparison.OrdinalIgnoreCase))
			{
				linkLblHomepage.Text = AppSettings.AboutLinkUrl().Substring(urlPrefix.Length, AppSettings.AboutLinkUrl().Length - urlPrefix.Length);
			}
			else
			{
                linkLblHomepage.Text = AppSettings.AboutLinkUrl();
			}

			lblVersion.Text = Strings.LookupString(337291098) + AppSettings.GetVersionAndBitness();
			lblName.Text = AppSettings.AboutLabelName();
			// Gives the base form's primary button the first focus.
			ActiveControl = PrimaryButton;

			// Must be assigned before Checked is set below, because setting Checked can raise
			// chkBoxNewCheck_CheckedChanged, which dereferences settings.
			this.settings = settings;

            chkBoxNewCheck.Checked = settings.GetCheckForUpdates();
            // When updateConfiguration is false, the box still shows the stored value but the user
            // cannot change it.
            chkBoxNewCheck.Enabled = updateConfiguration;
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		// The company and homepage links both open the homepage.
		private void linkLblCompany_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			AppSettings.OpenWebPage(AppSettings.AboutLinkUrl(), this);
		}

		private void linkLblUpdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Each click builds a new checker, so the form keeps no checker state between clicks.
			new UpdateChecker(true).CheckForUpdates();
		}

		private void chkBoxNewCheck_CheckedChanged(object sender, EventArgs e)
		{
			// Each toggle is written to settings at once, not when the form closes.
			settings.SetCheckForUpdates(chkBoxNewCheck.Checked);
		}
	
	#endregion
	
	}//AboutForm
