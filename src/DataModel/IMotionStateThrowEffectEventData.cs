/*
 * Thrown-effect event of a motion: effect type, a weapon flag, throw effect type, node name, and
 * float-array position, scale and rotation.
 */
namespace DataModel
{
    public interface IMotionStateThrowEffectEventData
    {
        int EffectType { get; }
        bool IsWeaponEffect { get; }
        /// <summary>
        /// ThrowEffectType.none = 0 も可能性としてありえます。
        /// </summary>
        int ThrowEffectType { get; }
        string NodeName { get; }
        float[] Position { get; }
        float[] Scale { get; }
        float[] Rotation { get; }
    }
}
