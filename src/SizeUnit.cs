/// <summary>
/// The Display unit chosen in MainForm and the sort order of FolderItem are one value: each unit
/// stands at the same position as the order it selects.
/// </summary>
internal enum SizeUnit
{
    ByName = 0,
    BySizeDown = 1,
    ByNameReversed = 2,
    BySizeUp = 3,

    Bytes = ByName,
    Kilobytes = BySizeDown,
    Megabytes = ByNameReversed,
    Gigabytes = BySizeUp
}
