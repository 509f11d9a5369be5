/*
 * Starts the Windows Forms application with exception handlers attached and runs the main form
 * until it closes. Both handlers rethrow what they receive, and the domain-level one first passes
 * the exception to AppSettings.SaveExceptionText.
 */
using System;
using System.Threading;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        // The exception mode has to be set before any window exists, which is why it comes before
        // the main form is constructed.
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
        Application.ThreadException += Application_ThreadException;
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        Application.Run(new MainForm());

        Application.ThreadException -= Application_ThreadException;
    }

    static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
        Exception ex = e.Exception;
        if (ex != null)
        {
            throw ex;
        }
    }

    static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        Exception ex = (e.ExceptionObject as Exception);
        if (ex != null)
        {
            AppSettings.SaveExceptionText(ex);
            throw ex;
        }
    }
}
