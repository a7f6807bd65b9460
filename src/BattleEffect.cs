using Daughters;
using UnityEngine;

/// <summary>
/// An effect of the battle field (a bundle's prefab), with the renderers that the eyesight shows or hides.
/// </summary>
public class BattleEffect : EffectBase
{
    public BattleEffect(string path, CategoryEnum category) : base(path, category)
    {
    }

    public Renderer[] Renderers
    {
        get { return Target == null ? new Renderer[0] : Target.GetComponentsInChildren<Renderer>(true); }
    }
}
