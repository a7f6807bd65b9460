/*
 * Loads sns_share_word_m rows, each a share type with its default wording, and exposes that
 * wording through a translated property. LoadAll yields one object per row lazily from a reader on
 * the caller's connection.
 */
using System.Collections.Generic;
using System.Data;

namespace Sisters
{
	public class SnsShareWordMaster
	{

		private const string SELECT_STMT = "SELECT id, share_type, share_default_word FROM sns_share_word_m";

		public readonly int id;
		public readonly SnsShareType share_type;
		/// <summary>
		/// Raw stored text as read by GetString; use ShareDefaultWord for the translated form.
		/// </summary>
		public readonly string share_default_word;

		public SnsShareWordMaster(int id, SnsShareType share_type, string share_default_word)
		{
			this.id = id;
			this.share_type = share_type;
			this.share_default_word = share_default_word;
		}

		static public IEnumerable<SnsShareWordMaster> LoadAll(IDbConnection conn, string whereClause = "")
		{
			using (var command = conn.CreateCommand())
			{
				if(whereClause != string.Empty){
					command.CommandText = "SELECT id, share_type, share_default_word FROM sns_share_word_m WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				} 

				using (var reader = command.ExecuteReader()) {
					while (reader.Read())
					{
						yield return new SnsShareWordMaster(
							reader.GetInt32(0),
							(SnsShareType)reader.GetInt32(1),
							reader.GetString(2)
						);
					}
				}
			}
		}

		public override string ToString()
		{
			return "" + "SnsShareWordMaster(id=" + id + ", share_type=" + share_type + ", share_default_word=" + share_default_word + ")";
		}

		/// <summary>
		/// Calls Localizer.Translate on every access rather than caching, so the result follows
		/// whatever Localizer returns at that moment.
		/// </summary>
		public string ShareDefaultWord {
			get { return Localizer.Translate( share_default_word ); }
		}

	}

}
