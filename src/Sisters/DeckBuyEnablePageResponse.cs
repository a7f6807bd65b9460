using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class DeckBuyEnablePageResponse : IDLiteBase
    {
        public PrivatePerson person;
        public List<PersonBattleDeck> decks;
        public PersonPossession possession;

        public DeckBuyEnablePageResponse(Dictionary<string, object> dict)
        {
            person = GetItem(dict, "person") == null ? null : new PrivatePerson((Dictionary<string, object>)GetItem(dict, "person"));
            decks = GetList(dict, "decks", o => new PersonBattleDeck((Dictionary<string, object>)o));
            possession = GetItem(dict, "possession") == null ? null : new PersonPossession((Dictionary<string, object>)GetItem(dict, "possession"));
        }
    }
}
