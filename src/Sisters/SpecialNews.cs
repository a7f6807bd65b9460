/*
 * Reads a news entry from a dictionary and writes it back through Serialize under the same eight
 * keys, keeping the display start as a plain long and the term bounds as nullable longs.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A news item shown at login.
    /// </summary>
    [Serializable]
    public class SpecialNews : IDLiteBase
    {
        public long id;
        public string title;
        public string message;
        public string graphic;
        public SpecialNewsLinkType link;
        public long display_start;
        public long? term_start;
        public long? term_end;

        public SpecialNews(Dictionary<string, object> dict)
        {
            id = ParseLong(GetItem(dict, "id"));
            title = ParseString(GetItem(dict, "title"));
            message = ParseString(GetItem(dict, "message"));
            graphic = ParseString(GetItem(dict, "graphic"));
            // C# enum casts accept any int, so a number with no named SpecialNewsLinkType member
            // still becomes a link value, and Serialize casts it back to the same int.
            link = (SpecialNewsLinkType)ParseInt(GetItem(dict, "link"));
            display_start = ParseLong(GetItem(dict, "display_start"));
            // When either term bound is null, Serialize later stores it as a null entry rather
            // than dropping the key.
            term_start = ParseNullableLong(GetItem(dict, "term_start"));
            term_end = ParseNullableLong(GetItem(dict, "term_end"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "id", id },
                { "title", title },
                { "message", message },
                { "graphic", graphic },
                { "link", (int)link },
                { "display_start", display_start },
                { "term_start", term_start },
                { "term_end", term_end }
            };
        }
    }
}
