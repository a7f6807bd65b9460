/*
 * The texture counterpart of LoadAtlasHelper. Paths that ResourceManager already holds count as
 * loaded, the rest are requested asynchronously with level-change lifetime, and Get returns the
 * loaded Texture2D.
 */
using Daughters;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LoadTextureHelper
{
    public static void Load(string path, Action callback)
    {
        if (ResourceManager.ReserveIfContains(path))
        {
            callback();
        }
        else
        {
            ResourceManager.AddLoadRequest<Texture2D>(path, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange,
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

        // Unlike LoadAtlasHelper, the request is made even when loadPaths is empty; the
        // callback runs once, after the last completion of the batch.
        int remaining = loadPaths.Count;
        ResourceManager.AddLoadRequest<Texture2D>(loadPaths, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange,
            (type, name) =>
            {
                // For example, with two missing paths, remaining starts at 2 and the callback runs
                // on the second completion.
                if (--remaining <= 0)
                {
                    callback();
                }
            });
    }

    public static Texture2D Get(string path, CategoryEnum category)
    {
        if (!ResourceManager.ReserveIfContains(path))
        {
            // Logs and returns null when the path was not loaded, so callers go through Load
            // first.
            Debug.LogError("ResourceManagerにありません ResourceManager.AddLoadRequest()を事前に呼ぶ必要があります");
            return null;
        }
        return ResourceManager.Get<Texture2D>(path, category);
    }
}
