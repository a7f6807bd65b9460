using Daughters;

/// <summary>
/// The marker of a target on the battle field, which can be moved to a point of its loop.
/// </summary>
public class BattleTargetEffect : EffectBase
{
    public BattleTargetEffect(string path, CategoryEnum category) : base(path, category)
    {
    }

    /// <summary>Moves the effect to the time given of its loops.</summary>
    public void Seek(float time)
    {
        elapsed = time;
    }
}
