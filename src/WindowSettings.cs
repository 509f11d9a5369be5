/*
 * Holds the main window's position, size and state, three display colors, a start path and an
 * update-check flag, and stores most of them in a small XML file. Field initializers supply the
 * defaults. LoadSettings overwrites only the values whose elements are present and readable, and
 * SaveSettings writes everything except the window state. Both wrap their work in
 * AppSettings.BeginOperation and EndOperation and swallow errors, though SaveSettings rethrows
 * when asked. The static FileSystemItem.UseCompressedSize flag goes through the same file, so
 * loading also changes state shared outside this object.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

internal sealed class WindowSettings
{
    /// <summary>
    /// Defaults to true and changes only through the setter or a HideRemarks element read by
    /// LoadSettings.
    /// </summary>
    bool checkForUpdates_ = true;
    /// <summary>
    /// Filled from AppSettings.GetInitialPath when the object is built, and replaced on load by an
    /// InitialPath element.
    /// </summary>
    string initialPath_ = AppSettings.GetInitialPath();
    Point location_;
    Size size_;
    /// <summary>
    /// SaveSettings never writes this and LoadSettings never reads it, so it lasts only as long as
    /// this object.
    /// </summary>
    FormWindowState state_;
    /// <summary>
    /// Each color starts from DefaultColors and is stored under its own element name: primary as
    /// TopColor, alert as DirColor and error as LastColor.
    /// </summary>
    Color primaryColor_ = DefaultColors.DefaultPrimary;
    Color alertColor_ = DefaultColors.DefaultAlert;
    Color errorColor_ = DefaultColors.DefaultError;

    /// <summary>
    /// The given location and size serve as fallbacks when the settings file lacks those values or
    /// holds unreadable ones.
    /// </summary>
    public WindowSettings(Point loc, Size size)
    {
        location_ = loc;
        size_ = size;
    }
    public bool GetCheckForUpdates()
    {
        return checkForUpdates_;
    }
    public void SetCheckForUpdates(bool value)
    {
        checkForUpdates_ = value;
    }
    public Point GetLocation()
    {
        return location_;
    }
    public void SetLocation(Point value)
    {
        location_ = value;
    }
    public Size GetSize()
    {
        return size_;
    }
    public void SetSize(Size value)
    {
        size_ = value;
    }
    public FormWindowState GetWindowState()
    {
        return state_;
    }
    public void SetWindowState(FormWindowState value)
    {
        state_ = value;
    }
    public Color GetPrimaryColor()
    {
        return primaryColor_;
    }
    public void SetPrimaryColor(Color value)
    {
        primaryColor_ = value;
    }
    public Color GetAlertColor()
    {
        return alertColor_;
    }
    public void SetAlertColor(Color value)
    {
        alertColor_ = value;
    }
    public Color GetErrorColor()
    {
        return errorColor_;
    }
    public void SetErrorColor(Color value)
    {
        errorColor_ = value;
    }
    /// <summary>
    /// Returns a fresh AppSettings.GetInitialPath value, not the path held in initialPath_.
    /// </summary>
    public string GetDefaultInitialPath()
    {
        return AppSettings.GetInitialPath();
    }
    public void SetInitialPath(string value)
    {
        initialPath_ = value;
    }

    /// <summary>
    /// With rethrow false, any failure while writing is dropped silently; with rethrow true, it
    /// propagates to the caller.
    /// </summary>
    public void SaveSettings(string filePath, bool rethrow)
    {
        AppSettings.BeginOperation("SaveSettings", false);
        try
        {
            // The folder is created first because opening the writer on a path whose directory is
            // missing throws.
            if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            // Writes UTF-16 with a byte order mark, and the File.OpenText reader in LoadSettings
            // detects that mark when reading the file back.
            XmlTextWriter writer = new XmlTextWriter(filePath, System.Text.Encoding.Unicode);
            try
            {
                writer.WriteStartDocument();
                // Indentation is written by hand, two spaces per level, because no Formatting is
                // set on the writer.
                writer.WriteWhitespace(Environment.NewLine);
                writer.WriteStartElement("SettingProperties");
                writer.WriteWhitespace(Environment.NewLine + "  ");
                // The element order here does not matter to LoadSettings, which matches children
                // by name, in any order and ignoring case.
                writer.WriteElementString("InitialPath", this.initialPath_);
                writer.WriteWhitespace(Environment.NewLine + "  ");
                writer.WriteStartElement("InitialLocation");
                writer.WriteWhitespace(Environment.NewLine + "    ");
                // Coordinates are written as plain integers, negative ones such as -8 included,
                // and read back with Int32.TryParse.
                writer.WriteElementString("X", this.location_.X.ToString());
                writer.WriteWhitespace(Environment.NewLine + "    ");
                writer.WriteElementString("Y", this.location_.Y.ToString());
                writer.WriteWhitespace(Environment.NewLine + "  ");
                writer.WriteEndElement();
                writer.WriteWhitespace(Environment.NewLine + "  ");
                writer.WriteStartElement("InitialSize");
                writer.WriteWhitespace(Environment.NewLine + "    ");
                writer.WriteElementString("Width", this.size_.Width.ToString());
                writer.WriteWhitespace(Environment.NewLine + "    ");
                writer.WriteElementString("Height", this.size_.Height.ToString());
                writer.WriteWhitespace(Environment.NewLine + "  ");
                writer.WriteEndElement();
                writer.WriteWhitespace(Environment.NewLine + "  ");
                // Colors are turned into text by AppSettings.GetColorStr and parsed back on load
                // by AppSettings.GetColor.
                writer.WriteElementString("TopColor", AppSettings.GetColorStr(this.primaryColor_));
                writer.WriteWhitespace(Environment.NewLine + "  ");
                writer.WriteElementString("DirColor", AppSettings.GetColorStr(this.alertColor_));
                writer.WriteWhitespace(Environment.NewLine + "  ");
                writer.WriteElementString("LastColor", AppSettings.GetColorStr(this.errorColor_));
                writer.WriteWhitespace(Environment.NewLine + "  ");
                // Boolean.ToString writes True or False, and Convert.ToBoolean accepts either on
                // load regardless of case.
                writer.WriteElementString("ColorFlat", FileSystemItem.UseCompressedSize.ToString());
                writer.WriteWhitespace(Environment.NewLine + "  ");
                // The HideRemarks element holds the update-check flag under its stored name.
                writer.WriteElementString("HideRemarks", checkForUpdates_.ToString());
                writer.WriteWhitespace(Environment.NewLine);
                writer.WriteEndElement();
            }
            finally
            {
                writer.Close();
            }
        }
        catch
        {
            if (rethrow)
            {
                throw;
            }
        }
        AppSettings.EndOperation();
    }

    /// <summary>
    /// A missing file, unreadable XML or a DOCTYPE leaves every value as it was. A bad value inside
    /// one element skips only that element, because each child is handled in its own try.
    /// </summary>
    public void LoadSettings(string filePath)
    {
        AppSettings.BeginOperation("LoadSettings", false);
        try
        {
            if (File.Exists(filePath))
            {
                //Fileクラスを使用してStreamReaderを作成

                XmlTextReader reader = new XmlTextReader(File.OpenText(filePath));
                // With Prohibit, any DOCTYPE makes Load throw, and the outer catch absorbs the
                // exception.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                try
                {
                    //ドキュメントを読み込む
                    XmlDocument xdoc = new XmlDocument();

                    xdoc.Load(reader);

                    //ルートノードの取得
                    foreach (XmlNode root in xdoc.ChildNodes)
                    {
                        // Two root names are accepted. The document's child list also holds the
                        // XML declaration, which matches neither name and is passed over.
                        if (root.Name.Equals("SettingProperties", StringComparison.OrdinalIgnoreCase) ||
                            root.Name.Equals("Setting", StringComparison.OrdinalIgnoreCase))
                        {
                            foreach (XmlNode node in root.ChildNodes)
                            {
                                try
                                {
                                    if (node.Name.Equals("InitialPath", StringComparison.OrdinalIgnoreCase))
                                    {
                                        this.SetInitialPath(node.InnerText);
                                    }
                                    else if (node.Name.Equals("InitialLocation", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // The current values are the starting point, so a missing
                                        // X or Y keeps its old coordinate. TryParse sets its
                                        // output to 0 on failure, hence the reset. Example:
                                        // current (10,20) with <X>abc</X><Y>40</Y> gives (10,40).
                                        int posx = location_.X;
                                        int posy = location_.Y;
                                        foreach (XmlNode xn in node.ChildNodes)
                                        {
                                            if (xn.Name.Equals("X", StringComparison.OrdinalIgnoreCase))
                                            {
                                                if (!Int32.TryParse(xn.InnerText, out posx))
                                                    posx = location_.X;
                                            }
                                            else if (xn.Name.Equals("Y", StringComparison.OrdinalIgnoreCase))
                                            {
                                                if (!Int32.TryParse(xn.InnerText, out posy))
                                                    posy = location_.Y;
                                            }
                                        }
                                        this.location_ = new Point(posx, posy);
                                    }
                                    else if (node.Name.Equals("InitialSize", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Uses the same fallback as the location: a current size
                                        // of 800x600 with only <Width>1024</Width> gives 1024x600.
                                        int width = size_.Width;
                                        int height = size_.Height;
                                        foreach (XmlNode xn in node.ChildNodes)
                                        {
                                            if (xn.Name.Equals("Width", StringComparison.OrdinalIgnoreCase))
                                            {
                                                if (!Int32.TryParse(xn.InnerText, out width))
                                                    width = size_.Width;
                                            }
                                            else if (xn.Name.Equals("Height", StringComparison.OrdinalIgnoreCase))
                                            {
                                                if (!Int32.TryParse(xn.InnerText, out height))
                                                    height = size_.Height;
                                            }
                                        }
                                        this.size_ = new Size(width, height);
                                    }
                                    else if (node.Name.Equals("DirColor", StringComparison.OrdinalIgnoreCase))
                                    {
                                        try
                                        {
                                            // If GetColor cannot read the text, the exception is
                                            // ignored here and the previous color stays.
                                            this.alertColor_ = AppSettings.GetColor(node.InnerText);
                                        }
                                        catch
                                        { }
                                    }
                                    else if (node.Name.Equals("LastColor", StringComparison.OrdinalIgnoreCase))
                                    {
                                        try
                                        {
                                            this.errorColor_ = AppSettings.GetColor(node.InnerText);
                                        }
                                        catch
                                        { }
                                    }
                                    else if (node.Name.Equals("TopColor", StringComparison.OrdinalIgnoreCase))
                                    {
                                        try
                                        {
                                            this.primaryColor_ = AppSettings.GetColor(node.InnerText);
                                        }
                                        catch
                                        { }
                                    }
                                    else if (node.Name.Equals("ColorFlat", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Sets a static flag shared by every FileSystemItem, not a
                                        // field of this object. Text other than true or false
                                        // throws, and the flag keeps its old value.
                                        FileSystemItem.UseCompressedSize = Convert.ToBoolean(node.InnerText);
                                    }
                                    else if (node.Name.Equals("HideRemarks", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Follows the same rule: any text other than true or false
                                        // throws and leaves the flag unchanged.
                                        this.checkForUpdates_ = Convert.ToBoolean(node.InnerText);
                                    }
                                }
                                catch
                                { }
                            }
                            // Only the first matching root element is read.
                            break;
                        }
                    }
                }
                finally
                {
                    //ファイルを閉じる
                    reader.Close();
                }
            }
        }
        catch
        { }
        // Every exception above is caught, so this line is always reached and BeginOperation and
        // EndOperation stay paired here.
        AppSettings.EndOperation();
    }

    /// <summary>
    /// Holds the defaults used by the color field initializers; the private constructor prevents
    /// instances, leaving only the static fields.
    /// </summary>
    internal sealed class DefaultColors
    {
        private DefaultColors()
        {
        }
        public static readonly Color DefaultPrimary = Color.Blue;
        public static readonly Color DefaultAlert = Color.Red;
        public static readonly Color DefaultError = Color.DarkRed;
    }
}
