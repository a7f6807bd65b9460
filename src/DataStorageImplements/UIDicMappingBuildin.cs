using DataStorage;

namespace DataStorageImplements
{
    /// <summary>
    /// The mapping used before the master database is loaded: it holds the rows that the screens shown before then
    /// read (the inquiry types, as in the master's ui_dic_mapping_m), and each key is looked up in the dictionary
    /// under its own name.
    /// </summary>
    public class UIDicMappingBuildin : IUIDicMapping
    {
        private static readonly string[] Rows = { "HELP_INQUIRY_TYPE_1", "HELP_INQUIRY_TYPE_2" };

        public string Get(string key)
        {
            return Localizer.Translate(key);
        }

        public bool Contains(string key)
        {
            return System.Array.IndexOf(Rows, key) >= 0;
        }
    }
}
