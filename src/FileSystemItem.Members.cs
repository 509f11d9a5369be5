using System.IO;

    internal partial class FileSystemItem
    {
        public string GetName()
        {
            return Name;
        }

        public long GetSize()
        {
            return Size;
        }

        /// <summary>
        /// The root holds its full path as its name; a child joins its name to its parent's path.
        /// </summary>
        public string GetPath()
        {
            if (Parent == null)
            {
                return Name;
            }
            return Path.Combine(Parent.GetPath(), Name);
        }

        public bool IsError()
        {
            return HasErrors;
        }

        public string GetError()
        {
            return ErrorMessage;
        }

        public bool IsHidden()
        {
            return (File.GetAttributes(GetPath()) & FileAttributes.Hidden) == FileAttributes.Hidden;
        }
    }
