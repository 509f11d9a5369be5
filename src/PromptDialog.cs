/*
 * Shows a dialog that hashes one file with the chosen algorithm. The constructor only stores the
 * path and the algorithm, and no work is done until the check button is clicked. Each click
 * computes the hash, shows it as lowercase hex and copies it to the clipboard.
 */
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
        private TextBox txt_Hash;
        private TextBox txt_ErrorStr;
        private Label lbl_Algorithm;
        private Button btnCheck;
        private Label lblExit;
        /// <summary>
        /// The path and algorithm are read only when the check button is clicked, so the
        /// constructor does no file access.
        /// </summary>
        private string fullPath;
        private HashAlgorithm algorithm;

        public PromptDialog(string fullPath, HashAlgorithm algorithm)
        {
            InitializeComponent();
            this.Icon = ImageResources.GetAppIcon();

            Text = AppSettings.AboutVersion();
            this.fullPath = fullPath;
            this.algorithm = algorithm;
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
            // Every click clears the earlier hash, message and error first, so results from a
            // previous run never stay on screen.
            txt_FullPath.Text = fullPath;
            lbl_Algorithm.Text = algorithm + ":";
            txt_Hash.Text = String.Empty;
            txt_ErrorStr.Text = String.Empty;
            lbl_Msg.Text = String.Empty;
            try
            {
                // The provider is looked up by the enum's name. HashAlgorithm.Create returns null
                // for a name it does not know, and the ComputeHash call below then throws, which
                // lands in the catch.
                using (System.Security.Cryptography.HashAlgorithm hasher = System.Security.Cryptography.HashAlgorithm.Create(algorithm.ToString()))
                using (FileStream stream = File.OpenRead(fullPath))
                {
                    // Bytes 0A FF give "0A-FF" from BitConverter, which becomes "0aff" here.
                    txt_Hash.Text = BitConverter.ToString(hasher.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
                // If copying fails, the hash stays on screen but the success message is not shown,
                // and the error text is shown instead.
                Clipboard.SetText(txt_Hash.Text);
                lbl_Msg.Text = "The hash has been copied to the clipboard.";
            }
            catch (Exception exception)
            {
                txt_ErrorStr.Text = exception.Message;
            }
        }
    }
