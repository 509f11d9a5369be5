using System.Web;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.ConstrainedExecution;

    internal partial class FileSystemItem
    {
        protected string Name;
        protected string ErrorMessage;
        protected long Size;
        protected bool HasErrors;
        protected FileSystemItem Parent;

        protected FileSystemItem()
        {
            /*Empty*/
        }

        /// <summary>
        /// Static counters and switches shared by every scan; MainForm zeroes FileCount before each
        /// scan.
        /// </summary>
        public static int FileCount = 0;
        public static bool SkipSubfolders = false;
        public static bool UseCompressedSize = true;
    }
