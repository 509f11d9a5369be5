/*
 * Asks the Windows shell to open a path with the open verb, so the shell chooses the program
 * associated with it. The result is true when the shell reports success.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

internal static class ShellExecution
{
    [DllImport("shell32.dll", EntryPoint = "ShellExecuteEx", CharSet = CharSet.Auto)]
    static extern bool ShellExecuteEx(ref ShellExecuteInfo lpExecInfo);

    /// <summary>
    /// Sequential layout sends fields in declaration order, so their order and widths must match
    /// the native structure the shell reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct ShellExecuteInfo
    {
        public int StructSize;
        public uint Mask;
        public IntPtr WindowHandle;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string Verb;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string File;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string Parameters;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string Directory;

        public int ShowCommand;

        public IntPtr InstanceHandle;
        public IntPtr IdList;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string ClassName;

        public IntPtr ClassKey;
        public uint HotKey;
        public IntPtr IconHandle;
        public IntPtr ProcessHandle;
    }

    public static bool OpenPath(string path)
    {
        ShellExecuteInfo info = new ShellExecuteInfo();
        // The shell checks this size field, so it is filled with the marshaled size of the struct
        // before the call.
        info.StructSize = Marshal.SizeOf(info);
        info.Verb = "open";
        info.File = path;
        info.ShowCommand = 5;
        info.Mask = 0x0000000C;
        return ShellExecuteEx(ref info);
    }
}
