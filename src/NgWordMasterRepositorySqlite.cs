/*
 * Caches the forbidden-word table and checks text against it by case-insensitive substring
 * matching.
 */
using DataStorage;
using System.Data;
using System.Linq;
using Sisters;

public class NgWordMasterRepositorySqlite : INgWordMasterRepository
{
	NgWordMaster[] ngWordMasters;

	public NgWordMasterRepositorySqlite (IDbConnection conn)
	{
		ngWordMasters = NgWordMaster
			.LoadAll (conn, string.Empty)
			.ToArray ();
	}

    public NgWordMaster[] NgWordMasters
	{
		get{ 
			return ngWordMasters;
		}
	}
	public bool Contains (string word)
	{
		foreach (var ngw in ngWordMasters) {
			// Substring match: an entry "abc" flags "xABCx". The first hit returns true.
			if (word.ToLower().Contains (ngw.word.ToLower())) {
				return true;
			}
		}
		return false;
	}

}
