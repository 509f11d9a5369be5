/*
 * Builds an in-memory tree of a folder's contents with their sizes. Each FolderItem scans itself
 * in its constructor, unless SkipSubfolders is set. ScanFolder recurses by constructing a
 * FolderItem for each subfolder that is not a reparse point, then adds a FileItem for each file. A
 * file's size is its on-disk compressed size when UseCompressedSize is on and the file is
 * compressed. Sizes add up toward the root, the static FileCount grows, and any exception stops
 * that folder's scan and is kept as its ErrorMessage. SetSortMode re-sorts the children and pushes
 * the same mode down the tree.
 */
using System;
using System.IO;
using System.Web;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.ComponentModel;

    internal sealed class FolderItem : FileSystemItem
    {
        /// <summary>
        /// Stays null until a scan finds at least one subfolder or file, so an empty or unscanned
        /// folder returns null from GetChildren.
        /// </summary>
        protected List<FileSystemItem> Children;
        protected SizeUnit SortMode;

        /// <summary>
        /// SetLastError lets GetCompressedFileSize read this call's error through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetCompressedFileSize", SetLastError = true)]
        private static extern uint NativeGetCompressedFileSize(string lpFileName, out uint lpFileSizeHigh);

        internal FolderItem(string folderPath, long size, bool isSparseFile, FileSystemItem parent)
        {
            Parent = parent;
            SortMode = SizeUnit.ByName;
            this.Size = 0;
            DirectoryInfo dirInfo = new DirectoryInfo(folderPath);

            // The root keeps the full path as its name, while nested folders keep only their last
            // path segment.
            if (parent == null)
            {
                this.Name = folderPath;
            }
            else
            {   //Only takes name
                this.Name = dirInfo.Name;
            }

            // With SkipSubfolders set, no scan runs, so Size stays 0 and Children stays null, even
            // for the root.
            if (!SkipSubfolders)
            {
                ScanFolder(dirInfo, folderPath);
            }
            // Pumps pending UI messages so the window keeps responding during a long recursive
            // scan.
            Application.DoEvents();
        }

        protected void ScanFolder(DirectoryInfo dirInfo, string directory)
        {
            try
            {
                //Update Size before...
                Size = 0;
                // If listing fails, control jumps to the catch below, and any sizes already added
                // stay in Size.
                DirectoryInfo[] directoryArray = dirInfo.GetDirectories();
                if (directoryArray.Length > 0 && Children == null)
                {
                    Children = new List<FileSystemItem>();
                }

                for (int i = 0; i < directoryArray.Length; ++i)
                {
                    // Reparse points are skipped, so links are not followed and their targets are
                    // not counted twice or looped through.
                    if ((directoryArray[i].Attributes & FileAttributes.ReparsePoint) == 0)
                    {   // Avoid junction point or symlink                        
                        // The child scans its whole subtree inside this constructor call, so its
                        // size is final when it is added below.
                        FileSystemItem fileObject = new FolderItem(directoryArray[i].FullName, 0, false, this);
                        Children.Add(fileObject);
                        Size += fileObject.GetSize();
                        // A child with a message, or one reporting an error, marks this folder
                        // too, so the mark climbs level by level to the root.
                        if (!String.IsNullOrEmpty(fileObject.GetError()) || fileObject.IsError())
                        {
                            HasErrors = true;
                        }
                    }
                }

                FileInfo[] fileInfo = dirInfo.GetFiles();
                if (fileInfo.Length > 0 && Children == null)
                {
                    Children = new List<FileSystemItem>();
                }

                for (int j = 0; j < fileInfo.Length; ++j)
                {
                    FileSystemItem fileObject;

                    // Starts from the logical length. This value is kept if the attribute read or
                    // the native call below throws, because that catch swallows the error.
                    long fileSize = fileInfo[j].Length;

                    if (FileSystemItem.UseCompressedSize)
                    {
                        try
                        {
                            FileAttributes attributes = File.GetAttributes(fileInfo[j].FullName);
                            if ((attributes & FileAttributes.Compressed) == FileAttributes.Compressed)
                            {   //So We Can Have a Real Length                          
                                // Replaces the logical length with the bytes the compressed file
                                // takes on disk.
                                fileSize = GetCompressedFileSize(fileInfo[j].FullName);
                            }
                        }
                        catch { }
                        fileObject = new FileItem(fileInfo[j].FullName, fileSize, false, this);
                    }
                    else
                    {
                        fileObject = new FileItem(fileInfo[j].FullName, fileSize, false, this);
                    }

                    Children.Add(fileObject);
                    // A folder's Size is its files plus its subfolders' totals: a subfolder of 100
                    // plus files of 10 and 5 gives 115.
                    Size += fileSize;
                    //Statistics
                    FileSystemItem.FileCount++;
                }
            }
            catch (Exception exception)
            {
                // Only the message is kept. Children and Size keep whatever was gathered before
                // the failure.
                ErrorMessage = exception.Message;
            }
        }

        public List<FileSystemItem> GetChildren()
        {
            return Children;
        }

        public SizeUnit GetSortMode()
        {
            return SortMode;
        }

        public void SetSortMode(SizeUnit sortMethod)
        {
            // Setting the mode a folder already has does nothing and does not recurse. Because
            // every item starts as ByName, a fresh tree stays in scan order (subfolders first,
            // then files) if ByName is requested.
            if (this.SortMode != sortMethod)
            {
                this.SortMode = sortMethod;
                if (Children != null)
                {
                    // Sorts this level first, then hands the same mode to each child folder, which
                    // sorts its own children in turn.
                    SortList();
                    foreach (FileSystemItem item in Children)
                    {
                        FolderItem folder = item as FolderItem;
                        if (folder != null)
                        {
                            folder.SetSortMode(sortMethod);
                        }
                    }
                }
            }
        }

        private void SortList()
        {
            // A mode not matched below leaves the order as it is.
            if (this.SortMode == SizeUnit.ByName)
            {
                Children.Sort(CompareByName);
                return;
            }

            if (SortMode == SizeUnit.BySizeAscending)
            {
                Children.Sort(CompareBySizeAscending);
                return;
            }

            if (SortMode == SizeUnit.ByNameReversed)
            {
                Children.Sort(CompareByNameReversed);
                return;
            }

            if (SortMode == SizeUnit.BySizeDescending)
            {
                Children.Sort(CompareBySizeDescending);
                return;
            }
        }//SortList        
        #region List sort delegates

        //============================================================
        //By name
        //============================================================
        private static int CompareByName(FileSystemItem objFirst, FileSystemItem objSecond)
        {
            // Uses string.CompareTo, which compares by the current culture.
            return objFirst.GetName().CompareTo(objSecond.GetName());
        }//CompareByName

        //============================================================
        // Compares by size, then by name (ascending)
        //============================================================    
        private static int CompareBySizeAscending(FileSystemItem objFirst, FileSystemItem objSecond)
        {
            // Sorts from smallest to largest; for example sizes 5, 2, 9
            // come out as 2, 5, 9, and equal sizes are then ordered by name.
            if (objFirst.GetSize() != objSecond.GetSize())
            {
                return objFirst.GetSize().CompareTo(objSecond.GetSize());
            }
            return objFirst.GetName().CompareTo(objSecond.GetName());
        }//CompareBySizeAscending

        //============================================================
        // Compare Sorting by Name Reversed
        //============================================================        
        private static int CompareByNameReversed(FileSystemItem objFirst, FileSystemItem objSecond)
        {
            // Swapping the arguments reverses the name order.
            return objSecond.GetName().CompareTo(objFirst.GetName());
        }//CompareByNameReversed

        //============================================================
        // Compares by size, then by name (descending)
        //============================================================
        private static int CompareBySizeDescending(FileSystemItem objFirst, FileSystemItem objSecond)
        {
            // Largest sizes come first, so 5, 2, 9 come out as 9, 5, 2, and equal sizes fall back
            // to reversed name order.
            if (objFirst.GetSize() != objSecond.GetSize())
            {
                return objSecond.GetSize().CompareTo(objFirst.GetSize());
            }
            return objSecond.GetName().CompareTo(objFirst.GetName());
        }//CompareBySizeDescending

        //============================================================
        //  Gets the real size of a file with compression enable.
        //============================================================        
        private static long GetCompressedFileSize(string fileName)
        {
            uint fileSizeHigh;
            // The native call returns the low 32 bits and writes the high 32 bits to fileSizeHigh.
            uint fileSizeLow = NativeGetCompressedFileSize(fileName, out fileSizeHigh);
            int errorCode = Marshal.GetLastWin32Error();
            // 0xffffffff can be a valid low half of a large size, so it counts as failure only
            // when the last error is nonzero.
            if (fileSizeLow == 0xffffffff && errorCode != 0)
            {
                throw new Win32Exception(errorCode);
            }
            else
            {
                // Joins the halves: high 1 and low 16 give 4294967296 + 16 = 4294967312.
                return ((long)fileSizeHigh << 32) + fileSizeLow;
            }
        }// GetCompressedFileSize
        #endregion
    }
