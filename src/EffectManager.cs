using System;
using System.Collections.Generic;
using System.Linq;
using Daughters;

/// <summary>
/// The effects of the UI: loads them for a screen (UIEffectLoader) and runs, every frame, those handed out.
/// </summary>
public class EffectManager
{
    private static EffectManager instance;

    private readonly List<UIEffectLoader> loaders = new List<UIEffectLoader>();

    public static EffectManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EffectManager();
            }
            return instance;
        }
    }

    /// <summary>Loads the effects of the paths; the callback gets the loader once they are in.</summary>
    public void Load(IList<string> paths, CategoryEnum category, Action<UIEffectLoader> onLoaded)
    {
        var loader = new UIEffectLoader(paths, category);
        loaders.Add(loader);
        loader.Load(onLoaded);
    }

    /// <summary>The latest loader of the same paths.</summary>
    public UIEffectLoader Get(IList<string> paths)
    {
        return loaders.LastOrDefault(l => l.Paths.SequenceEqual(paths));
    }

    public void Remove(UIEffectLoader loader)
    {
        loaders.Remove(loader);
    }

    public void Update()
    {
        foreach (UIEffectLoader loader in loaders.ToArray())
        {
            foreach (EffectBase effect in loader.Effects.ToArray())
            {
                effect.Update();
            }
        }
    }

    public void LateUpdate()
    {
        foreach (UIEffectLoader loader in loaders.ToArray())
        {
            foreach (EffectBase effect in loader.Effects.ToArray())
            {
                effect.LateUpdate();
            }
        }
    }
}
