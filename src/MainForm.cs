/*
 * Shows a window that scans a folder into a FolderItem tree and displays it in a tree view that
 * fills in lazily. Scan or Enter runs ProcessDirectory, which disables the inputs, starts a timer
 * that refreshes the file count, builds root and calls RebuildTree; its finally block restores the
 * controls on every path. RebuildTree applies the chosen unit and draws just the root node, and
 * tvFolders_BeforeExpand swaps a "*" placeholder for the real children when a node opens. A
 * right-click stores clickedNode, which every context-menu action reads, and FileSystemItem's
 * static FileCount and SkipSubfolders are shared with the scan. Window bounds go into userSettings
 * on move and resize and are saved on closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

sealed class MainForm : Form
{
	IContainer components;
	Panel pnlMain;
	Label lblDisplay;
	Button cmdBrowse;
	TextBox txtPath;
	Panel pnlTree;
	FolderTreeView tvFolders;
	Panel pnlTopLevelCount;
	FolderBrowserDialog folderDialog;
	Label lblTopLevelCount;
	ImageList imageList;
	Label lblVolumeInfo;
	ContextMenuStrip mnuContext;
	ToolStripMenuItem mnuContextOpenExplorer;
	ToolStripMenuItem mnuContextOpenFile;
	MenuStrip menuStrip;
	ToolStripMenuItem menuFile;
	ToolStripMenuItem menuFileExit;
	ToolStripMenuItem menuHelp;
	ToolStripMenuItem menuHelpAbout;
	System.Windows.Forms.Timer timer;
	Button cmdScan;
	ComboBox cboUnit;
	Label lblUnit;
	NumericUpDown numBytesCutoff;
	CheckBox chkBytesCutoff;
	Label lblFolder;
	ToolStripMenuItem menuHelpWebsite;
	ToolStripSeparator mnuContextSeparator1;
	ToolStripMenuItem mnuContextCopyPath;
	ToolStripMenuItem mnuContextCopyHash;
	ToolStripMenuItem mnuContextMD5;
	ToolStripMenuItem mnuContextSHA1;
	ToolStripMenuItem mnuContextSHA256;
	ToolStripMenuItem mnuContextSHA384;
	ToolStripMenuItem mnuContextSHA512;
	/// <summary>
	/// Node under the latest right-click, or null if that click hit empty space; left-clicks never
	/// change it.
	/// </summary>
	TreeNode clickedNode;
	/// <summary>
	/// True from the start of a scan until ProcessDirectory's finally block; while true the Scan
	/// button cancels instead of starting a scan.
	/// </summary>
	bool scanning;
	/// <summary>
	/// Result of the latest scan; it stays null until a scan of an existing folder begins, so
	/// RebuildTree does nothing before then.
	/// </summary>
	FolderItem root;
	/// <summary>
	/// Starts from the designer location and size, is loaded in MainForm_Load, updated on move and
	/// resize, and saved in MainForm_FormClosing.
	/// </summary>
	WindowSettings userSettings;
	/// <summary>
	/// When set, MainForm_Load skips loading saved settings, so the constructor defaults are used.
	/// </summary>
	bool debugArgument;

	public MainForm()
	{
		AppSettings.WriteDebugLine("Creating the MainForm object", false);

		// Set the control defaults for running this application
		InitializeComponent();
		this.Icon = ImageResources.GetAppIcon();

		// Parse any command-line arguments
		string[] cmdLineArgs = Environment.GetCommandLineArgs();
		// Index 0 of GetCommandLineArgs is the program itself, so only the entries after it are
		// checked.
		for (int i = 1; i < cmdLineArgs.Length; i++)
		{
			// Matching is case-insensitive and ignores surrounding spaces, so "/debug " also
			// counts.
			if (cmdLineArgs[i].Trim().Equals(@"/DEBUG", StringComparison.OrdinalIgnoreCase))
			{
				debugArgument = true;
			}
		}

		this.Text = AppSettings.GetProductName();
		
		// If the system directory cannot be resolved, the exception is swallowed and the text box
		// keeps its designer value.
		try
		{
			// Default to the root of the drive containing the OS
			txtPath.Text = new DirectoryInfo(Environment.SystemDirectory).Root.FullName;
		}
		catch
		{
		}

		// Moving from no selection to index 0 raises cboUnit_SelectedIndexChanged; RebuildTree
		// then returns at once because root is still null.
		cboUnit.SelectedIndex = 0;

		// Load settings
		this.userSettings = new WindowSettings(this.Location, this.Size);

		// First run is flagged when the legacy config file is absent from the data folder; any
		// exception skips the call entirely.
		try
		{
			AppSettings.SetFirstRun(!File.Exists(Path.Combine(AppSettings.GetDataFolderPath(false), AppSettings.GetLegacyConfigFileName())));
		}
		catch
		{
		}

		AppSettings.CompleteInitialization();
		AppSettings.DebugDialogOnException();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (this.components != null))
		{
			this.components.Dispose();
		}

		base.Dispose(disposing);
	}

	/// <summary>
	/// Creates and wires every control and event handler. Layout is suspended while properties are
	/// set and resumed at the end, so positions are computed once.
	/// </summary>
	void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
		this.pnlMain = new Panel();
		this.lblUnit = new Label();
		this.numBytesCutoff = new NumericUpDown();
		this.chkBytesCutoff = new CheckBox();
		this.cboUnit = new ComboBox();
		this.lblDisplay = new Label();
		this.cmdScan = new Button();
		this.cmdBrowse = new Button();
		this.txtPath = new TextBox();
		this.lblFolder = new Label();
		this.pnlTree = new Panel();
		this.tvFolders = new FolderTreeView();
		this.mnuContext = new ContextMenuStrip(this.components);
		this.mnuContextOpenFile = new ToolStripMenuItem();
		this.mnuContextOpenExplorer = new ToolStripMenuItem();
		this.mnuContextSeparator1 = new ToolStripSeparator();
		this.mnuContextCopyPath = new ToolStripMenuItem();
		this.mnuContextCopyHash = new ToolStripMenuItem();
		this.mnuContextMD5 = new ToolStripMenuItem();
		this.mnuContextSHA1 = new ToolStripMenuItem();
		this.mnuContextSHA256 = new ToolStripMenuItem();
		this.mnuContextSHA384 = new ToolStripMenuItem();
		this.mnuContextSHA512 = new ToolStripMenuItem();
		this.imageList = new ImageList(this.components);
		this.pnlTopLevelCount = new Panel();
		this.lblVolumeInfo = new Label();
		this.lblTopLevelCount = new Label();
		this.folderDialog = new FolderBrowserDialog();
		this.menuStrip = new MenuStrip();
		this.menuFile = new ToolStripMenuItem();
		this.menuFileExit = new ToolStripMenuItem();
		this.menuHelp = new ToolStripMenuItem();
		this.menuHelpWebsite = new ToolStripMenuItem();
		this.menuHelpAbout = new ToolStripMenuItem();
		this.timer = new System.Windows.Forms.Timer(this.components);
		this.pnlMain.SuspendLayout();
		((ISupportInitialize)(this.numBytesCutoff)).BeginInit();
		this.pnlTree.SuspendLayout();
		this.mnuContext.SuspendLayout();
		this.pnlTopLevelCount.SuspendLayout();
		this.menuStrip.SuspendLayout();
		this.SuspendLayout();

		this.pnlMain.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
		this.pnlMain.Controls.Add(this.lblUnit);
		this.pnlMain.Controls.Add(this.numBytesCutoff);
		this.pnlMain.Controls.Add(this.chkBytesCutoff);
		this.pnlMain.Controls.Add(this.cboUnit);
		this.pnlMain.Controls.Add(this.lblDisplay);
		this.pnlMain.Controls.Add(this.cmdScan);
		this.pnlMain.Controls.Add(this.cmdBrowse);
		this.pnlMain.Controls.Add(this.txtPath);
		this.pnlMain.Controls.Add(this.lblFolder);
		this.pnlMain.Location = new Point(0, 20);
		this.pnlMain.Margin = new Padding(8);
		this.pnlMain.Size = new Size(584, 79);
		this.pnlMain.TabIndex = 0;

		this.lblUnit.AutoSize = true;
		this.lblUnit.Location = new Point(465, 50);
		this.lblUnit.Size = new Size(20, 13);
		this.lblUnit.TabIndex = 8;
		this.lblUnit.Text = "KB";

		this.numBytesCutoff.Location = new Point(352, 47);
		this.numBytesCutoff.Maximum = new decimal(new int[] { 1410065407, 2, 0, 0 });
		this.numBytesCutoff.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
		this.numBytesCutoff.Size = new Size(106, 20);
		this.numBytesCutoff.TabIndex = 7;
		this.numBytesCutoff.Value = new decimal(new int[] { 524288, 0, 0, 0 });

		this.chkBytesCutoff.AutoSize = true;
		this.chkBytesCutoff.Location = new Point(200, 50);
		this.chkBytesCutoff.Size = new Size(143, 17);
		this.chkBytesCutoff.TabIndex = 6;
		this.chkBytesCutoff.Text = "Grouping Size Cutoff:";
		this.chkBytesCutoff.UseVisualStyleBackColor = true;

		this.cboUnit.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cboUnit.FormattingEnabled = true;
		this.cboUnit.Items.AddRange(new object[] {
		"Bytes",
		"KB",
		"MB",
		"GB"
		});
		this.cboUnit.Location = new Point(58, 47);
		this.cboUnit.Size = new Size(114, 21);
		this.cboUnit.TabIndex = 5;
		this.cboUnit.SelectedIndexChanged += new EventHandler(this.cboUnit_SelectedIndexChanged);

		this.lblDisplay.AutoSize = true;
		this.lblDisplay.Location = new Point(8, 50);
		this.lblDisplay.Size = new Size(44, 13);
		this.lblDisplay.TabIndex = 4;
		this.lblDisplay.Text = "Display:";

		this.cmdScan.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
		this.cmdScan.Location = new Point(497, 13);
		this.cmdScan.Size = new Size(75, 23);
		this.cmdScan.TabIndex = 3;
		this.cmdScan.Text = "Scan";
		this.cmdScan.UseVisualStyleBackColor = true;
		this.cmdScan.Click += new EventHandler(this.cmdScan_Click);

		this.cmdBrowse.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
		this.cmdBrowse.Location = new Point(464, 13);
		this.cmdBrowse.Size = new Size(27, 23);
		this.cmdBrowse.TabIndex = 2;
		this.cmdBrowse.Text = "...";
		this.cmdBrowse.UseVisualStyleBackColor = true;
		this.cmdBrowse.Click += new EventHandler(this.cmdBrowse_Click);

		this.txtPath.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
		this.txtPath.Location = new Point(58, 13);
		this.txtPath.Size = new Size(400, 20);
		this.txtPath.TabIndex = 1;
		this.txtPath.KeyDown += new KeyEventHandler(this.txtPath_KeyDown);

		this.lblFolder.AutoSize = true;
		this.lblFolder.Location = new Point(8, 16);
		this.lblFolder.Size = new Size(39, 13);
		this.lblFolder.TabIndex = 0;
		this.lblFolder.Text = "Folder:";

		this.pnlTree.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
		this.pnlTree.Controls.Add(this.tvFolders);
		this.pnlTree.Location = new Point(0, 94);
		this.pnlTree.Padding = new Padding(8);
		this.pnlTree.Size = new Size(584, 259);
		this.pnlTree.TabIndex = 1;

		this.tvFolders.ContextMenuStrip = this.mnuContext;
		this.tvFolders.Dock = DockStyle.Fill;
		this.tvFolders.FullRowSelect = true;
		this.tvFolders.HideSelection = false;
		this.tvFolders.ImageIndex = 0;
		this.tvFolders.ImageList = this.imageList;
		this.tvFolders.Location = new Point(8, 8);
		this.tvFolders.SelectedImageIndex = 0;
		this.tvFolders.ShowLines = false;
		this.tvFolders.ShowNodeToolTips = true;
		this.tvFolders.Size = new Size(568, 243);
		this.tvFolders.TabIndex = 0;
		this.tvFolders.BeforeExpand += new TreeViewCancelEventHandler(this.tvFolders_BeforeExpand);
		this.tvFolders.MouseDown += new MouseEventHandler(this.tvFolders_MouseDown);

		this.mnuContext.Items.AddRange(new ToolStripItem[] {
			this.mnuContextOpenFile,
			this.mnuContextOpenExplorer,
			this.mnuContextSeparator1,
			this.mnuContextCopyHash,
			this.mnuContextCopyPath
		});
		this.mnuContext.Size = new Size(202, 120);
		this.mnuContext.Opening += new System.ComponentModel.CancelEventHandler(this.mnuContext_Opening);
		this.mnuContextOpenFile.Size = new Size(201, 22);
		this.mnuContextOpenFile.Text = "Open";
		this.mnuContextOpenFile.Click += new EventHandler(this.mnuContextOpenFile_Click);
		this.mnuContextOpenExplorer.Size = new Size(201, 22);
		this.mnuContextOpenExplorer.Text = "Open in Windows Explorer";
		this.mnuContextOpenExplorer.Click += new EventHandler(this.mnuContextOpenExplorer_Click);

		this.mnuContextSeparator1.Size = new Size(198, 6);

		this.mnuContextCopyPath.Size = new Size(201, 22);
		this.mnuContextCopyPath.Text = "Copy Path";
		this.mnuContextCopyPath.Click += new EventHandler(mnuContextCopyPath_Click);
		this.mnuContextCopyHash.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuContextMD5,
			this.mnuContextSHA1,
			this.mnuContextSHA256,
			this.mnuContextSHA384,
			this.mnuContextSHA512
		});
		this.mnuContextCopyHash.Size = new Size(201, 22);
		this.mnuContextCopyHash.Text = "Copy Hash";
		this.mnuContextMD5.Size = new Size(152, 22);
		this.mnuContextMD5.Text = "MD5";
		this.mnuContextMD5.Click += new EventHandler(mnuContextMD5_Click);
		this.mnuContextSHA1.Size = new Size(152, 22);
		this.mnuContextSHA1.Text = "SHA1";
		this.mnuContextSHA1.Click += new EventHandler(mnuContextSHA1_Click);
		this.mnuContextSHA256.Size = new Size(152, 22);
		this.mnuContextSHA256.Text = "SHA256";
		this.mnuContextSHA256.Click += new EventHandler(mnuContextSHA256_Click);
		this.mnuContextSHA384.Size = new Size(152, 22);
		this.mnuContextSHA384.Text = "SHA384";
		this.mnuContextSHA384.Click += new EventHandler(mnuContextSHA384_Click);
		this.mnuContextSHA512.Size = new Size(152, 22);
		this.mnuContextSHA512.Text = "SHA512";
		this.mnuContextSHA512.Click += new EventHandler(mnuContextSHA512_Click);

		this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
		this.imageList.TransparentColor = Color.Transparent;
		this.imageList.Images.SetKeyName(0, "Folder.16x16.png");
		this.imageList.Images.SetKeyName(1, "Folder.Blank.16x16.png");

		this.pnlTopLevelCount.Controls.Add(this.lblVolumeInfo);
		this.pnlTopLevelCount.Controls.Add(this.lblTopLevelCount);
		this.pnlTopLevelCount.Dock = DockStyle.Bottom;
		this.pnlTopLevelCount.Location = new Point(0, 350);
		this.pnlTopLevelCount.Padding = new Padding(8);
		this.pnlTopLevelCount.Size = new Size(584, 62);
		this.pnlTopLevelCount.TabIndex = 2;

		this.lblVolumeInfo.AutoSize = true;
		this.lblVolumeInfo.Location = new Point(8, 23);
		this.lblVolumeInfo.Size = new Size(35, 13);
		this.lblVolumeInfo.TabIndex = 2;
		this.lblVolumeInfo.Text = "label1";
		this.lblVolumeInfo.Visible = false;

		this.lblTopLevelCount.AutoSize = true;
		this.lblTopLevelCount.Location = new Point(8, 6);
		this.lblTopLevelCount.Size = new Size(35, 13);
		this.lblTopLevelCount.TabIndex = 1;
		this.lblTopLevelCount.Text = "label1";
		this.lblTopLevelCount.Visible = false;

		this.folderDialog.ShowNewFolderButton = false;

		this.menuStrip.BackColor = System.Drawing.SystemColors.Control;
		this.menuStrip.Items.AddRange(new ToolStripItem[] {
			this.menuFile,
			this.menuHelp
		});
		this.menuStrip.Location = new Point(0, 0);
		this.menuStrip.Size = new Size(584, 24);
		this.menuStrip.TabIndex = 3;
		this.menuStrip.Text = "menuStrip1";

		this.menuFile.DropDownItems.AddRange(new ToolStripItem[] {
			this.menuFileExit
		});
		this.menuFile.Size = new Size(37, 20);
		this.menuFile.Text = "File";

		this.menuFileExit.Size = new Size(92, 22);
		this.menuFileExit.Text = "Exit";
		this.menuFileExit.Click += new EventHandler(menuFileExit_Click);

		this.menuHelp.DropDownItems.AddRange(new ToolStripItem[] {
			this.menuHelpWebsite,
			this.menuHelpAbout
		});
		this.menuHelp.Size = new Size(44, 20);
		this.menuHelp.Text = "Help";

		this.menuHelpWebsite.Size = new Size(116, 22);
		this.menuHelpWebsite.Text = "Website...";
		this.menuHelpWebsite.Click += new EventHandler(menuHelpWebsite_Click);

		this.menuHelpAbout.Size = new Size(116, 22);
		this.menuHelpAbout.Text = "About...";
		this.menuHelpAbout.Click += new EventHandler(menuHelpAbout_Click);

		this.timer.Interval = 250;
		this.timer.Tick += new EventHandler(this.timer_Tick);

		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(584, 412);
		this.Controls.Add(this.menuStrip);
		this.Controls.Add(this.pnlTopLevelCount);
		this.Controls.Add(this.pnlMain);
		this.Controls.Add(this.pnlTree);
		this.MinimumSize = new Size(510, 250);
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = "Folder Size Viewer";
		this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
		this.Load += new EventHandler(this.MainForm_Load);
		this.Move += new EventHandler(this.MainForm_Move);
		this.Resize += new EventHandler(this.MainForm_Resize);

		this.pnlMain.ResumeLayout(false);
		this.pnlMain.PerformLayout();
		((ISupportInitialize)(this.numBytesCutoff)).EndInit();
		this.pnlTree.ResumeLayout(false);
		this.mnuContext.ResumeLayout(false);
		this.pnlTopLevelCount.ResumeLayout(false);
		this.pnlTopLevelCount.PerformLayout();
		this.menuStrip.ResumeLayout(false);
		this.menuStrip.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	/// <summary>
	/// Only the form's direct children are assigned the font; the controls nested in the panels set
	/// no font of their own, so they take it from their parent.
	/// </summary>
	protected override void OnLoad(EventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.OnLoad", false);
		base.OnLoad(e);

		//
		// Changing the default system font does not affect this app because
		// it uses the "Segoe UI" font for most controls by default. This causes
		// many controls to be too tall because they are sized for "Segoe UI".
		// Therefore, we must manually change the font on the controls to force
		// them to use "Tahoma", which is the default font on Windows XP.
		//
		foreach (Control ctrl in this.Controls)
		{
			ctrl.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		}

		AppSettings.DebugDialogOnException();
	}

	/// <summary>
	/// During a scan this only raises the static SkipSubfolders flag; ProcessDirectory's finally
	/// block clears it again.
	/// </summary>
	void cmdScan_Click(object sender, EventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.cmdScan_Click", false);

		if (this.scanning == true)
		{
			FileSystemItem.SkipSubfolders = true;
		}
		else
		{
			this.ProcessDirectory();
		}

		AppSettings.DebugDialogOnException();
	}

	/// <summary>
	/// Runs a whole scan within one call. The outer finally restores the cursor, timer, button text
	/// and enabled controls even when the path is invalid or an exception escapes. In that case it
	/// also rewrites the count label with the previous FileCount.
	/// </summary>
	void ProcessDirectory()
	{
		AppSettings.WriteDebugLine("MainForm.ProcessDirectory", false);
		try
		{
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

			// Set when the folder does not exist. Its message box is shown after the inner try,
			// but still before the finally block.
			bool noResults = false;
			try
			{
				// An empty or malformed path makes this constructor throw ArgumentException, and
				// an overly long path throws PathTooLongException; both are caught below.
				DirectoryInfo dirInfo = new DirectoryInfo(this.txtPath.Text);

				if (dirInfo.Exists == false)
				{
					noResults = true;
				}
				else
				{
					// Resets the shared static counter so the timer's readout for this scan starts
					// at zero.
					FileSystemItem.FileCount = 0;
					this.lblTopLevelCount.Text = String.Empty;
					this.lblTopLevelCount.Visible = true;
					this.cmdScan.Text = "Cancel Scan";

					#region Disable controls that should not be accessed during scan time
					// cmdScan is not among the controls disabled here, so it stays clickable as
					// "Cancel Scan".
					SetEnabledStateOfFormControls(false);
					
					this.scanning = true;

					this.tvFolders.Nodes.Clear();
					// Every 250 ms timer_Tick refreshes the count label while the scan runs.
					this.timer.Enabled = true;
					#endregion
					
					#region Study volume information
					try
					{
						// If drive has known disk geometry parameters (some network drives do not), show that information
						DriveInfo driveInfo = new DriveInfo(dirInfo.Root.Name);
						// The "P" format shows the free-to-total ratio as a percentage; for
						// example, 125,000,000,000 free of 500,000,000,000 gives 0.25, which
						// prints as 25.00 % (the exact spacing depends on the culture).
						this.lblVolumeInfo.Text = "Drive "
							+ driveInfo.Name +
							" | Total Capacity: " +
							driveInfo.TotalSize.ToString("N0") + " " + AppSettings.GetBytesString() + Environment.NewLine +
							"Free: " +
							driveInfo.TotalFreeSpace.ToString("N0") + " " + AppSettings.GetBytesString() +
							" (" + (driveInfo.TotalFreeSpace / (double)driveInfo.TotalSize).ToString("P") + ")";
					}
					catch
					{
						this.lblVolumeInfo.Text = "Note: Volume information not available with the drive specified.";
					}
					
					this.lblVolumeInfo.Visible = true;
					#endregion
					
					// Showtime!
					this.root = new FolderItem(this.txtPath.Text, 0, false, null);
					// Applies the selected unit to the new root and shows only its node; deeper
					// levels are added on expansion.
					RebuildTree();
				}
			}
			catch (System.ArgumentException)
			{
				// Raised for an empty or otherwise invalid path string.
				MessageBox.Show("Please enter a non-empty directory name for the folder to scan.");
			}
			catch (PathTooLongException)
			{
				MessageBox.Show("The directory location specified is too long.");
			}

			if (noResults == true)
			{
				MessageBox.Show("Please enter an valid & existing folder to scan.");
			}
		}
		finally
		{
			this.timer.Enabled = false;
			this.scanning = false;

			// This runs before SkipSubfolders is reset, so a cancelled scan reads "N files
			// processed." and a completed one reads "N total files processed.".
			ShowCountOfFilesProcessed();

			// Cleared so that the next scan is not cut short by a leftover cancel.
			FileSystemItem.SkipSubfolders = false;

			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdScan.Text = "Scan";
			
			// Re-enable all controls that were disabled before scanning
			this.SetEnabledStateOfFormControls(true);
		}

		AppSettings.DebugDialogOnException();
	}

	void SetEnabledStateOfFormControls(bool enabled)
	{
		AppSettings.WriteDebugLine("MainForm.SetEnabledStateOfFormControls", false);
		this.txtPath.Enabled = enabled;
		this.cmdBrowse.Enabled = enabled;
		this.menuStrip.Enabled = enabled;
		this.cboUnit.Enabled = enabled;
		this.chkBytesCutoff.Enabled = enabled;
		this.numBytesCutoff.Enabled = enabled;
		AppSettings.DebugDialogOnException();
	}

	/// <summary>
	/// The "total" wording appears only when the scan is neither cancelled nor running.
	/// </summary>
	void ShowCountOfFilesProcessed()
	{
		AppSettings.WriteDebugLine("MainForm.ShowCountOfFilesProcessed", false);
		if (FileSystemItem.SkipSubfolders)
		{
			this.lblTopLevelCount.Text = FileSystemItem.FileCount.ToString("N0") + " files processed.";
		}
		else if (scanning)
		{
			this.lblTopLevelCount.Text = FileSystemItem.FileCount.ToString("N0") + " files processed.";
		}
		else
		{
			this.lblTopLevelCount.Text = FileSystemItem.FileCount.ToString("N0") + " total files processed.";
		}
		AppSettings.DebugDialogOnException();
	}

	/// <summary>
	/// Always reports KB, whatever the selected unit, and integer division truncates: 1,536 bytes
	/// gives " (1 KB)" and 1,023 gives " (0 KB)".
	/// </summary>
	string GetSizeText(long sizeInBytes)
	{
		long sizeInKB = sizeInBytes / 1024;
		return " (" + sizeInKB.ToString("N0") + " KB)";
	}

	void cmdBrowse_Click(object sender, System.EventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.cmdBrowse_Click", false);

		// The dialog is pre-positioned only on an existing folder; cancelling the dialog leaves
		// the text unchanged.
		if (Directory.Exists(txtPath.Text))
		{
			folderDialog.SelectedPath = txtPath.Text;
		}

		if (folderDialog.ShowDialog() == DialogResult.OK)
		{
			txtPath.Text = folderDialog.SelectedPath;
		}

		AppSettings.DebugDialogOnException();
	}

	void txtPath_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Return)
		{
			ProcessDirectory();
			e.Handled = true;
		}
	}

	/// <summary>
	/// Cancels the menu when the right-click hit no node or the node carries no FileSystemItem.
	/// Copy Hash is enabled only when the path is an existing file, so it is disabled for folders.
	/// </summary>
	void mnuContext_Opening(object sender, System.ComponentModel.CancelEventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.mnuContext_Opening", false);

		if (clickedNode == null || !(clickedNode.Tag is FileSystemItem))
		{
			e.Cancel = true;
		}
		else
		{
			FileSystemItem tag = clickedNode.Tag as FileSystemItem;
			mnuContextCopyHash.Enabled = File.Exists(tag.GetPath());
		}

		AppSettings.DebugDialogOnException();
	}

	// Right-click: Select node before popping up shortcut menu so that actions can be taken on that node
	void tvFolders_MouseDown(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Right)
		{
			// GetNodeAt returns null over empty space, which makes mnuContext_Opening cancel the
			// menu.
			this.clickedNode = this.tvFolders.GetNodeAt(e.X, e.Y);
			if (this.clickedNode != null)
			{
				this.tvFolders.SelectedNode = this.clickedNode;
			}
		}
	}

	void mnuContextOpenExplorer_Click(object sender, EventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.mnuContextOpenExplorer_Click", false);

		if (this.clickedNode != null && this.clickedNode.Tag != null)
		{
			FileSystemItem node = this.clickedNode.Tag as FileSystemItem;
			// Path.GetDirectoryName returns null for a drive root such as "C:\", so roots are
			// skipped. Explorer's /select switch opens the parent folder with the item
			// highlighted.
			if (String.IsNullOrEmpty(Path.GetDirectoryName(node.GetPath())) == false)
			{
				System.Diagnostics.Process.Start("Explorer", String.Format(@"/select,""{0}""", node.GetPath()));
			}
		}

		AppSettings.DebugDialogOnException();
	}

	void mnuContextOpenFile_Click(object sender, EventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.mnuContextOpenFile_Click", false);

		if (this.clickedNode != null && this.clickedNode.Tag != null)
		{
			FileSystemItem node = this.clickedNode.Tag as FileSystemItem;
			if (String.IsNullOrEmpty(node.GetPath()) == false)
			{
				// Process.Start with a bare path lets the shell open it with its associated
				// program.
				System.Diagnostics.Process.Start(node.GetPath());
			}
		}

		AppSettings.DebugDialogOnException();
	}

	void menuFileExit_Click(object sender, EventArgs e)
	{
		Application.Exit();
	}

	void menuHelpAbout_Click(object sender, EventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.menuHelpAbout_Click", false);

		using (AboutForm form = new AboutForm(false, userSettings, true))
		{
			form.ShowDialog();
		}

		AppSettings.DebugDialogOnException();
	}

	void timer_Tick(object sender, EventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.timer_Tick", false);
		ShowCountOfFilesProcessed();
		AppSettings.DebugDialogOnException();
	}

	void cboUnit_SelectedIndexChanged(object sender, EventArgs e)
	{
		RebuildTree();
	}

	/// <summary>
	/// Maps the combo index to a SizeUnit in item order (Bytes, KB, MB, GB); any other index leaves
	/// the sort mode as it is. It is only reached through RebuildTree, after root is known to be
	/// non-null.
	/// </summary>
	void ProcessNewUnits()
	{
		AppSettings.WriteDebugLine("MainForm.ProcessNewUnits", false);
		Cursor oldCursor = this.Cursor;
		try
		{
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			switch (this.cboUnit.SelectedIndex)
			{
				case 0:
					this.root.SetSortMode(SizeUnit.Bytes);
					break;
				case 1:
					this.root.SetSortMode(SizeUnit.Kilobytes);
					break;
				case 2:
					this.root.SetSortMode(SizeUnit.Megabytes);
					break;
				case 3:
					this.root.SetSortMode(SizeUnit.Gigabytes);
					break;
			}
		}
		finally
		{
			this.Cursor = oldCursor;
		}
		AppSettings.DebugDialogOnException();
	}

	void menuHelpWebsite_Click(object sender, EventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.menuHelpWebsite_Click", false);
		AppSettings.OpenWebPage(AppSettings.GetWebsiteAddress(), this);
		AppSettings.DebugDialogOnException();
	}

	/// <summary>
	/// Size is stored only in the Normal state, so maximized or minimized bounds never overwrite
	/// the restored size.
	/// </summary>
	void MainForm_Resize(object sender, EventArgs e)
	{
		if (this.userSettings != null && this.WindowState == FormWindowState.Normal)
		{
			this.userSettings.SetSize(this.Size);
		}
		SaveWindowState();
	}

	void MainForm_Move(object sender, EventArgs e)
	{
		// For the same reason, location is recorded only while the window is in the Normal state.
		if (this.userSettings != null && this.WindowState == FormWindowState.Normal)
		{
			this.userSettings.SetLocation(this.Location);
		}
		SaveWindowState();
	}

	/// <summary>
	/// A Minimized state is never stored, so only Normal or Maximized can be restored.
	/// </summary>
	void SaveWindowState()
	{
		if (this.userSettings != null)
		{
			if (this.WindowState == FormWindowState.Maximized || this.WindowState == FormWindowState.Normal)
			{
				this.userSettings.SetWindowState(this.WindowState);
			}
		}
	}

	/// <summary>
	/// Raises the same static flag as Cancel Scan, stops the count timer, then saves settings to
	/// the data folder chosen by debug mode.
	/// </summary>
	void MainForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.MainForm_FormClosing", false);

		// Stop any running threads
		FileSystemItem.SkipSubfolders = true;
		this.timer.Enabled = false;

		if (this.userSettings != null)
		{
			// Save user settings after updating for this session
			this.userSettings.SaveSettings(Path.Combine(AppSettings.GetDataFolderPath(AppSettings.IsDebugMode()), "Settings.xml"), false);
		}

		// Free up memory
		this.tvFolders.BeginUpdate();
		this.tvFolders.Nodes.Clear();
		this.tvFolders.EndUpdate();

		AppSettings.DebugDialogOnException();
	}

	/// <summary>
	/// Re-sorts root for the chosen unit and replaces the whole tree with a single collapsed root
	/// node, so any expanded branches are lost when the unit changes.
	/// </summary>
	void RebuildTree()
	{
		AppSettings.WriteDebugLine("MainForm.RebuildTree", false);
		if (this.root != null)
		{
			Cursor oldCursor = this.Cursor;
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				// Swap the current unit for the user-selected unit
				this.ProcessNewUnits();

				this.AddAbstractNode(this.root, null, this.GetSizeCutoffInBytes());
			}
			finally
			{
				this.Cursor = oldCursor;
			}
		}
		AppSettings.DebugDialogOnException();
	}

	/// <summary>
	/// Adds exactly one node and does not recurse. A folder receives a "*" placeholder child if at
	/// least one child meets sizeCutoff; the placeholder provides the expand glyph and is replaced
	/// in tvFolders_BeforeExpand.
	/// </summary>
	void AddAbstractNode(FileSystemItem node, TreeNode parent, long sizeCutoff)
	{
		TreeNode newNode;

		// Only the root call clears the tree and brackets its work in BeginUpdate/EndUpdate; child
		// calls rely on their caller.
		if (parent == null)
		{
			// Populate the root node on the tree with the directory name
			this.tvFolders.Nodes.Clear();
			this.tvFolders.BeginUpdate();
			newNode = new TreeNode(node.GetPath() + this.GetSizeText(node.GetSize()));
		}
		else
		{
			// Populate sub-nodes on the tree, using NameOnly to eliminate redundant data
			newNode = new TreeNode(node.GetName() + this.GetSizeText(node.GetSize()));
		}

		newNode.Tag = node;

		// Style folders in various tree colors
		FolderItem dir = node as FolderItem;
		// Error styling takes priority over hidden or selected styling, and the error text follows
		// a blank line in the tooltip.
		if (!String.IsNullOrEmpty(node.GetError()))
		{
			// For nodes with access denied at the volume root
			newNode.ForeColor = this.userSettings.GetAlertColor();
			newNode.ToolTipText = node.GetPath() + System.Environment.NewLine + System.Environment.NewLine + node.GetError();
		}
		else
		{
			newNode.ToolTipText = node.GetPath();
			if (node.IsHidden())
			{
				// For hidden folders
				newNode.ForeColor = this.userSettings.GetErrorColor();
			}
			else if (dir == null)
			{
				// Files are coloured only when GetSelected is true; other files keep the default
				// colour.
				FileItem file = node as FileItem;
				if (file != null && file.GetSelected())
				{
					newNode.ForeColor = this.userSettings.GetPrimaryColor();
				}
			}
		}

		// Style folders and files with icons
		if (dir != null)
		{
			newNode.ImageIndex = 0; // Folder with plus icon
		}
		else
		{
			newNode.ImageIndex = 1; // Empty file/folder icon
		}
		// Kept equal to ImageIndex so the icon does not change when the node is selected.
		newNode.SelectedImageIndex = newNode.ImageIndex;

		if (parent == null)
		{
			// Add the new node to the tree
			this.tvFolders.Nodes.Add(newNode);
		}
		else
		{
			parent.Nodes.Add(newNode);
		}

		// Handle subfolders and subfiles, if present
		if (dir != null && dir.GetChildren() != null)
		{
			foreach (FileSystemItem file in dir.GetChildren())
			{
				// With the cutoff off (0), any child with a non-negative size qualifies. The loop
				// stops at the first match, since one placeholder is enough.
				if (file.GetSize() >= sizeCutoff)
				{
					TreeNode expandingNode = new TreeNode("*");
					newNode.Nodes.Add(expandingNode);
					break;
				}
			}
		}

		if (parent == null)
		{
			this.tvFolders.EndUpdate();
		}
	}

	void tvFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.tvFolders_BeforeExpand", false);
		// A node that has already been expanded no longer holds the lone "*" child, so later
		// expansions skip rebuilding it.
		if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Text == "*")
		{
			//Expand the node
			Cursor oldCursor = this.Cursor;
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				e.Node.Nodes.Clear();
				FolderItem node = e.Node.Tag as FolderItem;
				if (node != null)
				{
					// Every child is added here whatever its size; the cutoff only decides which
					// of them get their own placeholder. GetChildren is non-null here, because
					// placeholders are only added when it is.
					foreach (FileSystemItem file in node.GetChildren())
					{
						this.AddAbstractNode(file, e.Node, this.GetSizeCutoffInBytes());
					}
				}
			}
			finally
			{
				this.Cursor = oldCursor;
			}
		}
		AppSettings.DebugDialogOnException();
	}

	/// <summary>
	/// Treats the number as KB whatever the unit combo shows: for example, the default 524,288
	/// gives 536,870,912 bytes.
	/// </summary>
	long GetSizeCutoffInBytes()
	{
		// For the root node, return the user sizeCutoff in bytes (defaults to 0)
		if (chkBytesCutoff.Checked == true)
		{
			return Convert.ToInt64(this.numBytesCutoff.Value) * 1024;
		}

		return 0;
	}

	void MainForm_Load(object sender, EventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.MainForm_Load", false);

		if (debugArgument == false)
		{
			this.userSettings.LoadSettings(Path.Combine(AppSettings.GetDataFolderPath(AppSettings.IsDebugMode()), "Settings.xml"));
		}

		// Setting Location and Size raises Move and Resize, which write the same values back into
		// userSettings.
		this.Location = userSettings.GetLocation();
		this.Size = userSettings.GetSize();

		// Fit on screen
		Rectangle screenBounds = Screen.FromControl(this).Bounds;
		// Clamps the window onto the screen that holds it: with a screen spanning 0 to 1080 pixels
		// in height, a window with Top 900 and Height 400 ends at Top 680.
		if (this.Top < screenBounds.Top)
		{
			this.Top = screenBounds.Top;
		}
		if (this.Top + this.Height > screenBounds.Top + screenBounds.Height)
		{
			this.Top = screenBounds.Top + screenBounds.Height - this.Height;
		}
		if (this.Left < screenBounds.Left)
		{
			this.Left = screenBounds.Left;
		}
		if (this.Left > screenBounds.Left + screenBounds.Width - this.Width)
		{
			this.Left = screenBounds.Left + screenBounds.Width - this.Width;
		}

		// The update check runs on its own thread, so loading the form does not wait for it.
		UpdateChecker checker = new UpdateChecker(userSettings.GetCheckForUpdates());
		Thread checkThread = new Thread(new ThreadStart(checker.CheckForUpdates));
		checkThread.Start();

		AppSettings.DebugDialogOnException();
	}

	void mnuContextCopyPath_Click(object sender, EventArgs e)
	{
		AppSettings.WriteDebugLine("MainForm.mnuContextCopyPath_Click", false);

		if (this.clickedNode != null && this.clickedNode.Tag != null)
		{
			FileSystemItem node = this.clickedNode.Tag as FileSystemItem;
			// Like Open in Explorer, this ignores drive roots, whose directory name is null.
			if (String.IsNullOrEmpty(Path.GetDirectoryName(node.GetPath())) == false)
			{
				Clipboard.SetText(node.GetPath());
			}
		}

		AppSettings.DebugDialogOnException();
	}

	/// <summary>
	/// Opens a modal PromptDialog with the node's path and the chosen algorithm; drive roots are
	/// excluded by the GetDirectoryName check.
	/// </summary>
	void CopyHashFromContextMenu(HashAlgorithm algo)
	{
		AppSettings.WriteDebugLine("MainForm.CopyHashFromContextMenu", false);
		if ((this.clickedNode != null) && (this.clickedNode.Tag != null))
		{
			FileSystemItem node = this.clickedNode.Tag as FileSystemItem;
			if (String.IsNullOrEmpty(Path.GetDirectoryName(node.GetPath())) == false)
			{
				using (PromptDialog form = new PromptDialog(node.GetPath(), algo))
				{
					form.ShowDialog();
				}
			}
		}
		AppSettings.DebugDialogOnException();
	}

	/// <summary>
	/// Each of the five hash menu handlers differs only in the algorithm it passes on.
	/// </summary>
	void mnuContextMD5_Click(object sender, EventArgs e)
	{
		CopyHashFromContextMenu(HashAlgorithm.MD5);
	}

	void mnuContextSHA1_Click(object sender, EventArgs e)
	{
		CopyHashFromContextMenu(HashAlgorithm.SHA1);
	}

	void mnuContextSHA256_Click(object sender, EventArgs e)
	{
		CopyHashFromContextMenu(HashAlgorithm.SHA256);
	}

	void mnuContextSHA384_Click(object sender, EventArgs e)
	{
		CopyHashFromContextMenu(HashAlgorithm.SHA384);
	}

	void mnuContextSHA512_Click(object sender, EventArgs e)
	{
		CopyHashFromContextMenu(HashAlgorithm.SHA512);
	}
}
