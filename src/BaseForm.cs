/*
 * Serves as the shared base for the program's dialogs and gives derived forms a primary and
 * secondary button, a tab control with a main tab, a logo box and a tooltip. The two-argument
 * constructor sets taskbar visibility and whether the primary button starts enabled. On load it
 * resets the font of the top-level controls, a move toggles the size grip, and scaling records the
 * factor applied.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

    internal partial class BaseForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Stays 1,1 until ScaleControl runs, so derived forms can read the factor Windows Forms
        /// applied.
        /// </summary>
        protected SizeF BaseScale = new SizeF(1F, 1F);
		protected System.Windows.Forms.Button SecondaryButton;
		protected System.Windows.Forms.Button PrimaryButton;
		protected System.Windows.Forms.TabControl Tabs;
		protected System.Windows.Forms.TabPage MainTab;
		protected System.Windows.Forms.PictureBox LogoBox;
		protected System.Windows.Forms.ToolTip HelpTip;
        public BaseForm()
        {
            InitializeComponent();
        }

        public BaseForm(bool showInTaskbar, bool enableBtnOk)
        {
            InitializeComponent();
            ShowInTaskbar = showInTaskbar;
            PrimaryButton.Enabled = enableBtnOk;
        }
        //============================================================
        // OnMove
        //============================================================        
        protected override void OnMove(System.EventArgs e)
        {
            base.OnMove(e);
            //hide grip if window is off left edge    
            if (this.Left < 0)
            {
                this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            }
           	else
			{
				this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Auto;
            }
        }//OnMove
        
        protected override void OnLoad(EventArgs e)
        {            
            base.OnLoad(e);
            // Only the form's direct children are set here. Nested controls such as those inside
            // Tabs change only through normal font inheritance.
            foreach (Control c in Controls)
            {
                c.Font = new Font(Strings.LookupString(337291111), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            }
        }

        protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            // Each call replaces the stored factor instead of multiplying it in, so only the
            // latest factor is kept.
            BaseScale = new SizeF(factor.Width, factor.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
