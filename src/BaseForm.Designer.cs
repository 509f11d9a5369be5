    internal partial class BaseForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.PrimaryButton = new System.Windows.Forms.Button();
            this.SecondaryButton = new System.Windows.Forms.Button();
            this.Tabs = new System.Windows.Forms.TabControl();
            this.MainTab = new System.Windows.Forms.TabPage();
            this.LogoBox = new System.Windows.Forms.PictureBox();
            this.HelpTip = new System.Windows.Forms.ToolTip(this.components);
            this.Tabs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogoBox)).BeginInit();
            this.SuspendLayout();

            this.PrimaryButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.PrimaryButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.PrimaryButton.Location = new System.Drawing.Point(236, 271);
            this.PrimaryButton.Size = new System.Drawing.Size(75, 23);
            this.PrimaryButton.TabIndex = 1;
            this.PrimaryButton.Text = "OK";
            this.PrimaryButton.UseVisualStyleBackColor = true;

            this.SecondaryButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.SecondaryButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SecondaryButton.Location = new System.Drawing.Point(317, 271);
            this.SecondaryButton.Size = new System.Drawing.Size(75, 23);
            this.SecondaryButton.TabIndex = 2;
            this.SecondaryButton.Text = "Cancel";
            this.SecondaryButton.UseVisualStyleBackColor = true;

            this.Tabs.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.Tabs.Controls.Add(this.MainTab);
            this.Tabs.Location = new System.Drawing.Point(8, 8);
            this.Tabs.SelectedIndex = 0;
            this.Tabs.Size = new System.Drawing.Size(384, 255);
            this.Tabs.TabIndex = 0;

            this.MainTab.Padding = new System.Windows.Forms.Padding(3);
            this.MainTab.TabIndex = 0;
            this.MainTab.Text = "General";
            this.MainTab.UseVisualStyleBackColor = true;

            this.LogoBox.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.LogoBox.Location = new System.Drawing.Point(8, 269);
            this.LogoBox.Size = new System.Drawing.Size(24, 24);
            this.LogoBox.TabStop = false;

            this.AcceptButton = this.PrimaryButton;
            this.CancelButton = this.SecondaryButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 302);
            this.Controls.Add(this.Tabs);
            this.Controls.Add(this.LogoBox);
            this.Controls.Add(this.PrimaryButton);
            this.Controls.Add(this.SecondaryButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tabs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LogoBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
