/*
 * Internal tuple contract that exposes an element count and a string form.
 */
namespace System
{
    internal interface ITuple
    {
        int Size { get; }

        string ToString();
    }
}
