/*
 * Gathers process-wide helpers: product facts from assembly attributes, web addresses from the
 * program's config file, web requests and shell launching, colour text conversion, data-folder
 * paths and debug tracing. Tracing links three members: BeginOperation writes a name and pushes it
 * onto pendingOperations, EndOperation pops the latest, and DebugDialogOnException reports a name
 * left behind when an exception cut a sequence short. Attribute and config lookups are redone on
 * every call, not cached.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

    internal static partial class AppSettings
    {
        private static bool firstRun;

        /// <summary>
        /// Returns null when the assembly lacks the attribute, so callers such as GetProductName
        /// would then throw NullReferenceException on the property read.
        /// </summary>
        private static T GetAttribute<T>() where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(T));
        }

        public static string GetProductName()
        {
            return GetAttribute<AssemblyProductAttribute>().Product;
        }

        public static string AboutLabelName()
        {
            return GetProductName();
        }

        public static string AboutVersion()
        {
            return GetProductName() + " " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        public static string AboutLinkName()
        {
            return GetAttribute<AssemblyCompanyAttribute>().Company;
        }

        public static string GetVersionAndBitness()
        {
            return Assembly.GetExecutingAssembly().GetName().Version + (Environment.Is64BitProcess ? " (64-bit)" : " (32-bit)");
        }

        /// <summary>
        /// The web addresses come from the appSettings of the program's own config file
        /// (FolderSizeViewer.exe.config), whichever process has loaded the program.
        /// </summary>
        private static string GetConfigValue(string key)
        {
            // OpenExeConfiguration appends .config to the assembly path and reopens the file on
            // every call; a key missing from appSettings makes the indexer return null, so .Value
            // throws.
            Configuration config = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
            return config.AppSettings.Settings[key].Value;
        }

        public static string GetWebsiteAddress()
        {
            return GetConfigValue("WebsiteAddress");
        }

        public static string AboutLinkUrl()
        {
            return GetConfigValue("AboutLinkUrl");
        }

        public static string GetVersionInfoUrl()
        {
            return GetConfigValue("VersionInfoUrl");
        }

        public static string GetDownloadUrl()
        {
            return GetConfigValue("DownloadUrl");
        }

        public static WebRequest CreateWebRequest(string url, bool keepAlive)
        {
            WebRequest request = WebRequest.Create(url);
            // Timeout bounds getting the response; ReadWriteTimeout, set only for HTTP, bounds
            // later stream reads and writes, so other schemes get only the first limit.
            request.Timeout = requestTimeout;
            HttpWebRequest httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                httpRequest.ReadWriteTimeout = readWriteTimeout;
                httpRequest.KeepAlive = keepAlive;
            }
            return request;
        }

        /// <summary>
        /// Hands the address to the shell; a failure is shown to the user over owner.
        /// </summary>
        public static void OpenWebPage(string url, IWin32Window owner)
        {
            try
            {
                Process.Start(url);
            }
            catch (Exception exception)
            {
                MessageBox.Show(owner, exception.Message, GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static string GetBytesString()
        {
            return "bytes";
        }

        /// <summary>
        /// Reads a colour name or ARGB text as written by GetColorStr; other text throws.
        /// </summary>
        public static Color GetColor(string text)
        {
            // Round trip: Color.Green becomes "Green" and back, while ARGB 10, 20, 30, 40 becomes
            // the text "10, 20, 30, 40" and parses back to the same four channels.
            return (Color)new ColorConverter().ConvertFromInvariantString(text);
        }

        public static string GetColorStr(Color color)
        {
            return new ColorConverter().ConvertToInvariantString(color);
        }

        public static string GetDataFolderPath(bool debug)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), GetProductName());
            // With debug true, a Debug folder is added under the product-named folder inside
            // ApplicationData.
            return debug ? Path.Combine(folder, "Debug") : folder;
        }

        public static string GetLegacyConfigFileName()
        {
            return "FolderSizeViewer.config";
        }

        public static void SetFirstRun(bool value)
        {
            firstRun = value;
        }

        /// <summary>
        /// The root of the drive holding the user's profile.
        /// </summary>
        public static string GetInitialPath()
        {
            return Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
        }

        public static bool IsDebugMode()
        {
            return Debugger.IsAttached;
        }

        public static void WriteDebugLine(string text, bool always)
        {
            if (always || IsDebugMode())
            {
                Trace.WriteLine(text);
            }
        }

        public static void BeginOperation(string name, bool always)
        {
            WriteDebugLine(name, always);
            // Names nest as a stack: EndOperation removes the most recent one whatever its name,
            // and does nothing when the stack is empty.
            pendingOperations.Push(name);
        }

        public static void EndOperation()
        {
            if (pendingOperations.Count > 0)
            {
                pendingOperations.Pop();
            }
        }

        /// <summary>
        /// An operation that was begun and never ended failed on its way; the user is told which.
        /// </summary>
        public static void DebugDialogOnException()
        {
            // Only the innermost unfinished name is reported and removed; outer ones stay, and
            // nothing is shown while isEnabled is false.
            if (isEnabled && pendingOperations.Count > 0)
            {
                string name = pendingOperations.Pop();
                MessageBox.Show("The operation \"" + name + "\" did not complete.", GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public static void CompleteInitialization()
        {
            WriteDebugLine("Initialization complete", false);
        }

        public static void SaveExceptionText(Exception exception)
        {
            // Under a debugger the file goes into the Debug subfolder; the folder is created first
            // because WriteAllText does not create folders, and each call overwrites the last
            // Exception.txt.
            string folder = GetDataFolderPath(IsDebugMode());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Exception.txt"), exception.ToString());
        }
    }
