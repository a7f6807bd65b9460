/*
 * Declares a gatherer that checks whether it can handle a path and type, splits paths into groups,
 * clones itself and signals completion through an Action.
 */
using System;
using System.Collections.Generic;

namespace Daughters
{
    public interface IGatherer
    {
        Action OnAcquireFinished { get; set; }

        PriorityEnum Priority { get; set; }

        bool CanProcessPath(string path, Type type);
        IGatherer Clone();
        ICollection<ICollection<string>> PreprocessPaths(ICollection<string> paths, Type type);
    }
}
