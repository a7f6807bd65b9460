/*
 * Owned item that adds a master id, effect type, use message and atlas to the base item fields.
 */
using Sisters;
using System;

namespace DataModel
{
    public interface IMyItem : IMyItemBase
    {
        int ItemMID{ get; }

        ItemEffectType Type{ get; }
        string         UseMessage{ get; }

        AtlasType      Atlas{ get; }
    }
}
