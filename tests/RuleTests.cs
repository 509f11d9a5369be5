/*
 * xUnit tests that build small folder trees in fresh folders and drive MainForm, WindowSettings,
 * AppSettings and PromptDialog through Driver, which calls private handlers by name and reads or
 * sets private fields. The scan tests queue work with BeginInvoke so that it runs while a scan is
 * pumping messages. The static flags FileSystemItem.SkipSubfolders and
 * FileSystemItem.UseCompressedSize, and the clipboard, are shared state these tests check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void ScanMarksHiddenItemsAndFoldersWhoseListingFails()
    {
        string folder = Driver.NewFolder();
        Driver.WriteFile(folder, ".hidden", 10);
        string victim = Path.Combine(folder, "mid", "victim");
        Directory.CreateDirectory(Path.Combine(victim, "inner"));
        using (MainForm form = new MainForm())
        {
            // The folder vanishes while the scan pumps messages after reading "inner", so the
            // listing of "victim"'s files fails.
            IntPtr handle = form.Handle;
            // The handle is forced into being just above because BeginInvoke needs one, and the
            // queued delete runs only once Driver.Scan pumps messages, not before the scan starts.
            form.BeginInvoke((MethodInvoker)delegate { Directory.Delete(victim, true); });
            Driver.Scan(form, folder);

            FolderItem root = Driver.Get<FolderItem>(form, "root");
            FolderItem mid = (FolderItem)root.GetChildren().Single(item => item.GetName() == "mid");
            FileSystemItem failed = mid.GetChildren().Single();
            // The error text sits only on the failed child, while mid and root both report IsError
            // and root's own GetError stays null, so IsError covers a subtree but GetError is the
            // item's own message.
            Assert.False(String.IsNullOrEmpty(failed.GetError()));
            Assert.True(mid.IsError());
            Assert.True(root.IsError());
            Assert.Null(root.GetError());
            Assert.True(root.GetChildren().Single(item => item.GetName() == ".hidden").IsHidden());
            Assert.False(mid.IsHidden());

            WindowSettings settings = Driver.Get<WindowSettings>(form, "userSettings");
            TreeNode rootNode = Driver.Expand(form, Driver.Get<FolderTreeView>(form, "tvFolders").Nodes[0]);
            TreeNode hiddenNode = rootNode.Nodes.Cast<TreeNode>().Single(node => node.Text.StartsWith(".hidden"));
            TreeNode midNode = rootNode.Nodes.Cast<TreeNode>().Single(node => node.Text.StartsWith("mid"));
            // A hidden node is drawn in the error colour, but mid, though it holds a failure,
            // keeps a different colour; only the failed leaf gets the alert colour, and its
            // tooltip ends with the error text.
            Assert.Equal(settings.GetErrorColor(), hiddenNode.ForeColor);
            Assert.NotEqual(settings.GetErrorColor(), midNode.ForeColor);
            TreeNode failedNode = Driver.Expand(form, midNode).Nodes[0];
            Assert.Equal(settings.GetAlertColor(), failedNode.ForeColor);
            Assert.EndsWith(failed.GetError(), failedNode.ToolTipText);
        }
    }

    [Fact]
    public void CancelScanLeavesTheRemainingFoldersUnscanned()
    {
        string folder = Driver.NewFolder();
        Driver.WriteFile(Path.Combine(folder, "x"), "f.bin", 10);
        Driver.WriteFile(Path.Combine(folder, "y"), "f.bin", 10);
        using (MainForm form = new MainForm())
        {
            // Scan turns into Cancel Scan while the first folder's file is read.
            IntPtr handle = form.Handle;
            // The queued click lands while the scan is running, when the button acts as Cancel
            // Scan rather than starting a scan.
            form.BeginInvoke((MethodInvoker)delegate { Driver.Call(form, "cmdScan_Click", null, EventArgs.Empty); });
            Driver.Scan(form, folder);

            FolderItem[] folders = Driver.Get<FolderItem>(form, "root").GetChildren().Cast<FolderItem>().ToArray();
            // Of the two subfolders x and y, exactly one is left with null children and size 0,
            // which marks it as never scanned, and the other holds its scanned children.
            Assert.Single(folders, item => item.GetChildren() == null && item.GetSize() == 0);
            Assert.Single(folders, item => item.GetChildren() != null);
            Assert.Equal("1 files processed.", Driver.Get<Label>(form, "lblTopLevelCount").Text);
            // SkipSubfolders is static and shared across tests, so it must be back to false after
            // a cancel or later scans would skip folders.
            Assert.False(FileSystemItem.SkipSubfolders);
        }
    }

    [Fact]
    public void LoadSettingsKeepsCurrentValuesWhenTheFileIsMissingOrNotXml()
    {
        string folder = Driver.NewFolder();
        WindowSettings settings = new WindowSettings(new Point(1, 2), new Size(300, 400));
        // The constructor values must survive both a file that does not exist and one with
        // malformed XML, and the alert colour keeps its default of red.
        settings.LoadSettings(Path.Combine(folder, "missing.xml"));
        File.WriteAllText(Path.Combine(folder, "bad.xml"), "<SettingProperties><X>");
        settings.LoadSettings(Path.Combine(folder, "bad.xml"));
        Assert.Equal(new Point(1, 2), settings.GetLocation());
        Assert.Equal(new Size(300, 400), settings.GetSize());
        Assert.Equal(Color.Red, settings.GetAlertColor());
    }

    [Fact]
    public void LoadSettingsSkipsOnlyTheValuesThatDoNotParse()
    {
        string path = Path.Combine(Driver.NewFolder(), "Settings.xml");
        // Each value that fails to parse keeps its current value while the good values beside it
        // still apply. For example, X "abc" keeps 1 and Y gives 7, so the location is (1, 7).
        // Width "wide" keeps 300 and Height gives 9, so the size is (300, 9).
        File.WriteAllText(path, "<Setting><InitialLocation><X>abc</X><Y>7</Y></InitialLocation>" +
            "<InitialSize><Width>wide</Width><Height>9</Height></InitialSize><DirColor>no colour</DirColor>" +
            "<TopColor>Green</TopColor><ColorFlat>sometimes</ColorFlat><HideRemarks>maybe</HideRemarks></Setting>");
        WindowSettings settings = new WindowSettings(new Point(1, 2), new Size(300, 400));
        settings.LoadSettings(path);
        Assert.Equal(new Point(1, 7), settings.GetLocation());
        Assert.Equal(new Size(300, 9), settings.GetSize());
        Assert.Equal(Color.Red, settings.GetAlertColor());
        Assert.Equal(Color.Green, settings.GetPrimaryColor());
        Assert.True(settings.GetCheckForUpdates());
        // UseCompressedSize is static, so the value it is left with here is seen by every later
        // test.
        Assert.True(FileSystemItem.UseCompressedSize);
    }

    [Fact]
    public void ColourTextRoundTripsNamedAndArgbColoursAndRejectsOtherText()
    {
        // A named colour compares equal after the round trip. ARGB colours are compared through
        // ToArgb, because Color equality also looks at the name and known-colour state, not only
        // the channels.
        Assert.Equal(Color.DarkRed, AppSettings.GetColor(AppSettings.GetColorStr(Color.DarkRed)));
        Color argb = Color.FromArgb(10, 20, 30, 40);
        Assert.Equal(argb.ToArgb(), AppSettings.GetColor(AppSettings.GetColorStr(argb)).ToArgb());
        Assert.ThrowsAny<Exception>(() => AppSettings.GetColor("no colour"));
    }

    [Fact]
    public void HashOfAFileThatCannotBeReadShowsWhyAndCopiesNothing()
    {
        // The clipboard is seeded so the final assert can show the failed hash copied nothing over
        // it.
        Clipboard.SetText("before");
        // The file name points into a freshly made folder where it was never written, so reading
        // it fails.
        using (PromptDialog dialog = new PromptDialog(Path.Combine(Driver.NewFolder(), "gone.bin"), HashAlgorithm.MD5))
        {
            Driver.Call(dialog, "btnCheck_Click", null, EventArgs.Empty);
            Assert.NotEmpty(Driver.Get<TextBox>(dialog, "txt_ErrorStr").Text);
            Assert.Empty(Driver.Get<TextBox>(dialog, "txt_Hash").Text);
        }
        Assert.Equal("before", Clipboard.GetText());
    }

    [Fact]
    public void ContextMenuCancelsOnEmptySpaceAndOffersHashesOnlyForFiles()
    {
        string folder = Driver.NewFolder();
        Driver.WriteFile(folder, "file.bin", 10);
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        FolderItem root = new FolderItem(folder, 0, false, null);
        using (MainForm form = new MainForm())
        {
            // A right-click at (5, 5) hits no node in the empty tree, so opening the menu must be
            // cancelled.
            Driver.Call(form, "tvFolders_MouseDown", null, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            CancelEventArgs opening = new CancelEventArgs();
            Driver.Call(form, "mnuContext_Opening", null, opening);
            Assert.True(opening.Cancel);

            ToolStripMenuItem copyHash = Driver.Get<ToolStripMenuItem>(form, "mnuContextCopyHash");
            foreach (FileSystemItem item in root.GetChildren())
            {
                // Setting clickedNode directly, with a node tagged by each child, skips
                // hit-testing. The menu then opens for both the file and the folder, but the hash
                // item is enabled only for a FileItem.
                Driver.Set(form, "clickedNode", new TreeNode { Tag = item });
                opening = new CancelEventArgs();
                Driver.Call(form, "mnuContext_Opening", null, opening);
                Assert.False(opening.Cancel);
                Assert.Equal(item is FileItem, copyHash.Enabled);
            }
        }
    }
}
