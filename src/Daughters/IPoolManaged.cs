/*
 * Pooled object that exposes its GameObject, a unique id, and spawn and unspawn hooks.
 */
using UnityEngine;

namespace Daughters
{
    public interface IPoolManaged : IUniqueID
    {
        GameObject GameObject { get; }
        void OnSpawn();
        void OnUnspawn();
    }
}
