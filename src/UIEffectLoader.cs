using System.Collections.Generic;
using Daughters;

/// <summary>
/// Loads the effects of a screen together and hands out an effect of each path once they are in.
/// </summary>
public class UIEffectLoader
{
    private readonly CategoryEnum category;
    private readonly List<string> paths;
    private readonly List<EffectBase> effects = new List<EffectBase>();
    private int loaded;

    public UIEffectLoader(IEnumerable<string> paths, CategoryEnum category)
    {
        this.paths = new List<string>(paths);
        this.category = category;
    }

    public bool IsLoaded
    {
        get { return loaded >= paths.Count; }
    }

    public IList<string> Paths
    {
        get { return paths; }
    }

    /// <summary>The effects that this loader handed out and that are not disposed.</summary>
    public IEnumerable<EffectBase> Effects
    {
        get
        {
            effects.RemoveAll(e => e.IsAlreadyDispose && e.Target == null && e.IsEnd());
            return effects;
        }
    }

    /// <summary>Asks for every path; the callback runs once all are loaded.</summary>
    public void Load(System.Action<UIEffectLoader> onLoaded)
    {
        loaded = 0;
        if (paths.Count == 0)
        {
            if (onLoaded != null)
            {
                onLoaded(this);
            }
            return;
        }
        ResourceManager.AddLoadRequest(paths, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, path) =>
        {
            loaded++;
            if (IsLoaded && onLoaded != null)
            {
                onLoaded(this);
            }
        });
    }

    /// <summary>A new effect of the path (null for a path that the loader does not hold).</summary>
    public EffectBase GetResource(string path)
    {
        if (!paths.Contains(path))
        {
            return null;
        }
        var effect = new EffectBase(path, category);
        effects.Add(effect);
        return effect;
    }

    public void Dispose()
    {
        foreach (EffectBase effect in effects)
        {
            effect.Dispose();
        }
        effects.Clear();
        EffectManager.Instance.Remove(this);
    }
}
