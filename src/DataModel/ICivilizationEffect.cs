using Sisters;

// ReSharper disable once CheckNamespace
namespace DataModel
{
    /// <summary>
    /// 文明効果のIF
    /// </summary>
    public interface ICivilizationEffect
    {
        /// <summary>
        /// Ratio is the effect size applied to Target.
        /// </summary>
        int ID { get; }
        string Description { get; }
        CivilizationEffectTarget Target { get; }
        double Ratio { get; }
    }
}
