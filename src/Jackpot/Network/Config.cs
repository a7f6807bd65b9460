using System.Collections.Generic;

namespace Jackpot.Network
{
    /// <summary>
    /// The state the network library keeps between requests: the requests still running.
    /// </summary>
    public static class Config
    {
        static readonly List<HTTPRequest> running = new List<HTTPRequest>();

        internal static void Add(HTTPRequest request)
        {
            running.Add(request);
        }

        internal static void Remove(HTTPRequest request)
        {
            running.Remove(request);
        }

        /// <summary>
        /// Drops the requests still running, so no reply reaches a handler after a reboot.
        /// </summary>
        public static void Clean()
        {
            foreach (var request in running.ToArray())
            {
                request.Cancel();
            }
            running.Clear();
        }
    }
}
