/*
 * Loads alliance_emblem_m rows as immutable AllianceEmblemMaster objects. LoadAll streams rows
 * lazily with an optional raw WHERE condition, and the second partial part translates name and
 * description on access.
 */
namespace Sisters
{
  using System.Data;

  public partial class AllianceEmblemMaster
  {
    /// <summary>
    /// Columns are read by position in LoadAll, so this order and the reader ordinals must change
    /// together.
    /// </summary>
    private const string SELECT_STMT = "SELECT id, name, description, graphic, obtain_type, alliance_level FROM alliance_emblem_m";

    public readonly int id;
    public readonly string name;
    public readonly string description;
    public readonly string graphic;
    public readonly AllianceEmblemObtainType obtain_type;
    public readonly int alliance_level;

    public AllianceEmblemMaster(int id, string name, string description, string graphic, AllianceEmblemObtainType obtain_type, int alliance_level)
    {
      this.id = id;
      this.name = name;
      this.description = description;
      this.graphic = graphic;
      this.obtain_type = obtain_type;
      this.alliance_level = alliance_level;
    }

    /// <summary>
    /// The query runs only when the result is enumerated and again on each enumeration, so the
    /// connection must remain open while the sequence is consumed.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<AllianceEmblemMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
            // The obtain_type column is an int cast to AllianceEmblemObtainType; no check confirms
            // that the value is defined.
            yield return new AllianceEmblemMaster(
                reader.GetInt32(0),
                reader.GetString(1),
                reader.GetString(2),
                reader.GetString(3),
                (AllianceEmblemObtainType)reader.GetInt32(4),
                reader.GetInt32(5));
          }
        }
      }
    }

    public override string ToString()
    {
      return "AllianceEmblemMaster(" +
        "id=" + this.id + ", " +
        "name=" + this.name + ", " +
        "description=" + this.description + ", " +
        "graphic=" + this.graphic + ", " +
        "obtain_type=" + this.obtain_type + ", " +
        "alliance_level=" + this.alliance_level +
        ")";
    }
  }

  public partial class AllianceEmblemMaster
  {
    /// <summary>
    /// Both properties translate the stored text on every call and cache nothing.
    /// </summary>
    public string Name { get { return Localizer.Translate(this.name); } }
    public string Description { get { return Localizer.Translate(this.description); } }
  }
}
