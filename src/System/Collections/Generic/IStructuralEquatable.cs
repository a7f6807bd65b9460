/*
 * Internal interface for content equality and hashing through a supplied IEqualityComparer.
 */
namespace System.Collections.Generic
{
    internal interface IStructuralEquatable
    {
        bool Equals(object that, System.Collections.IEqualityComparer comparer);
        int GetHashCode(System.Collections.IEqualityComparer comparer);
    }
}
