/*
 * Reads country master rows through the stored connection on every call instead of caching them.
 */
using System.Collections.Generic;
using System.Data;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
	internal class CountryMasterRepositorySqlite : ICountryMasterRepository
	{

		IDbConnection conn;
		public CountryMasterRepositorySqlite (IDbConnection conn)
		{
			this.conn = conn;
		}

		#region ICountryMasterRepository implementation

		public IEnumerable<CountryMaster> GetCountryMasterList()
		{
            return CountryMaster.LoadAll(conn,string.Empty);
		}

        public Sisters.CountryMaster GetCountryMaster(int country_m_id)
		{
			// Builds a clause such as "id = 5" for id 5 and returns the first row yielded, or null
			// if there is none.
			foreach (var row in Sisters.CountryMaster.LoadAll(conn, string.Format("id = {0}", country_m_id))) {
				return row;
			}
			return null;

		}

		#endregion


	}
}
