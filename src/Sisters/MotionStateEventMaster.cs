/*
 * Loads motion_state_event_m rows into immutable objects, each describing one timed event. Every
 * event has an id, a type string, a time value and a function name, plus optional effect types, an
 * asset path, a node name, and position, scale and rotation components. LoadAll reads 21 columns
 * by ordinal in the order of SELECT_STMT and maps SQL NULL to null for every column except id,
 * type, time and function_name. ToString lists all fields and prints null ones as empty text.
 */
namespace Sisters
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    
    public class MotionStateEventMaster
    {
        /// <summary>
        /// The column order here fixes ordinals 0 to 20 used in LoadAll. Inserting or reordering a
        /// column shifts every later read, so both places must change together.
        /// </summary>
        private const string SELECT_STMT = "SELECT id, type, time, function_name, extra, effect_type, is_weapon_effect, throw_effect_type, asset_path, node_name, position_x, position_y, position_z, scale_x, scale_y, scale_z, rotate_x, rotate_y, rotate_z, rotate_w, event_name FROM motion_state_event_m";
        
        public readonly int id;
        
        /// <summary>
        /// This keeps the raw text of the type column as a string rather than parsing it.
        /// </summary>
        public readonly string type;
        
        /// <summary>
        /// This is not nullable: it is read with GetFloat and no NULL check, so every row is
        /// expected to have a time.
        /// </summary>
        public readonly float time;
        
        public readonly string function_name;
        
        public readonly string extra;
        
        /// <summary>
        /// This is kept as a raw nullable int and is not cast to an enum, unlike the typed fields
        /// in other masters.
        /// </summary>
        public readonly Nullable<int> effect_type;
        
        /// <summary>
        /// This is read with GetBoolean. A null value means the column was NULL, which callers must
        /// distinguish from false.
        /// </summary>
        public readonly Nullable<bool> is_weapon_effect;
        
        public readonly Nullable<int> throw_effect_type;
        
        public readonly string asset_path;
        
        public readonly string node_name;
        
        /// <summary>
        /// Each of the three position components is nullable on its own, so a row may set some axes
        /// and leave others null. Consumers must check each one.
        /// </summary>
        public readonly Nullable<float> position_x;
        
        public readonly Nullable<float> position_y;
        
        public readonly Nullable<float> position_z;
        
        public readonly Nullable<float> scale_x;
        
        public readonly Nullable<float> scale_y;
        
        public readonly Nullable<float> scale_z;
        
        /// <summary>
        /// Rotation has four components, x, y, z and w, and like position and scale each one is
        /// independently nullable.
        /// </summary>
        public readonly Nullable<float> rotate_x;
        
        public readonly Nullable<float> rotate_y;
        
        public readonly Nullable<float> rotate_z;
        
        public readonly Nullable<float> rotate_w;
        
        public readonly string event_name;
        
        public MotionStateEventMaster(
                int id, 
                string type, 
                float time, 
                string function_name, 
                string extra, 
                Nullable<int> effect_type, 
                Nullable<bool> is_weapon_effect, 
                Nullable<int> throw_effect_type, 
                string asset_path, 
                string node_name, 
                Nullable<float> position_x, 
                Nullable<float> position_y, 
                Nullable<float> position_z, 
                Nullable<float> scale_x, 
                Nullable<float> scale_y, 
                Nullable<float> scale_z, 
                Nullable<float> rotate_x, 
                Nullable<float> rotate_y, 
                Nullable<float> rotate_z, 
                Nullable<float> rotate_w, 
                string event_name)
        {
            this.id = id;
            this.type = type;
            this.time = time;
            this.function_name = function_name;
            this.extra = extra;
            this.effect_type = effect_type;
            this.is_weapon_effect = is_weapon_effect;
            this.throw_effect_type = throw_effect_type;
            this.asset_path = asset_path;
            this.node_name = node_name;
            this.position_x = position_x;
            this.position_y = position_y;
            this.position_z = position_z;
            this.scale_x = scale_x;
            this.scale_y = scale_y;
            this.scale_z = scale_z;
            this.rotate_x = rotate_x;
            this.rotate_y = rotate_y;
            this.rotate_z = rotate_z;
            this.rotate_w = rotate_w;
            this.event_name = event_name;
        }
        
        /// <summary>
        /// Because this is an iterator, ExecuteReader runs on the first MoveNext and the reader
        /// stays open while the caller consumes objects. conn must remain open until enumeration
        /// finishes or the enumerator is disposed.
        /// </summary>
        public static IEnumerable<MotionStateEventMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // Ordinals 1 and 3 use GetString and ordinal 2 uses GetFloat, all without
                        // IsDBNull, so type, function_name and time must be present. Ordinals 4 to
                        // 20 are each guarded and yield null strings or empty Nullable values when
                        // the column is NULL.
                        yield return new MotionStateEventMaster(
                            reader.GetInt32(0),
                            reader.GetString(1),
                            reader.GetFloat(2),
                            reader.GetString(3),
                            reader.IsDBNull(4) ? null : reader.GetString(4),
                            reader.IsDBNull(5) ? (Nullable<int>)null : reader.GetInt32(5),
                            reader.IsDBNull(6) ? (Nullable<bool>)null : reader.GetBoolean(6),
                            reader.IsDBNull(7) ? (Nullable<int>)null : reader.GetInt32(7),
                            reader.IsDBNull(8) ? null : reader.GetString(8),
                            reader.IsDBNull(9) ? null : reader.GetString(9),
                            reader.IsDBNull(10) ? (Nullable<float>)null : reader.GetFloat(10),
                            reader.IsDBNull(11) ? (Nullable<float>)null : reader.GetFloat(11),
                            reader.IsDBNull(12) ? (Nullable<float>)null : reader.GetFloat(12),
                            reader.IsDBNull(13) ? (Nullable<float>)null : reader.GetFloat(13),
                            reader.IsDBNull(14) ? (Nullable<float>)null : reader.GetFloat(14),
                            reader.IsDBNull(15) ? (Nullable<float>)null : reader.GetFloat(15),
                            reader.IsDBNull(16) ? (Nullable<float>)null : reader.GetFloat(16),
                            reader.IsDBNull(17) ? (Nullable<float>)null : reader.GetFloat(17),
                            reader.IsDBNull(18) ? (Nullable<float>)null : reader.GetFloat(18),
                            reader.IsDBNull(19) ? (Nullable<float>)null : reader.GetFloat(19),
                            reader.IsDBNull(20) ? null : reader.GetString(20));
                    }
                }
            }
        }
        
        /// <summary>
        /// String concatenation turns null strings and empty Nullable values into empty text, so a
        /// missing field appears as "extra=," rather than "null". Float values are formatted with
        /// the current culture.
        /// </summary>
        public override string ToString()
        {
            return "MotionStateEventMaster" 
                + "(id="
                + id
                + ", type="
                + type
                + ", time="
                + time
                + ", function_name="
                + function_name
                + ", extra="
                + extra
                + ", effect_type="
                + effect_type
                + ", is_weapon_effect="
                + is_weapon_effect
                + ", throw_effect_type="
                + throw_effect_type
                + ", asset_path="
                + asset_path
                + ", node_name="
                + node_name
                + ", position_x="
                + position_x
                + ", position_y="
                + position_y
                + ", position_z="
                + position_z
                + ", scale_x="
                + scale_x
                + ", scale_y="
                + scale_y
                + ", scale_z="
                + scale_z
                + ", rotate_x="
                + rotate_x
                + ", rotate_y="
                + rotate_y
                + ", rotate_z="
                + rotate_z
                + ", rotate_w="
                + rotate_w
                + ", event_name="
                + event_name
                + ")";
        }
    }
}
