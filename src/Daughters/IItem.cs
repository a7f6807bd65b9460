/*
 * Gives an item a readable and writable string path.
 */
namespace Daughters
{
    public interface IItem
    {
        string Path { get; set; }
    }
}
