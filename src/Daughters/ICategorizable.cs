/*
 * Gives an object a readable and writable CategoryEnum, which may hold several combined flags.
 */
namespace Daughters
{
    public interface ICategorizable
    {
        CategoryEnum Category { get; set; }
    }
}
