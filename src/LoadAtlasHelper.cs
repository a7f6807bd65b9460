/*
 * Loads atlas prefabs through ResourceManager and returns their UIAtlas component. A path for
 * which ReserveIfContains returns true counts as loaded, so its callback runs at once. Otherwise
 * an asynchronous request with level-change lifetime is made, and the callback waits for it.
 */
using Daughters;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LoadAtlasHelper
{
    public static void Load(string path, Action callback)
    {
        if (ResourceManager.ReserveIfContains(path))
        {
            callback();
        }
        else
        {
            ResourceManager.AddLoadRequest<GameObject>(path, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange,
                (type, name) =>
                {
                    callback();
                });
        }
    }

    public static void Load(List<string> paths, Action callback)
    {
        List<string> loadPaths = new List<string>();
        foreach (var path in paths)
        {
            if (!ResourceManager.ReserveIfContains(path))
            {
                loadPaths.Add(path);
            }
        }
        
        if (loadPaths.Count > 0)
        {
            // Counts completions within this batch; for example, three paths with one already held
            // request two loads and call back after the second completes.
            int done = 0;
            ResourceManager.AddLoadRequest<GameObject>(loadPaths, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange,
                (type, name) =>
                {
                    ++done;
                    if (loadPaths.Count == done)
                    {
                        callback();
                    }
                });
        }
        else
        {
            // 全てReserveできていたら即終了
            callback();
        }
    }

    public static UIAtlas Get(string path, CategoryEnum category)
    {
        if (!ResourceManager.ReserveIfContains(path))
        {
            return null;
        }

        // Either check failing returns null, and a prefab without a UIAtlas also gives null from
        // GetComponent.
        GameObject atlasGo = ResourceManager.Get<GameObject>(path, category);
        if (atlasGo == null)
        {
            return null;
        }

        UIAtlas atlas = atlasGo.GetComponent<UIAtlas>();
        return atlas;
    }
}
