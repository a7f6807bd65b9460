/*
 * Loads every tier-class row once at construction and answers each lookup by id from that
 * in-memory array, without touching the connection again.
 */
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
    public class TireMasterRepositorySqlite : ITireMasterRepository
    {
        private TierClassesMaster[] tireClassesMasters;

        public TireMasterRepositorySqlite(IDbConnection conn)
        {
            this.tireClassesMasters = TierClassesMaster.LoadAll(conn, string.Empty).ToArray();
        }

        public TierClassesMaster GetTireClassesMaster(int id)
        {
            // Linear scan of the cached array; yields the default value when no row has the id.
            return this.tireClassesMasters.FirstOrDefault(tier => tier.id == id);
        }
    }
}
