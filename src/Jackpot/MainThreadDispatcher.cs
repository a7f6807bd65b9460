using System;

namespace Jackpot
{
    /// <summary>
    /// The main thread's object that work started on other threads reports back to.
    /// </summary>
    public class MainThreadDispatcher : MonoSingleton<MainThreadDispatcher>
    {
        /// <summary>Makes the dispatcher, from the main thread, before other threads are started.</summary>
        public static void Initialize()
        {
            if (Instance == null)
            {
                throw new InvalidOperationException("the dispatcher could not be made");
            }
        }
    }
}
