using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Reaches the program's private members, makes test folders and answers modal dialogs.
/// </summary>
static class Driver
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

    /// <summary>
    /// The application-data folder of the tests' own, where Settings.xml and the exception text go.
    /// </summary>
    public static readonly string AppDataFolder;

    static Driver()
    {
        AppDataFolder = NewFolder();
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppDataFolder);
    }

    public static T Get<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, Any).GetValue(target);
    }

    public static void Set(object target, string name, object value)
    {
        target.GetType().GetField(name, Any).SetValue(target, value);
    }

    public static object Call(object target, string name, params object[] args)
    {
        return target.GetType().GetMethod(name, Any).Invoke(target, args);
    }

    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "fsv-" + Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static string WriteFile(string folder, string name, int size)
    {
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, name);
        File.WriteAllBytes(path, new byte[size]);
        return path;
    }

    /// <summary>
    /// Writes an executable shell script that writes text (shell words) to mark when it runs.
    /// </summary>
    public static string WriteScript(string folder, string name, string text, string mark)
    {
        string path = WriteFile(folder, name, 0);
        File.WriteAllText(path, "#!/bin/sh\necho " + text + " > '" + mark + ".part' && mv '" + mark + ".part' '" + mark + "'\n");
        System.Diagnostics.Process.Start("chmod", "+x " + path).WaitForExit();
        return path;
    }

    /// <summary>
    /// Waits up to five seconds for a script's mark and returns its text, trimmed.
    /// </summary>
    public static string ReadWhenWritten(string mark)
    {
        for (int wait = 0; wait < 50 && !File.Exists(mark); wait++)
        {
            System.Threading.Thread.Sleep(100);
        }
        return File.ReadAllText(mark).Trim();
    }

    public static void Scan(MainForm form, string folder)
    {
        Get<TextBox>(form, "txtPath").Text = folder;
        Call(form, "cmdScan_Click", null, EventArgs.Empty);
    }

    public static TreeNode Expand(MainForm form, TreeNode node)
    {
        Call(form, "tvFolders_BeforeExpand", null, new TreeViewCancelEventArgs(node, false, TreeViewAction.Expand));
        return node;
    }

    /// <summary>
    /// Runs open; when it shows a dialog of type T, calls answer with it and then closes it with
    /// result. Returns whether such a dialog was shown.
    /// </summary>
    public static bool WhileModal<T>(Action open, Action<T> answer, DialogResult result) where T : Form
    {
        bool shown = false;
        using (Timer timer = new Timer())
        {
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    T dialog = form as T;
                    if (dialog != null && dialog.Visible && !shown)
                    {
                        shown = true;
                        timer.Stop();
                        answer(dialog);
                        dialog.DialogResult = result;
                        return;
                    }
                }
            };
            timer.Start();
            open();
        }
        return shown;
    }
}
