/*
 * Loads alliance_activity_m rows as AllianceActivityMaster objects through a lazy LoadAll that
 * queries on each enumeration. The second partial part exposes a translated message for display.
 */
namespace Sisters
{
  using System.Data;

  public partial class AllianceActivityMaster
  {
    private const string SELECT_STMT = "SELECT activity_id, activity_message FROM alliance_activity_m";

    public readonly AllianceActivity activity_id;
    public readonly string activity_message;

    public AllianceActivityMaster(AllianceActivity activity_id, string activity_message)
    {
      this.activity_id = activity_id;
      this.activity_message = activity_message;
    }

    public static System.Collections.Generic.IEnumerable<AllianceActivityMaster> LoadAll(IDbConnection conn, string whereClause = "")
    {
      using (IDbCommand command = conn.CreateCommand())
      {
        // A non-empty whereClause is appended as raw SQL after " WHERE ".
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
            // activity_id is cast from the int column to AllianceActivity without validation.
            yield return new AllianceActivityMaster(
                (AllianceActivity)reader.GetInt32(0),
                reader.GetString(1));
          }
        }
      }
    }

    public override string ToString()
    {
      return "AllianceActivityMaster(" +
        "activity_id=" + this.activity_id + ", " +
        "activity_message=" + this.activity_message +
        ")";
    }
  }

  public partial class AllianceActivityMaster
  {
    /// <summary>
    /// The raw message is translated on every read; the result is not cached.
    /// </summary>
    public string ActivityMessage { get { return Localizer.Translate(this.activity_message); } }
  }
}
