/*
 * Exposes a Reserved flag that can be read and set.
 */
namespace Daughters
{
    public interface IReservable
    {
        bool Reserved { get; set; }
    }
}
