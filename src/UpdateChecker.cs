/*
 * Compares the running assembly's version with a version string fetched from the AppSettings
 * version-info URL. When the remote version is newer and showing is enabled, it asks through
 * UpdateDialog whether to open the download page. Any failure, whether in the request, the parsing
 * or the dialog, is swallowed by the outer catch.
 */
using System;
using System.Reflection;
using System.Net;
using System.IO;

internal sealed class UpdateChecker
{
    bool show_;
    public UpdateChecker(bool show)
    {
        show_ = show;
    }
    public void CheckForUpdates()
    {
        try
        {
            System.Threading.Thread.Sleep(1000);
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;

            Version newVer;

            WebRequest request = AppSettings.CreateWebRequest(AppSettings.GetVersionInfoUrl(), false);

            using (WebResponse response = request.GetResponse())
            {
                using (Stream stream = response.GetResponseStream())
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        // Trim strips surrounding whitespace, which the Version parser would
                        // reject. Missing parts compare as lower, so a remote "1.3" is not newer
                        // than a local 1.3.0.0.
                        newVer = new Version(sr.ReadToEnd().Trim());
                    }
                }
            }


            if (newVer > ver && show_)
            {
                UpdateDialog form = new UpdateDialog();
                try
                {
                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.Yes)
                    {
                        AppSettings.OpenWebPage(AppSettings.GetDownloadUrl(), null);
                    }
                }
                finally
                {
                    form.Dispose();
                }
            }
        }
        catch
        { }
    }
}
