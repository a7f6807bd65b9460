/*
 * Carries a System.Type that can be read and replaced.
 */
using System;

namespace Daughters
{
    public interface ITyped
    {
        Type Type { get; set; }
    }
}
