/*
 * Timed event in a motion state: type, time, function name, extra string and state name, plus
 * Validate.
 */
namespace DataModel
{
    public interface IMotionStateEventData
    {
        string Type { get; }
        float Time { get; }
        string FunctionName { get; }
        string Extra { get; }
        string StateName { get; }

        bool Validate();
    }
}
