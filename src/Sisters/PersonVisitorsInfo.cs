/*
 * Holds the town's list of PersonVisitor, taken from a list in hand or from the "visitors" key of
 * a reply, and writes it back under that key through SerializeList.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class PersonVisitorsInfo : IDLiteBase
    {
        public List<PersonVisitor> visitors;

        public PersonVisitorsInfo(List<PersonVisitor> visitors)
        {
            this.visitors = visitors;
        }

        public PersonVisitorsInfo(Dictionary<string, object> dict)
        {
            visitors = GetList(dict, "visitors", o => new PersonVisitor((Dictionary<string, object>)o));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "visitors", SerializeList(visitors) }
            };
        }
    }
}
