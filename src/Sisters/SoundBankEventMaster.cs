/*
 * Reads sound_bank_event_m rows into immutable objects that link a platform and event name to a
 * bank path and an event id. The table has no id column, so each object carries only these four
 * values. LoadAll yields them lazily as the reader on the caller's connection advances.
 */
using System.Collections.Generic;
using System.Data;

namespace Sisters
{
	public class SoundBankEventMaster
	{

		private const string SELECT_STMT = "SELECT platform, event_name, bank_path, event_id FROM sound_bank_event_m";

		public readonly PlatformType platform;
		public readonly string event_name;
		public readonly string bank_path;
		public readonly int event_id;

		public SoundBankEventMaster(PlatformType platform, string event_name, string bank_path, int event_id)
		{
			this.platform = platform;
			this.event_name = event_name;
			this.bank_path = bank_path;
			this.event_id = event_id;
		}

		static public IEnumerable<SoundBankEventMaster> LoadAll(IDbConnection conn, string whereClause = "")
		{
			using (var command = conn.CreateCommand())
			{
				if(whereClause != string.Empty){
					command.CommandText = "SELECT platform, event_name, bank_path, event_id FROM sound_bank_event_m WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				} 

				using (var reader = command.ExecuteReader()) {
					while (reader.Read())
					{
						// Ordinals follow SELECT order: platform at 0 is cast to PlatformType
						// without a range check, the two strings are at 1 and 2, and event_id is
						// at 3.
						yield return new SoundBankEventMaster(
							(PlatformType)reader.GetInt32(0),
							reader.GetString(1),
							reader.GetString(2),
							reader.GetInt32(3)
						);
					}
				}
			}
		}

		public override string ToString()
		{
			return "" + "SoundBankEventMaster(platform=" + platform + ", event_name=" + event_name + ", bank_path=" + bank_path + ", event_id=" + event_id + ")";
		}

	}

}
