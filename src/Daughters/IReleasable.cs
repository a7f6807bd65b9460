/*
 * Declares one parameterless Release method.
 */
namespace Daughters
{
    public interface IReleasable
    {
        void Release();
    }
}
