/// <summary>
/// Wraps text in the UI toolkit's colour tags, as in "[ff0000]text[-]".
/// </summary>
public static class StringColorExtensions
{
    public static string Red(this string text)
    {
        return "[ff0000]" + text + "[-]";
    }

    public static string Blue(this string text)
    {
        return "[0000ff]" + text + "[-]";
    }
}
