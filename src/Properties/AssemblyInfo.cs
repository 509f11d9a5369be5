using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Folder Size Viewer")]
[assembly: AssemblyDescription("Shows the sub-folders and files of a folder in a tree with their sizes.")]
[assembly: AssemblyCompany("Folder Size Viewer Developers")]
[assembly: AssemblyProduct("Folder Size Viewer")]
[assembly: AssemblyCopyright("Copyright © 2026 Folder Size Viewer Developers")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("FolderSizeViewer.Tests")]
