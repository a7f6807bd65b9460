/*
 * Loads all share-word rows once, at construction, and serves lookups by id from memory.
 */
using System.Linq;
using System.Data;
using Sisters;

public class SnsShareWordMasterRepositorySqlite : DataStorage.ISnsShareWordMasterRepository
{

    public SnsShareWordMasterRepositorySqlite(IDbConnection conn)
    {
        this.conn = conn;

        snsShareWordMasters = SnsShareWordMaster.LoadAll(conn, string.Empty).ToArray();
    }

    public SnsShareWordMaster GetSnsShareWordMaster(int id)
    {
        // Returns null when no id matches. With repeated ids, the first in load order wins.
        return snsShareWordMasters.FirstOrDefault(t => t.id == id);
    }


    private IDbConnection conn;

    private SnsShareWordMaster[] snsShareWordMasters;
}
