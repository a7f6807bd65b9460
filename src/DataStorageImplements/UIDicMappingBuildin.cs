using DataStorage;

namespace DataStorageImplements
{
    /// <summary>
    /// The mapping used before the master database is loaded: it holds no rows of its own, so
    /// each key is looked up in the dictionary under its own name.
    /// </summary>
    public class UIDicMappingBuildin : IUIDicMapping
    {
        public string Get(string key)
        {
            return Localizer.Translate(key);
        }

        public bool Contains(string key)
        {
            return false;
        }
    }
}
