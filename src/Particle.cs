using Daughters;

/// <summary>
/// A particle effect of the battle field.
/// </summary>
public class Particle : EffectBase
{
    public Particle(string path, CategoryEnum category) : base(path, category)
    {
    }
}
