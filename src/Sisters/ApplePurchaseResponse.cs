/*
 * Reads the player's possessions from a purchase response, leaving the field null when the
 * possession entry is null.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class ApplePurchaseResponse : IDLiteBase
    {
        public PersonPossession possession;

        public ApplePurchaseResponse(Dictionary<string, object> dict)
        {
            possession = GetItem(dict, "possession") == null ? null : new PersonPossession((Dictionary<string, object>)GetItem(dict, "possession"));
        }
    }
}
