/*
 * Loads secret box, drop and drop-group master rows into memory once, at construction, and answers
 * most lookups by filtering those arrays. Ticket and hero lookups instead query the connection on
 * every call. Time filters treat both time_start and time_end as inclusive.
 */
using Sisters;
using System.Data;
using System.Linq;
using System.Collections.Generic;

namespace DataStorageImplements
{
    public class SecretBoxMasterRepositorySqlite : DataStorage.ISecretBoxMasterRepository
    {
        private IDbConnection conn;

        private SecretBoxMaster[] secretBoxMasters;
        private SecretBoxDropMaster[] secretBoxDropMasters;
        private SecretBoxDropGroupMaster[] secretBoxDropGroupMasters;

        public SecretBoxMasterRepositorySqlite(IDbConnection conn)
        {
            this.conn = conn;

            secretBoxMasters = SecretBoxMaster.LoadAll(conn, string.Empty).ToArray();
            secretBoxDropMasters = SecretBoxDropMaster.LoadAll(conn, string.Empty).ToArray();
            secretBoxDropGroupMasters = SecretBoxDropGroupMaster.LoadAll(conn, string.Empty).ToArray();
        }

        public IEnumerable<SecretBoxMaster> GetSecretBoxMasters(long time)
        {
            // Both bounds are inclusive: with time_start 100 and time_end 200, times 100 and 200
            // match but 201 does not.
            return secretBoxMasters.Where(t => {
                if (time < t.time_start) { return false; }
                if (t.time_end < time) { return false; }

                return true;
            }).ToArray();
        }

        public SecretBoxMaster GetSecretBoxMaster(long time, int secretBoxMId)
        {
            var res = secretBoxMasters.Where(t => {
                if (time < t.time_start) { return false; }
                if (t.time_end < time) { return false; }
                if (t.secret_box_m_id != secretBoxMId) { return false; }

                return true;
            }).ToArray();

            // If no row matches, indexing throws IndexOutOfRangeException. If several rows match,
            // the first in load order is returned.
            return res[0];
        }

        public IEnumerable<SecretBoxDropGroupMaster> GetSecretBoxDropGroupMasters(int secretBoxMId)
        {
            return secretBoxDropGroupMasters.Where(t => {
                if (secretBoxMId != t.secret_box_m_id) { return false; }

                return true;
            }).ToArray();
        }

        public SecretBoxTicketMaster GetSecretBoxTicketMaster(int secretBoxMId)
        {
            // Queries the connection with the integer id in the filter. Only the first row is
            // returned, or null when none exists.
            foreach (var m in SecretBoxTicketMaster.LoadAll(conn, string.Format("secret_box_m_id = {0}", secretBoxMId)))
            {
                return m;
            }
            return null;
        }

        public IEnumerable<SecretBoxDropMaster> GetSecretBoxDropMasters(int secretBoxMId)
        {
            return secretBoxDropMasters.Where(t => {
                if (secretBoxMId != t.secret_box_m_id) { return false; }

                return true;
            }).ToArray();
        }

        public IEnumerable<SecretBoxDropMaster> GetSecretBoxDropMastersSort(int secretBoxMId)
        {
            return secretBoxDropMasters.Where(t => {
                // Rows with sort 0 are left out of this ordered list. The rest are returned in
                // ascending sort order.
                if (t.sort == 0) { return false; }
                if (secretBoxMId != t.secret_box_m_id) { return false; }

                return true;
            }).OrderBy(s => s.sort).ToArray();

        }

        public IEnumerable<HeroMaster> GetSecretBoxDropMasterHerosByRarity(int secretBoxMId, int rarity)
        {
            // Gathers hero ids from this box's drop rows. Duplicates are harmless because they are
            // only tested with Contains.
            var heroIds = new List<int>();
            foreach (var m in GetSecretBoxDropMasters(secretBoxMId))
            {
                heroIds.Add(m.hero_m_id);
            }

            // Loads every hero row from the connection on each call, then keeps those with the
            // requested rarity whose id appears among the box's drops.
            return HeroMaster.LoadAll(conn, string.Empty).Where(t => {
                if (t.rarity != rarity) { return false; }
                if (!heroIds.Contains(t.hero_m_id)) { return false; }

                return true;
            }).ToArray();
        }
    }
}
