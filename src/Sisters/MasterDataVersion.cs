/*
 * Reads the masterdata_version table into immutable objects that pair an id with a version that
 * may be absent. LoadAll yields one object per row lazily once the result is enumerated.
 */
namespace Sisters
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    
    public class MasterDataVersion
    {
        private const string SELECT_STMT = "SELECT id, version FROM masterdata_version";
        
        public readonly int id;
        
        /// <summary>
        /// This is nullable because the column can be NULL. A NULL row leaves HasValue false
        /// instead of defaulting to 0, so callers can tell a missing version from version zero.
        /// </summary>
        public readonly Nullable<int> version;
        
        public MasterDataVersion(
                int id, 
                Nullable<int> version)
        {
            this.id = id;
            this.version = version;
        }
        
        public static IEnumerable<MasterDataVersion> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // Only the version column is guarded with IsDBNull. The explicit cast to
                        // Nullable<int> gives the conditional expression one type for both
                        // branches.
                        yield return new MasterDataVersion(
                            reader.GetInt32(0),
                            reader.IsDBNull(1) ? (Nullable<int>)null : reader.GetInt32(1));
                    }
                }
            }
        }
        
        public override string ToString()
        {
            return "MasterDataVersion" 
                + "(id="
                + id
                + ", version="
                + version
                + ")";
        }
    }
}
