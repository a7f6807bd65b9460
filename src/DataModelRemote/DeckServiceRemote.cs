/*
 * Defines request objects for deck operations. DeckSetRequest keeps the given PersonBattleDeck
 * list by reference, and DeckBuyEnablePageRequest carries no data.
 */
using System.Collections.Generic;
using Sisters;
using DataModelRemote;
using DataModelImplements;
using MiniJSON;

namespace DataModelRemote
{
    public class DeckSetRequest
    {
        public readonly List<PersonBattleDeck> Decks;

        public DeckSetRequest(List<PersonBattleDeck> decks)
        {
            Decks = decks;
        }
    }

    public class DeckBuyEnablePageRequest
    {
        public DeckBuyEnablePageRequest()
        {
        }
    }
}
