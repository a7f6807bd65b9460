/*
 * Loads and fetches a battle map's object prefab by map number, calling back at once when
 * ResourceManager already holds it. Get returns null unless ReserveIfContains returns true for the
 * path.
 */
using Daughters;
using System;
using UnityEngine;

public static class LoadMapObjectHelper
{
    public static void Load(int mapNo, Action callback)
    {
        var path = DMUtility.GetBattleMapObjectBundlePath(mapNo);
        if (ResourceManager.ReserveIfContains(path))
        {
            callback();
            return;
        }
        ResourceManager.AddLoadRequest<GameObject>(path, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange,
            (type, name) =>
            {
                callback();
            });
    }

    public static GameObject Get(int mapNo, CategoryEnum category)
    {
        var path = DMUtility.GetBattleMapObjectBundlePath(mapNo);
        if (!ResourceManager.ReserveIfContains(path))
        {
            return null;
        }
        return ResourceManager.Get<GameObject>(path, category);
    }

}
