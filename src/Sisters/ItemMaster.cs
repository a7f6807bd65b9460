/*
 * Loads item definitions from item_m into immutable objects and exposes them through properties,
 * three of which pass the stored text through Localizer.Translate. The raw fields keep what the
 * table holds, while Name, Description and UseMessage return the translated form, computed on
 * every access. LoadAll follows the shared pattern: build the SELECT, optionally add a WHERE
 * condition, and yield one object per row lazily.
 */
namespace Sisters
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    
    public class ItemMaster
    {
        private const string SELECT_STMT = "SELECT item_m_id, name, effect_type, effect_value, graphic, atlas, description, use_message FROM item_m";
        
        public readonly int item_m_id;
        
        public readonly string name;
        
        public readonly ItemEffectType effect_type;
        
        public readonly int effect_value;
        
        public readonly string graphic;
        
        public readonly AtlasType atlas;
        
        public readonly string description;
        
        public readonly string use_message;
        
        public ItemMaster(
                int item_m_id, 
                string name, 
                ItemEffectType effect_type, 
                int effect_value, 
                string graphic, 
                AtlasType atlas, 
                string description, 
                string use_message)
        {
            this.item_m_id = item_m_id;
            this.name = name;
            this.effect_type = effect_type;
            this.effect_value = effect_value;
            this.graphic = graphic;
            this.atlas = atlas;
            this.description = description;
            this.use_message = use_message;
        }
        
        /// <summary>
        /// For example, a whereClause of "effect_type = 1" makes the command text end in FROM
        /// item_m WHERE effect_type = 1.
        /// </summary>
        public static IEnumerable<ItemMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // Ordinals 0 to 7 match the eight columns in SELECT_STMT. The two enum
                        // casts accept any stored integer, and the four string columns are read
                        // without IsDBNull checks, so none of them is expected to be NULL.
                        yield return new ItemMaster(
                            reader.GetInt32(0),
                            reader.GetString(1),
                            (ItemEffectType)reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.GetString(4),
                            (AtlasType)reader.GetInt32(5),
                            reader.GetString(6),
                            reader.GetString(7));
                    }
                }
            }
        }
        
        public override string ToString()
        {
            return "ItemMaster" 
                + "(item_m_id="
                + item_m_id
                + ", name="
                + name
                + ", effect_type="
                + effect_type
                + ", effect_value="
                + effect_value
                + ", graphic="
                + graphic
                + ", atlas="
                + atlas
                + ", description="
                + description
                + ", use_message="
                + use_message
                + ")";
        }

        /// <summary>
        /// Translate is called on each get and the result is not cached, so the value follows
        /// whatever Localizer returns at that moment. The name field stays the untranslated value
        /// that ToString prints.
        /// </summary>
        public string Name { get { return Localizer.Translate(name); } }
        public string Description { get { return Localizer.Translate(description); } }
        public string UseMessage { get { return Localizer.Translate(use_message); } }

        /// <summary>
        /// These are plain pass-through accessors over the readonly fields. The atlas field and the
        /// untranslated strings have no property and are reached through the public fields.
        /// </summary>
        public int ItemMID { get { return item_m_id; } }
        public ItemEffectType Type { get { return effect_type; } }
        public int EffectValue { get { return effect_value; } }
        public string Graphic { get { return graphic; } }
    }
}
