// Stand-in for the Jackpot library's logger: writes to the engine's log, each line tagged with the class it logs for.
namespace Jackpot
{
    public class Logger
    {
        readonly string tag;

        Logger(string tag)
        {
            this.tag = tag;
        }

        public static Logger Get<T>()
        {
            return new Logger(typeof(T).Name);
        }

        public void Debug(string message)
        {
            UnityEngine.Debug.Log("[" + tag + "] " + message);
        }
    }
}
