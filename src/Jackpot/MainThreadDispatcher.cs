using System;
using System.Collections.Generic;

namespace Jackpot
{
    /// <summary>
    /// Runs actions posted from any thread on the main thread, in the order posted, at the next frame.
    /// </summary>
    public class MainThreadDispatcher : MonoSingleton<MainThreadDispatcher>
    {
        static readonly Queue<Action> pending = new Queue<Action>();

        /// <summary>
        /// Creates the dispatcher; called on the main thread before anything is posted.
        /// </summary>
        public static void Initialize()
        {
            var dispatcher = Instance;
        }

        public static void Post(Action action)
        {
            lock (pending)
            {
                pending.Enqueue(action);
            }
        }

        void Update()
        {
            while (true)
            {
                Action action;
                lock (pending)
                {
                    if (pending.Count == 0)
                    {
                        return;
                    }
                    action = pending.Dequeue();
                }
                action();
            }
        }
    }
}
