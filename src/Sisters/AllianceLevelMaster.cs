/*
 * Loads alliance_level_m rows, each holding a level, its member cap and the experience it
 * requires, as immutable objects through a lazy, optionally filtered LoadAll.
 */
namespace Sisters
{
  using System.Data;

  public class AllianceLevelMaster
  {
    /// <summary>
    /// Three integer columns, read by position 0 to 2, in this order.
    /// </summary>
    private const string SELECT_STMT = "SELECT level, max_member, need_exp FROM alliance_level_m";

    public readonly int level;
    public readonly int max_member;
    public readonly int need_exp;

    public AllianceLevelMaster(int level, int max_member, int need_exp)
    {
      this.level = level;
      this.max_member = max_member;
      this.need_exp = need_exp;
    }

    /// <summary>
    /// The reader is streamed lazily; rows are read and the connection used only as the caller
    /// iterates.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<AllianceLevelMaster> LoadAll(IDbConnection conn, string whereClause = "")
    {
      using (IDbCommand command = conn.CreateCommand())
      {
        if (whereClause != string.Empty)
        {
          command.CommandText = SELECT_STMT + " WHERE " + whereClause;
        } else
        {
          command.CommandText = SELECT_STMT;
        }

        using (IDataReader reader = command.ExecuteReader())
        {
          // Rows are yielded in whatever order the query returns, since the SELECT has no ORDER
          // BY.
          while (reader.Read())
          {
            yield return new AllianceLevelMaster(
                reader.GetInt32(0),
                reader.GetInt32(1),
                reader.GetInt32(2));
          }
        }
      }
    }

    public override string ToString()
    {
      return "AllianceLevelMaster(" +
        "level=" + this.level + ", " +
        "max_member=" + this.max_member + ", " +
        "need_exp=" + this.need_exp +
        ")";
    }
  }
}
