/// <summary>
/// The Display unit chosen in MainForm and the sort order of FolderItem are one value: each unit
/// stands at the same position as the order it selects.
/// </summary>
internal enum SizeUnit
{
    ByName = 0,
    BySizeAscending = 1,
    ByNameReversed = 2,
    BySizeDescending = 3,

    Bytes = ByName,
    Kilobytes = BySizeAscending,
    Megabytes = ByNameReversed,
    Gigabytes = BySizeDescending
}
