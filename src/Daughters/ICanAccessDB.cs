/*
 * Lets a Database be injected through a write-only property.
 */
namespace Daughters
{
    public interface ICanAccessDB
    {
        Database Database { set; }
    }
}
