using System.Collections.Generic;

namespace GameLib
{
    /// <summary>
    /// Objects kept by key for the whole run of the application, across scene changes.
    /// </summary>
    public class ApplicationCache
    {
        static readonly ApplicationCache instance = new ApplicationCache();
        readonly Dictionary<string, object> entries = new Dictionary<string, object>();

        public static ApplicationCache Instance
        {
            get { return instance; }
        }

        public bool Contains(string key)
        {
            return entries.ContainsKey(key);
        }

        public void Set(string key, object value)
        {
            entries[key] = value;
        }

        public T Get<T>(string key)
        {
            return (T)entries[key];
        }
    }
}
