/*
 * Wraps a list of BattleHero entries under the key "heroes". The dictionary constructor builds
 * each element from a nested dictionary, and Serialize turns each element back through
 * SerializeList, so both sides keep the same element shape.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleHeroes : IDLiteBase
    {
        public List<BattleHero> heroes;

        public BattleHeroes(
            List<BattleHero> heroes)
        {
            this.heroes = heroes;
        }

        public BattleHeroes(Dictionary<string, object> dict)
        {
            // When GetList invokes the lambda, each raw element is cast to a dictionary before it
            // reaches BattleHero; an element of any other type throws InvalidCastException at that
            // cast.
            heroes = GetList(dict, "heroes", (o) => new BattleHero((Dictionary<string, object>)o));
        }

        public override string ToString()
        {
            return "BattleHeroes(heroes=" + heroes +
                ")";
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                {
                    "heroes", SerializeList(heroes)
                }
            };
        }
    }
}
