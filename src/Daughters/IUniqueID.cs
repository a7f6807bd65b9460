/*
 * Exposes a read-only Guid that identifies the object.
 */
using System;

namespace Daughters
{
    public interface IUniqueID
    {
        Guid UniqueID { get; }
    }
}
