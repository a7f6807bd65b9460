/*
 * Combines a path, a Release call and an untyped object payload.
 */
namespace Daughters
{
    public interface IData : IReleasable, IItem
    {
        System.Object Data { get; set; }
    }
}
