/*
 * Drives the program end to end: each test builds throwaway folders with Driver, creates a real
 * MainForm, calls its private handlers by reflection and asserts on controls, fields, clipboard,
 * files or dialogs. Modal dialogs are answered through Driver.WhileModal, and launched processes
 * prove they ran by writing a mark file. Several tests touch process-wide state (static
 * FileSystemItem flags, PATH, the clipboard, the settings file), so Driver turns off parallel runs
 * and some tests restore what they change.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// One test a job, each driven through the program's own handlers.
/// </summary>
public class JobTests
{
    [Fact]
    public void EnterInTheFolderBoxScansTheFolder()
    {
        // Sizes are 3000 at the top, 5000 in sub and 2300 in sub/deeper: three files, 10300 bytes.
        string folder = Driver.NewFolder();
        Driver.WriteFile(folder, "top.bin", 3000);
        Driver.WriteFile(Path.Combine(folder, "sub"), "a.bin", 5000);
        Driver.WriteFile(Path.Combine(folder, "sub", "deeper"), "b.bin", 2300);
        using (MainForm form = new MainForm())
        {
            Driver.Get<TextBox>(form, "txtPath").Text = folder;
            Driver.Call(form, "txtPath_KeyDown", null, new KeyEventArgs(Keys.Return));

            TreeView tree = Driver.Get<FolderTreeView>(form, "tvFolders");
            // 10300 / 1024 is about 10.06, shown as 10 KB; sub below counts its nested folder too,
            // 5000 + 2300 = 7300.
            Assert.Equal(folder + " (10 KB)", tree.Nodes[0].Text);
            Assert.Equal("3 total files processed.", Driver.Get<Label>(form, "lblTopLevelCount").Text);
            Assert.Matches(@"Capacity: [\d,]+ bytes\s+Free: [\d,]+ bytes \(", Driver.Get<Label>(form, "lblVolumeInfo").Text);
            FolderItem root = Driver.Get<FolderItem>(form, "root");
            Assert.Equal(7300, root.GetChildren().Single(item => item.GetName() == "sub").GetSize());
        }
    }

    [Fact]
    public void ExpandingANodeLoadsItsChildrenAndTheCutoffHidesSmallFolders()
    {
        string folder = Driver.NewFolder();
        Driver.WriteFile(Path.Combine(folder, "big"), "a.bin", 5000);
        Driver.WriteFile(Path.Combine(folder, "small"), "b.bin", 100);
        using (MainForm form = new MainForm())
        {
            Driver.Scan(form, folder);
            TreeNode root = Driver.Get<FolderTreeView>(form, "tvFolders").Nodes[0];
            // Before expansion the root holds just one placeholder node, "*", which expanding
            // replaces with real children.
            Assert.Equal("*", root.Nodes.Cast<TreeNode>().Single().Text);
            Driver.Expand(form, root);
            // The first scan keeps the folder's own listing order, so the nodes are found by name.
            TreeNode[] children = root.Nodes.Cast<TreeNode>().OrderBy(node => node.Text).ToArray();
            // Sizes are cut down, not rounded: 5000 / 1024 ≈ 4.88 shows as 4 KB and 100 bytes as 0
            // KB; each folder still gets its own placeholder.
            Assert.Equal(new[] { "big (4 KB)", "small (0 KB)" }, children.Select(node => node.Text));
            Assert.Single(children[1].Nodes);

            Driver.Get<CheckBox>(form, "chkBytesCutoff").Checked = true;
            Driver.Get<NumericUpDown>(form, "numBytesCutoff").Value = 1;
            // The folder is scanned again after the cutoff is set, and the new root node is
            // fetched and expanded.
            Driver.Scan(form, folder);
            root = Driver.Expand(form, Driver.Get<FolderTreeView>(form, "tvFolders").Nodes[0]);
            children = root.Nodes.Cast<TreeNode>().OrderBy(node => node.Text).ToArray();
            Assert.Equal("*", children[0].Nodes.Cast<TreeNode>().Single().Text);
            // With the cutoff on, big (5000 bytes) keeps its placeholder while small (100 bytes)
            // gets none, so it can no longer be expanded.
            Assert.Empty(children[1].Nodes);
        }
    }

    [Fact]
    public void EachDisplayEntryRebuildsTheTreeInItsOrder()
    {
        string folder = Driver.NewFolder();
        Driver.WriteFile(folder, "a", 3000);
        Driver.WriteFile(folder, "b", 1000);
        Driver.WriteFile(folder, "c", 2000);
        using (MainForm form = new MainForm())
        {
            Driver.Scan(form, folder);
            ComboBox display = Driver.Get<ComboBox>(form, "cboUnit");
            // Indexes follow SizeUnit positions: 1 sorts by size ascending (b 1000, c 2000, a 3000
            // gives bca), 2 by name reversed, 3 by size descending, 0 by name.
            foreach (Tuple<int, string> entry in new[] {
                Tuple.Create(1, "bca"), Tuple.Create(2, "cba"), Tuple.Create(3, "acb"), Tuple.Create(0, "abc") })
            {
                display.SelectedIndex = entry.Item1;
                // Nodes[0] is read afresh each round so the assertion sees the tree as rebuilt
                // after the display change.
                TreeNode root = Driver.Expand(form, Driver.Get<FolderTreeView>(form, "tvFolders").Nodes[0]);
                Assert.Equal(entry.Item2, String.Join("", root.Nodes.Cast<TreeNode>().Select(node => node.Text.Substring(0, 1))));
            }
        }
    }

    /// <summary>
    /// Each row pairs a context menu handler with the hex digest of the three ASCII bytes "abc"
    /// that the test writes to the file.
    /// </summary>
    [Theory]
    [InlineData("mnuContextMD5_Click", "900150983cd24fb0d6963f7d28e17f72")]
    [InlineData("mnuContextSHA1_Click", "a9993e364706816aba3e25717850c26c9cd0d89d")]
    [InlineData("mnuContextSHA256_Click", "ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad")]
    [InlineData("mnuContextSHA384_Click", "cb00753f45a35e8bb5a03d699ac65007272c32ab0eded1631a8b605a43ff5bed8086072ba1e7cc2358baeca134c825a7")]
    [InlineData("mnuContextSHA512_Click", "ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f")]
    public void CopyHashShowsAndCopiesTheFilesHash(string menuItem, string hash)
    {
        string folder = Driver.NewFolder();
        File.WriteAllText(Path.Combine(folder, "abc.txt"), "abc");
        Clipboard.Clear();
        using (MainForm form = new MainForm())
        {
            FolderItem root = new FolderItem(folder, 0, false, null);
            // The handlers act on clickedNode, whose Tag carries the item; abc.txt is the folder's
            // only entry, so index 0 is that file.
            Driver.Set(form, "clickedNode", new TreeNode { Tag = root.GetChildren()[0] });
            string shown = null;
            // PromptDialog runs btnCheck_Click on Load, so txt_Hash is already filled when the
            // dialog becomes visible and the answer reads it before closing with OK.
            Assert.True(Driver.WhileModal<PromptDialog>(
                () => Driver.Call(form, menuItem, null, EventArgs.Empty),
                dialog => shown = Driver.Get<TextBox>(dialog, "txt_Hash").Text, DialogResult.OK));
            Assert.Equal(hash, shown);
        }
        Assert.Equal(hash, Clipboard.GetText());
    }

    [Fact]
    public void OpenInExplorerAsksExplorerToSelectTheNodesPath()
    {
        string folder = Driver.NewFolder();
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        string asked = Path.Combine(Driver.NewFolder(), "asked.txt");
        // The handler launches a program named Explorer; this script of that name, put first on
        // PATH, echoes all its arguments into asked.
        string explorer = Driver.WriteScript(Driver.NewFolder(), "Explorer", "\"$*\"", asked);
        string path = Environment.GetEnvironmentVariable("PATH");
        // The colon separator is the Unix PATH form; the old value is put back in finally so later
        // tests see the unchanged search path.
        Environment.SetEnvironmentVariable("PATH", Path.GetDirectoryName(explorer) + ":" + path);
        try
        {
            using (MainForm form = new MainForm())
            {
                FolderItem root = new FolderItem(folder, 0, false, null);
                Driver.Set(form, "clickedNode", new TreeNode { Tag = root.GetChildren()[0] });
                Driver.Call(form, "mnuContextOpenExplorer_Click", null, EventArgs.Empty);
            }
            // The launched process runs on its own, hence the polling read; the expected argument
            // is /select, followed by the full path of sub.
            Assert.Equal("/select," + Path.Combine(folder, "sub"), Driver.ReadWhenWritten(asked));
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }

    [Fact]
    public void OpenRunsTheClickedProgram()
    {
        string folder = Driver.NewFolder();
        string mark = Path.Combine(folder, "ran.txt");
        Driver.WriteScript(folder, "program.sh", "ran", mark);
        using (MainForm form = new MainForm())
        {
            FolderItem root = new FolderItem(folder, 0, false, null);
            // program.sh is the folder's only entry and WriteScript made it executable, so opening
            // it runs the script, which writes ran to the mark.
            Driver.Set(form, "clickedNode", new TreeNode { Tag = root.GetChildren()[0] });
            Driver.Call(form, "mnuContextOpenFile_Click", null, EventArgs.Empty);
        }
        Assert.Equal("ran", Driver.ReadWhenWritten(mark));
    }

    [Fact]
    public void CopyPathCopiesTheNodesPath()
    {
        string folder = Driver.NewFolder();
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        Clipboard.Clear();
        using (MainForm form = new MainForm())
        {
            FolderItem root = new FolderItem(folder, 0, false, null);
            Driver.Set(form, "clickedNode", new TreeNode { Tag = root.GetChildren()[0] });
            Driver.Call(form, "mnuContextCopyPath_Click", null, EventArgs.Empty);
        }
        Assert.Equal(Path.Combine(folder, "sub"), Clipboard.GetText());
    }

    [Fact]
    public void ClosingTheWindowSavesSettingsThatTheNextWindowLoads()
    {
        using (MainForm first = new MainForm())
        {
            WindowSettings settings = Driver.Get<WindowSettings>(first, "userSettings");
            settings.SetLocation(new Point(10, 20));
            settings.SetSize(new Size(520, 300));
            settings.SetAlertColor(Color.FromArgb(10, 20, 30, 40));
            settings.SetPrimaryColor(Color.Green);
            settings.SetCheckForUpdates(false);
            // Every property gets a distinct value that the second window must read back after
            // FormClosing writes the settings out.
            settings.SetInitialPath(Path.GetTempPath());
            FileSystemItem.UseCompressedSize = false;
            Driver.Call(first, "MainForm_FormClosing", null, new FormClosingEventArgs(CloseReason.UserClosing, false));
        }
        // Closing also stops any scan for good; the next window in this process scans again.
        FileSystemItem.SkipSubfolders = false;
        // Set true on purpose so that the Assert.False below proves MainForm_Load restored the
        // saved false.
        FileSystemItem.UseCompressedSize = true;
        using (MainForm second = new MainForm())
        {
            Driver.Call(second, "MainForm_Load", null, EventArgs.Empty);
            WindowSettings settings = Driver.Get<WindowSettings>(second, "userSettings");
            Assert.Equal(new Point(10, 20), second.Location);
            Assert.Equal(new Size(520, 300), second.Size);
            // Compared through ToArgb, so only the four channels must survive the save and load.
            Assert.Equal(Color.FromArgb(10, 20, 30, 40).ToArgb(), settings.GetAlertColor().ToArgb());
            Assert.Equal(Color.Green, settings.GetPrimaryColor());
            Assert.False(settings.GetCheckForUpdates());
            Assert.Equal(Path.GetTempPath(), Driver.Get<string>(settings, "initialPath_"));
            Assert.False(FileSystemItem.UseCompressedSize);
        }
        FileSystemItem.UseCompressedSize = true;
    }

    [Fact]
    public void AboutsCheckBoxSetsTheOfferFlag()
    {
        using (MainForm form = new MainForm())
        {
            Assert.True(Driver.WhileModal<AboutForm>(
                () => Driver.Call(form, "menuHelpAbout_Click", null, EventArgs.Empty),
                about => Driver.Get<CheckBox>(about, "chkBoxNewCheck").Checked = false, DialogResult.OK));
            Assert.False(Driver.Get<WindowSettings>(form, "userSettings").GetCheckForUpdates());
        }
    }

    [Fact]
    public void UpdateCheckOffersOnlyANewerVersion()
    {
        Assert.True(OffersUpdate("1.0.0.1"));
        Assert.False(OffersUpdate("1.0.0.0"));
    }

    static bool OffersUpdate(string publishedVersion)
    {
        Uri url = new Uri(AppSettings.GetVersionInfoUrl());
        using (HttpListener listener = new HttpListener())
        {
            // Listening on the scheme, host and port of VersionInfoUrl lets the checker reach this
            // local server with the configured address unchanged.
            listener.Prefixes.Add(url.GetLeftPart(UriPartial.Authority) + "/");
            listener.Start();
            AsyncCallback answer = null;
            answer = result =>
            {
                // Disposing the listener completes the pending BeginGetContext, so EndGetContext
                // throws; those two exceptions are swallowed so the callback ends quietly.
                try
                {
                    HttpListenerContext context = listener.EndGetContext(result);
                    // Listening resumes before replying so a further request is served too; the
                    // version path gets publishedVersion and any other path an empty body.
                    listener.BeginGetContext(answer, null);
                    byte[] body = Encoding.ASCII.GetBytes(context.Request.Url.AbsolutePath == url.AbsolutePath ? publishedVersion : "");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (ObjectDisposedException)
                {
                }
                catch (HttpListenerException)
                {
                }
            };
            listener.BeginGetContext(answer, null);
            // Returns whether an UpdateDialog appeared; it is closed with No, the answer that
            // declines the download.
            return Driver.WhileModal<UpdateDialog>(() => new UpdateChecker(true).CheckForUpdates(), dialog => { }, DialogResult.No);
        }
    }

    [Fact]
    public void UnhandledExceptionTextIsSavedToTheDataFolder()
    {
        // The expected path assumes ApplicationData resolves to the folder Driver put in
        // XDG_CONFIG_HOME and that no debugger is attached, since GetDataFolderPath would then add
        // Debug.
        string textFile = Path.Combine(Driver.AppDataFolder, AppSettings.GetProductName(), "Exception.txt");
        Exception failure = new InvalidOperationException("failure for the test");
        System.Reflection.MethodInfo handler = typeof(Program).GetMethod("CurrentDomain_UnhandledException",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        // Invoke wraps what the handler throws in TargetInvocationException; the InnerException
        // check shows the handler rethrows the same exception after saving its text.
        Exception thrown = Assert.Throws<System.Reflection.TargetInvocationException>(
            () => handler.Invoke(null, new object[] { null, new UnhandledExceptionEventArgs(failure, true) }));
        Assert.Same(failure, thrown.InnerException);
        Assert.Contains("failure for the test", File.ReadAllText(textFile));
    }
}
