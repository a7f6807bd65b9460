using Daughters;
using UnityEngine;

/// <summary>The marker effect on a target of the battle.</summary>
public class BattleTargetEffect : EffectBase
{
    public BattleTargetEffect(string path, CategoryEnum category) : base(path, category)
    {
    }

    /// <summary>Moves the marker's animation to the given time.</summary>
    public void Seek(float time)
    {
        if (Target == null)
        {
            return;
        }
        var animators = Target.GetComponentsInChildren<Animator>();
        float length = Duration;
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].Play(0, 0, length > 0f ? time / length : 0f);
        }
    }
}
