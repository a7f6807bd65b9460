using Daughters;
using UnityEngine;

/// <summary>An effect on the battlefield, shown and hidden with the player's eyesight through its renderers.</summary>
public class BattleEffect : EffectBase
{
    public BattleEffect(string path, CategoryEnum category) : base(path, category)
    {
    }

    public Renderer[] Renderers
    {
        get { return Target != null ? Target.GetComponentsInChildren<Renderer>() : new Renderer[0]; }
    }
}
