using System.Drawing;
using System.Windows.Forms;

    internal sealed partial class PromptDialog
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new Label();
            this.txt_FullPath = new TextBox();
            this.lbl_Algorithm = new Label();
            this.txt_Hash = new TextBox();
            this.lbl_Msg = new Label();
            this.txt_ErrorStr = new TextBox();
            this.btnCheck = new Button();
            this.lblExit = new Label();
            this.MainTab.SuspendLayout();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 12);
            this.label1.Text = "File:";

            this.txt_FullPath.Location = new Point(8, 30);
            this.txt_FullPath.ReadOnly = true;
            this.txt_FullPath.Size = new Size(360, 20);
            this.txt_FullPath.TabIndex = 0;

            this.lbl_Algorithm.AutoSize = true;
            this.lbl_Algorithm.Location = new Point(8, 60);

            this.txt_Hash.Location = new Point(8, 78);
            this.txt_Hash.ReadOnly = true;
            this.txt_Hash.Size = new Size(360, 20);
            this.txt_Hash.TabIndex = 1;

            this.lbl_Msg.AutoSize = true;
            this.lbl_Msg.Location = new Point(8, 106);

            this.txt_ErrorStr.ForeColor = Color.DarkRed;
            this.txt_ErrorStr.Location = new Point(8, 130);
            this.txt_ErrorStr.Multiline = true;
            this.txt_ErrorStr.ReadOnly = true;
            this.txt_ErrorStr.Size = new Size(360, 48);
            this.txt_ErrorStr.TabIndex = 2;

            this.btnCheck.Location = new Point(8, 188);
            this.btnCheck.Size = new Size(90, 23);
            this.btnCheck.TabIndex = 3;
            this.btnCheck.Text = "Hash again";
            this.btnCheck.UseVisualStyleBackColor = true;
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);

            this.lblExit.AutoSize = true;
            this.lblExit.Location = new Point(106, 193);
            this.lblExit.Text = "OK closes this window.";

            this.MainTab.Controls.Add(this.label1);
            this.MainTab.Controls.Add(this.txt_FullPath);
            this.MainTab.Controls.Add(this.lbl_Algorithm);
            this.MainTab.Controls.Add(this.txt_Hash);
            this.MainTab.Controls.Add(this.lbl_Msg);
            this.MainTab.Controls.Add(this.txt_ErrorStr);
            this.MainTab.Controls.Add(this.btnCheck);
            this.MainTab.Controls.Add(this.lblExit);

            this.SecondaryButton.Visible = false;
            this.CancelButton = this.PrimaryButton;
            this.Load += new System.EventHandler(this.btnCheck_Click);
            this.MainTab.ResumeLayout(false);
            this.MainTab.PerformLayout();
            this.ResumeLayout(false);
        }
    }
