using Daughters;

/// <summary>A particle effect.</summary>
public class Particle : EffectBase
{
    public Particle(string path, CategoryEnum category) : base(path, category)
    {
    }
}
