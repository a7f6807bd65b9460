/*
 * Sound event of a motion that carries only its event name.
 */
namespace DataModel
{
    public interface IMotionStateSoundEventData
    {
        string EventName { get; }
    }
}
