/*
 * Carries a rival player's data: the person, battle decks, heroes, technology ids and a
 * ResourceSet. It can be built from its parts or from a reply dictionary, where person and
 * async_resource_reward stay null when their items are null.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class RivalInfoResponse : IDLiteBase
    {
        public OtherPerson person;
        public List<PersonBattleDeck> decks;
        public List<PersonHero> heroes;
        public List<int> technologies;
        public ResourceSet async_resource_reward;

        /// <summary>
        /// Keeps the given references as they are, so the caller's lists are shared with this
        /// object, not copied.
        /// </summary>
        public RivalInfoResponse(OtherPerson person, List<PersonBattleDeck> decks, List<PersonHero> heroes, List<int> technologies, ResourceSet async_resource_reward)
        {
            this.person = person;
            this.decks = decks;
            this.heroes = heroes;
            this.technologies = technologies;
            this.async_resource_reward = async_resource_reward;
        }

        public RivalInfoResponse(Dictionary<string, object> dict)
        {
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
            decks = GetList(dict, "decks", o => new PersonBattleDeck((Dictionary<string, object>)o));
            heroes = GetList(dict, "heroes", o => new PersonHero((Dictionary<string, object>)o));
            // Unlike the other lists, each element here becomes an int through ParseInt rather
            // than through an object constructor.
            technologies = GetList(dict, "technologies", o => ParseInt(o));
            async_resource_reward = GetItem(dict, "async_resource_reward") == null ? null : new ResourceSet((Dictionary<string, object>)GetItem(dict, "async_resource_reward"));
        }
    }
}
