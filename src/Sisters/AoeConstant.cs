/*
 * Loads aoe_constant rows as key–integer pairs through a lazy LoadAll with an optional raw WHERE
 * condition.
 */
namespace Sisters
{
  using System.Data;

  public class AoeConstant
  {
    /// <summary>
    /// Each row is one named constant whose value is always read as a 32-bit integer.
    /// </summary>
    private const string SELECT_STMT = "SELECT constant_key, constant_value FROM aoe_constant";

    public readonly string constant_key;
    public readonly int constant_value;

    public AoeConstant(string constant_key, int constant_value)
    {
      this.constant_key = constant_key;
      this.constant_value = constant_value;
    }

    /// <summary>
    /// The query runs when enumeration starts and again on every new enumeration, so the connection
    /// must stay open throughout.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<AoeConstant> LoadAll(IDbConnection conn, string whereClause = "")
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
          while (reader.Read())
          {
            yield return new AoeConstant(
                reader.GetString(0),
                reader.GetInt32(1));
          }
        }
      }
    }

    public override string ToString()
    {
      return "AoeConstant(" +
        "constant_key=" + this.constant_key + ", " +
        "constant_value=" + this.constant_value +
        ")";
    }
  }
}
