/*
 * Looks up sound bank rows for an event name, limited to the platform fixed at construction,
 * querying the connection on every call.
 */
using System.Data;
using System.Collections.Generic;

namespace DataStorageImplements
{
    internal class SoundMasterRepositorySqlite : DataStorage.ISoundMasterRepository
    {
        public SoundMasterRepositorySqlite(IDbConnection conn, int platform)
        {
            this.conn = conn;
            this.platform = platform;
        }

        public IEnumerable<Sisters.SoundBankEventMaster> GetSoundBanksByEvent(string e)
        {
            // Doubles embedded quotes so the name stays inside the quoted literal, so a"b becomes
            // a""b. A null name passes through, and string.Format renders it as empty text.
            var escaped = e == null ? null : e.Replace("\"", "\"\"");
            return Sisters.SoundBankEventMaster.LoadAll(conn, string.Format("platform = {0} AND event_name = \"{1}\"", platform, escaped));
        }

        private IDbConnection conn;
        private int platform;
    }
}
