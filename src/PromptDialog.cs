#region using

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
    }
