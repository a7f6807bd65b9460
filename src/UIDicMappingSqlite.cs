/*
 * Loads the UI key mapping table once and resolves a UI key to its dictionary key by a linear scan
 * of that array.
 */
using System.Linq;
using DataStorage;
using Sisters;

public class UIDicMappingSqlite : IUIDicMapping
{
    private UiDicMappingMaster[] uiDicMappingMaster;

    public UIDicMappingSqlite(System.Data.IDbConnection conn)
	{
        uiDicMappingMaster = UiDicMappingMaster.LoadAll(conn, string.Empty).ToArray();
	}

    public string Get(string key)
    {
        var t = this.uiDicMappingMaster.FirstOrDefault(a => a.ui_key == key);

        // Callers cannot tell an unmapped key from one whose DicKey is empty; Contains makes that
        // check.
        if(t==null)
            return string.Empty;

        return t.DicKey;
    }

    public bool Contains(string key)
    {
        var t = this.uiDicMappingMaster.FirstOrDefault(a => a.ui_key == key);

        return t != null;
    }
}
