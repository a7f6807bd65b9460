using UnityEngine;

/// <summary>
/// An effect whose object is already in the screen: it is shown to play and hidden again, not spawned.
/// </summary>
public class AlreadyExistEffect : EffectBase
{
    private readonly GameObject existing;

    public AlreadyExistEffect(GameObject target) : base(target)
    {
        existing = target;
    }

    /// <summary>Hides the object once the effect ends.</summary>
    public bool IsAutoDisable { get; set; }

    public override void Update()
    {
        base.Update();
        if (IsAutoDisable && IsEnd() && existing != null)
        {
            existing.SetActive(false);
        }
    }

    public override void Dispose()
    {
        Stop();
        if (existing != null)
        {
            existing.SetActive(false);
        }
    }
}
