namespace Daughters
{
    /// <summary>
    /// The database handed to an ICanAccessDB; nothing reads it through that interface.
    /// </summary>
    public class Database
    {
    }
}
