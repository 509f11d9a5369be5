/*
 * A TreeView subclass that adds nothing beyond the base control.
 */
using System.Windows.Forms;

public sealed class FolderTreeView : TreeView
{
	public FolderTreeView()
	{
	}
}
