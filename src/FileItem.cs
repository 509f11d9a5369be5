#region using

using System.IO;
using System.Drawing;
using System.Windows.Forms;

#endregion

    /// <summary>
    /// クラス。ファイル
    /// </summary>
    internal sealed class FileItem : FileSystemItem
    {
        protected bool IsSelected;

        /// <summary>
        /// クラス コンストラクタ
        /// </summary>
        /// <param name="fullName">Full Name</param>
        /// <param name="size">File Size</param>
        /// <param name="isSelected">is Selected ?</param>
        /// <param name="parent">Parent folder</param>
        internal FileItem(string fullName, long size, bool isSelected, FileSystemItem parent)
        {
            // The parent is a back reference only; this constructor does not add the item to the
            // parent's children.
            Parent = parent;
            this.Size = size;
            this.Name = Path.GetFileName(fullName);
            this.IsSelected = isSelected;
            // Pumps the message queue once per file so the window keeps responding during long
            // scans; this can re-enter UI handlers in the middle of a scan.
            System.Windows.Forms.Application.DoEvents();    // Update Events
        }

        /// <summary>
        /// Is Selected ?
        /// </summary>
        /// <returns>Selected</returns>
        public bool GetSelected()
        {
            return IsSelected;
        }

        /// <summary>
        /// Sets Selected
        /// </summary>
        /// <param name="selected">Selected</param>
        public void SetSelected(bool selected)
        {
            this.IsSelected = selected;
        }
    }
