/*
 * One line of the ranking: the ranked player's OtherPerson, the rank, the points and a
 * data_position, read from and written to a dictionary under the same four keys.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// One line of the honor ranking.
    /// </summary>
    [Serializable]
    public class PersonHonorRank : IDLiteBase
    {
        public OtherPerson person;
        public int rank;
        public int points;
        public int data_position;

        public PersonHonorRank(OtherPerson person, int rank, int points, int data_position)
        {
            this.person = person;
            this.rank = rank;
            this.points = points;
            this.data_position = data_position;
        }

        public PersonHonorRank(Dictionary<string, object> dict)
        {
            // GetItem is called twice for "person", once for the null test and once to cast and
            // parse; a null gives a null person rather than an exception.
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
            rank = ParseInt(GetItem(dict, "rank"));
            points = ParseInt(GetItem(dict, "points"));
            data_position = ParseInt(GetItem(dict, "data_position"));
        }

        /// <summary>
        /// A null person is written as null, so the null test on reading still holds on the way
        /// back.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "person", person == null ? null : person.Serialize() },
                { "rank", rank },
                { "points", points },
                { "data_position", data_position }
            };
        }
    }
}
