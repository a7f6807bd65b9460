/*
 * Holds one honor ranking entry: the person, rank, points and data position set at construction,
 * with only the person replaceable afterwards. Tier information is looked up from G.tireMRepos by
 * the current person's tier_class_m_id on every access.
 */
using UnityEngine;
using Sisters;
using DataModelImplements;

namespace DataModel
{
    public class HonorRank
    {
        public HonorRank(OtherPerson person, int rank, int points, int data_position)
        {
            Person = person;
            Rank = rank;
            Points = points;
            DataPosition = data_position;
        }

        public OtherPerson Person { get;private set; }

        public int Rank { get; private set; }
        public int Points { get; private set; }
        public int DataPosition { get; private set; }

        /// <summary>
        /// Each read does a fresh repository lookup, and TierType and TierTitle each trigger
        /// another, so after ChangePerson they follow the new person.
        /// </summary>
        public TierClassesMaster TierClassesMaster { get { return G.tireMRepos.GetTireClassesMaster(Person.tier_class_m_id); } }
        public TierType TierType{get{ return TierClassesMaster.tier_type; }}
        public string TierTitle{get{ return TierClassesMaster.Title; }}

        public void ChangePerson(OtherPerson person)
        {
            Person = person;
        }
    }
}
