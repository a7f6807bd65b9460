/*
 * Reads top message rows through the connection on every call, either all of them or one by id,
 * with nothing cached.
 */
using System.Collections.Generic;
using DataStorage;
using Sisters;
using System.Data;

public class TopMessageMasterRepositorySqlite : ITopMessageMasterRepository
{
	private IDbConnection conn;

	public TopMessageMasterRepositorySqlite(IDbConnection conn)
	{
		this.conn = conn;
	}
	public IEnumerable<TopMessageMaster> GetAllTopMessageMasters()
	{
		return TopMessageMaster.LoadAll(this.conn, string.Empty);
	}
	
	public TopMessageMaster GetTopMessageMasterById(int id)
	{
		var topMessageMasters = TopMessageMaster.LoadAll(this.conn, string.Format("id = {0}", id));

		foreach (var topMessageMaster in topMessageMasters)
		{
			// Returns the first row the id filter yields, or null when the id is absent.
			return topMessageMaster;
		}
		return null;
	}
}
