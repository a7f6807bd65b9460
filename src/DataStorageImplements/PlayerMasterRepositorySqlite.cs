/*
 * Queries person title, person level and high-quality device rows through the stored connection on
 * each call, returning the first row found or null.
 */
using System;
using System.Data;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
	internal class PlayerMasterRepositorySqlite : IPlayerMasterRepository
	{
		IDbConnection conn;
		public PlayerMasterRepositorySqlite (IDbConnection conn)
		{
			this.conn = conn;
		}

		#region IPlayerMasterRepository implementation

        public PersonTitleMaster GetPersonTitleMaster(int title_m_id)
		{
			foreach (var row in PersonTitleMaster.LoadAll(conn, string.Format("id = {0}", title_m_id))) {
				return row;
			}
			return null;
		}

        public PersonLevelMaster GetPersonLevelMaster(int level)
		{
			foreach (var row in PersonLevelMaster.LoadAll(conn, string.Format("level = {0}", level))) {
				return row;
			}
			return null;
		}

        public HighQualityModeDeviceMaster GetHighQualityModeDeviceMaster(string device_name)
		{
			// A null name is treated as empty, and single quotes are doubled so that a'b becomes
			// a''b and stays inside the quoted SQL literal.
			var escapedName = (device_name ?? string.Empty).Replace("'", "''");
			foreach (var row in HighQualityModeDeviceMaster.LoadAll(conn, string.Format("device_name = '{0}'", escapedName))) {
				return row;
			}
			return null;
		}

		#endregion


	}
}
