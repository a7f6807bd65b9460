/*
 * Records the two sides of a battle, each as an OtherPerson plus an integer rank. The dictionary
 * constructor and Serialize use the same four keys in winner-then-loser order, and each person is
 * nested as its own dictionary through OtherPerson's constructor and Serialize.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleMapPersons : IDLiteBase
    {
        public OtherPerson winner_person;
        public int winner_rank;
        public OtherPerson loser_person;
        public int loser_rank;

        public BattleMapPersons(
            OtherPerson winner_person,
            int winner_rank,
            OtherPerson loser_person,
            int loser_rank)
        {
            this.winner_person = winner_person;
            this.winner_rank = winner_rank;
            this.loser_person = loser_person;
            this.loser_rank = loser_rank;
        }

        public BattleMapPersons(Dictionary<string, object> dict)
        {
            // The value under each person key is cast to a dictionary; a value of another type
            // throws InvalidCastException here, before the rank is read.
            winner_person = new OtherPerson((Dictionary<string, object>)GetItem(dict, "winner_person"));
            winner_rank = ParseInt(GetItem(dict, "winner_rank"));
            loser_person = new OtherPerson((Dictionary<string, object>)GetItem(dict, "loser_person"));
            loser_rank = ParseInt(GetItem(dict, "loser_rank"));
        }

        public override string ToString()
        {
            return "BattleMapPersons(winner_person=" + winner_person +
                ", winner_rank=" + winner_rank +
                ", loser_person=" + loser_person +
                ", loser_rank=" + loser_rank +
                ")";
        }

        /// <summary>
        /// Serialize is called on both persons with no null check, so both must be set; the two
        /// ranks are stored as boxed ints.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                {
                    "winner_person", winner_person.Serialize()
                }
                ,
                {
                    "winner_rank", winner_rank
                }
                ,
                {
                    "loser_person", loser_person.Serialize()
                }
                ,
                {
                    "loser_rank", loser_rank
                }
            };
        }
    }
}
