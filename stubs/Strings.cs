/// <summary>
/// Stand-in for the program's hidden string table, which is not part of this source. It decodes
/// nothing: each id comes back as its own digits.
/// </summary>
internal static class Strings
{
    public static string LookupString(int id)
    {
        return id.ToString();
    }
}
