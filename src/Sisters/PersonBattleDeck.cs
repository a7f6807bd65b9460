/*
 * Holds one saved deck: its id, name, page, favorite flag and the list of PersonBattleDeckDetail
 * slots. The dictionary constructor and Serialize use the same five keys, with the slots going
 * through GetList on reading and SerializeList on writing, so a deck that is written out can be
 * read back.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A saved deck of the player.
    /// </summary>
    [Serializable]
    public class PersonBattleDeck : IDLiteBase
    {
        public long id;
        public string name;
        public int page_id;
        public bool is_favorite;
        /// <summary>
        /// The field constructor keeps the caller's list itself, not a copy.
        /// </summary>
        public List<PersonBattleDeckDetail> hero_list;

        public PersonBattleDeck(long id, string name, int page_id, bool is_favorite, List<PersonBattleDeckDetail> hero_list)
        {
            this.id = id;
            this.name = name;
            this.page_id = page_id;
            this.is_favorite = is_favorite;
            this.hero_list = hero_list;
        }

        public PersonBattleDeck(Dictionary<string, object> dict)
        {
            // id is read as a long with ParseLong, while page_id is an int.
            id = ParseLong(GetItem(dict, "id"));
            name = ParseString(GetItem(dict, "name"));
            page_id = ParseInt(GetItem(dict, "page_id"));
            is_favorite = ParseBool(GetItem(dict, "is_favorite"));
            hero_list = GetList(dict, "hero_list", o => new PersonBattleDeckDetail((Dictionary<string, object>)o));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "id", id },
                { "name", name },
                { "page_id", page_id },
                { "is_favorite", is_favorite },
                { "hero_list", SerializeList(hero_list) }
            };
        }
    }
}
