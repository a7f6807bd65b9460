/*
 * Loads battle_npc_m rows into read-only NPC profiles with twelve columns, all integers except the
 * name. LoadAll streams them from the caller's connection in column order, and ToString prints
 * every field.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class BattleNPCMaster
    {
        /// <summary>
        /// Only name, at ordinal 2, is text. The ordinals in LoadAll must stay aligned with this
        /// column list.
        /// </summary>
        const string SELECT_STMT = "SELECT battle_npc_id, campaign_category_id, name, level, icon_hero_m_id, title_m_id, civilization_m_id, civilization_level, civilization_age, tier_class_m_id, deck_pack_m_id, technology_pack_id FROM battle_npc_m";
        /// <summary>
        /// 攻城戦NPC ID
        /// </summary>
        public readonly int battle_npc_id;

        /// <summary>
        /// キャンペーンカテゴリID
        /// </summary>
        public readonly int campaign_category_id;

        /// <summary>
        /// プレイヤー名
        /// </summary>
        public readonly string name;

        /// <summary>
        /// プレイヤーレベル
        /// </summary>
        public readonly int level;

        /// <summary>
        /// アイコン英雄
        /// </summary>
        public readonly int icon_hero_m_id;

        /// <summary>
        /// 未装備称号
        /// </summary>
        public readonly int title_m_id;

        /// <summary>
        /// 選択文化圏
        /// </summary>
        public readonly int civilization_m_id;

        /// <summary>
        /// 文化圏レベル
        /// </summary>
        public readonly int civilization_level;

        /// <summary>
        /// 文化圏時代
        /// </summary>
        public readonly int civilization_age;

        /// <summary>
        /// 文化圏TierクラスマスタID
        /// </summary>
        public readonly int tier_class_m_id;

        /// <summary>
        /// 英雄編成パックID
        /// </summary>
        public readonly int deck_pack_m_id;

        /// <summary>
        /// 技術設定パックID
        /// </summary>
        public readonly int technology_pack_id;

        /// <summary>
        /// The id fields are kept as bare integers, and this class resolves none of them.
        /// </summary>
        public BattleNPCMaster(int battle_npc_id, int campaign_category_id, string name, int level, int icon_hero_m_id, int title_m_id, int civilization_m_id, int civilization_level, int civilization_age, int tier_class_m_id, int deck_pack_m_id, int technology_pack_id)
        {
            this.battle_npc_id = battle_npc_id;
            this.campaign_category_id = campaign_category_id;
            this.name = name;
            this.level = level;
            this.icon_hero_m_id = icon_hero_m_id;
            this.title_m_id = title_m_id;
            this.civilization_m_id = civilization_m_id;
            this.civilization_level = civilization_level;
            this.civilization_age = civilization_age;
            this.tier_class_m_id = tier_class_m_id;
            this.deck_pack_m_id = deck_pack_m_id;
            this.technology_pack_id = technology_pack_id;
        }

        /// <summary>
        /// The SELECT runs when enumeration starts, so the caller's connection must still be open
        /// then. For example, the whereClause "campaign_category_id = 1" yields only the rows with
        /// that category id, in database order.
        /// </summary>
        public static IEnumerable<BattleNPCMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (var command = conn.CreateCommand())
            {
                // Any non-empty string, even whitespace, is treated as a condition and placed
                // after WHERE.
                if(whereClause != string.Empty)
                {
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                // The reader is disposed before the command when enumeration ends or is abandoned.
                using(var reader = command.ExecuteReader())
                {
                    // Ordinals 0 to 11 feed the constructor in parameter order. name comes from
                    // GetString(2), and the rest, including civilization_level and
                    // civilization_age, are 32-bit integers.
                    while (reader.Read())
                        yield return new BattleNPCMaster(reader.GetInt32(0), reader.GetInt32(1), reader.GetString(2), reader.GetInt32(3), reader.GetInt32(4), reader.GetInt32(5), reader.GetInt32(6), reader.GetInt32(7), reader.GetInt32(8), reader.GetInt32(9), reader.GetInt32(10), reader.GetInt32(11));
                }
            }
        }

        public override string ToString()
        {
            // Uses the untranslated name, because this class has no property that passes name
            // through Localizer.Translate.
            return "BattleNPCMaster(battle_npc_id=" + battle_npc_id + ", campaign_category_id=" + campaign_category_id + ", name=" + name + ", level=" + level + ", icon_hero_m_id=" + icon_hero_m_id + ", title_m_id=" + title_m_id + ", civilization_m_id=" + civilization_m_id + ", civilization_level=" + civilization_level + ", civilization_age=" + civilization_age + ", tier_class_m_id=" + tier_class_m_id + ", deck_pack_m_id=" + deck_pack_m_id + ", technology_pack_id=" + technology_pack_id + ")";
        }
    }
}
