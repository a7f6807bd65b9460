/*
 * Loads device names from high_quality_mode_device_m, one immutable object per row, using the same
 * lazily enumerated query pattern as the other master loaders here.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;
    
    public class HighQualityModeDeviceMaster
    {
        private const string SELECT_STMT = "SELECT device_name FROM high_quality_mode_device_m";
        
        public readonly string device_name;
        
        public HighQualityModeDeviceMaster(string device_name)
        {
            this.device_name = device_name;
        }
        
        /// <summary>
        /// As an iterator, this method creates the command and reader on the first MoveNext. It
        /// disposes them when enumeration ends or the enumerator is disposed, so conn must stay
        /// open until then.
        /// </summary>
        public static IEnumerable<HighQualityModeDeviceMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // if clause is empty, execute as no parameter query.
                if (whereClause != string.Empty)
                {
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A NULL device_name becomes a null field rather than a failed GetString
                        // call, and ToString then prints it as empty text.
                        yield return new HighQualityModeDeviceMaster(
                            reader.IsDBNull(0) ? null : reader.GetString(0));
                    }
                }
            }
        }
        
        public override string ToString()
        {
            return "HighQualityModeDeviceMaster" 
                + "(device_name="
                + device_name
                + ")";
        }
    }
}
