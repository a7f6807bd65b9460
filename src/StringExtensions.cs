/// <summary>Formatting called on the format string itself.</summary>
public static class StringExtensions
{
    public static string Fmt(this string format, params object[] args)
    {
        return string.Format(format, args);
    }
}
