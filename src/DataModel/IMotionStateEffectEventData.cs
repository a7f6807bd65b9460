/*
 * Effect event of a motion: effect type, asset path, node name, and float-array position, scale
 * and rotation.
 */
namespace DataModel
{
    public interface IMotionStateEffectEventData
    {
        int EffectType { get; }
        string AssetPath { get; }
        string NodeName { get; }
        float[] Position { get; }
        float[] Scale { get; }
        float[] Rotation { get; }
    }
}
