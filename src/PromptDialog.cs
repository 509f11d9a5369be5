#region using

using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

#endregion

    internal sealed partial class PromptDialog : BaseForm
    {
        private IContainer components;
        private TextBox txt_FullPath;
        private Label label1;
        private Label lbl_Msg;
        private TextBox txt_Path;
        private TextBox txt_ErrorStr;
        private Label lbl_Path;
        private Button btnCheck;
        private Label lblExit;
        private string fullPath;
        private HashAlgorithm exSize;

        public PromptDialog(string fullPath, HashAlgorithm exSize)
        {
            InitializeComponent();
            // The icon is set after InitializeComponent so it replaces any designer icon.
            this.Icon = ImageResources.GetAppIcon();

            Text = AppSettings.AboutVersion();
            // Both arguments are only stored here; null is not checked.
            this.fullPath = fullPath;
            this.exSize = exSize;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the file's hash and copies it to the clipboard; a file that can't be read shows
        /// why, and nothing is copied.
        /// </summary>
        private void btnCheck_Click(object sender, EventArgs e)
        {
            txt_FullPath.Text = fullPath;
            lbl_Path.Text = exSize + ":";
            txt_Path.Text = String.Empty;
            txt_ErrorStr.Text = String.Empty;
            lbl_Msg.Text = String.Empty;
            try
            {
                using (System.Security.Cryptography.HashAlgorithm hasher = System.Security.Cryptography.HashAlgorithm.Create(exSize.ToString()))
                using (FileStream stream = File.OpenRead(fullPath))
                {
                    txt_Path.Text = BitConverter.ToString(hasher.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
                Clipboard.SetText(txt_Path.Text);
                lbl_Msg.Text = "The hash has been copied to the clipboard.";
            }
            catch (Exception exception)
            {
                txt_ErrorStr.Text = exception.Message;
            }
        }
    }
