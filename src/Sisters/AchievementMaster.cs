/*
 * Turns achievement_m rows into immutable AchievementMaster objects. LoadAll runs a fixed SELECT,
 * optionally with a caller-supplied condition, and yields one object per row read by column
 * position; ToString prints every field.
 */
namespace Sisters
{
  using System.Data;

  public class AchievementMaster
  {
    /// <summary>
    /// The column order here must match the ordinals read in LoadAll, because values are read by
    /// position, not by name.
    /// </summary>
    private const string SELECT_STMT = "SELECT achievement_m_id, achievement_type, custom_value, incremental_value, google_play_id, game_center_id FROM achievement_m";

    public readonly int achievement_m_id;
    public readonly AchievementType achievement_type;
    public readonly int custom_value;
    public readonly int incremental_value;
    public readonly string google_play_id;
    public readonly string game_center_id;

    public AchievementMaster(int achievement_m_id, AchievementType achievement_type, int custom_value, int incremental_value, string google_play_id, string game_center_id)
    {
      this.achievement_m_id = achievement_m_id;
      this.achievement_type = achievement_type;
      this.custom_value = custom_value;
      this.incremental_value = incremental_value;
      this.google_play_id = google_play_id;
      this.game_center_id = game_center_id;
    }

    /// <summary>
    /// This is a lazy iterator: the query runs when enumeration starts and again on each new
    /// enumeration, so the connection must stay open until iteration ends. The command and reader
    /// are disposed when the loop finishes or the enumerator is disposed.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<AchievementMaster> LoadAll(IDbConnection conn, string whereClause = "")
    {
      using (IDbCommand command = conn.CreateCommand())
      {
        // An empty string means no filter; any other text is appended verbatim after " WHERE ".
        if (whereClause != string.Empty)
        {
          command.CommandText = SELECT_STMT + " WHERE " + whereClause;
        } else
        {
          command.CommandText = SELECT_STMT;
        }

        using (IDataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            // The second column is stored as an int and cast to AchievementType without any range
            // check.
            yield return new AchievementMaster(
                reader.GetInt32(0),
                (AchievementType)reader.GetInt32(1),
                reader.GetInt32(2),
                reader.GetInt32(3),
                reader.GetString(4),
                reader.GetString(5));
          }
        }
      }
    }

    public override string ToString()
    {
      return "AchievementMaster(" +
        "achievement_m_id=" + this.achievement_m_id + ", " +
        "achievement_type=" + this.achievement_type + ", " +
        "custom_value=" + this.custom_value + ", " +
        "incremental_value=" + this.incremental_value + ", " +
        "google_play_id=" + this.google_play_id + ", " +
        "game_center_id=" + this.game_center_id +
        ")";
    }
  }
}
