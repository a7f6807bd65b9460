/*
 * Internal interface that compares an object's contents using a caller-supplied IComparer.
 */
namespace System.Collections.Generic
{
    internal interface IStructuralComparable
    {
        int CompareTo(object that, System.Collections.IComparer comparer);
    }
}
