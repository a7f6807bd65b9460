/*
 * Represents a saved deck: an id, a name, and heroes and soldier type ids stored slot by slot,
 * with slot i of one array pairing with slot i of the other. GetTroops and GetSoldiers turn the
 * soldier type ids into troop or soldier objects. GetHeroSoldiers pairs each hero with its soldier
 * type and a soldier count capped by what the city holds. It draws those counts down slot by slot,
 * so earlier slots get soldiers first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sisters;
using DataModel;

namespace DataModelImplements
{
	public class Deck : IDeck
	{
        /// <summary>
        /// 配列の順番は並び順になっている
        /// </summary>
        private Hero[] heroes;

        /// <summary>
        /// 配列の順番は並び順になっている
        /// </summary>
        private int[] soldierTypeIds;

        private static Func<DataModel.TroopsClasses.Troop, int> bpo;

		/// <summary>
		/// The arrays are stored by reference, so later changes to them by the caller show up in
		/// the deck.
		/// </summary>
		public Deck(long id, string name, Hero[] heroes, int[] soldierTypeIds)
		{
            this.ID = id;
			this.Name = name;
            this.heroes = heroes;
            this.soldierTypeIds = soldierTypeIds;
		}

        public long ID { get; private set; }
        
		public string Name { get; private set; }

        public IHero[] GetHeroes()
        {
            // Returns the internal array itself, so changing its elements changes the deck.
            return this.heroes;
        }

        public DataModel.TroopsClasses.Troop[] GetTroops()
        {
            var troopmodels = new DataModel.TroopsClasses.Troop[soldierTypeIds.Length];
            for (int i = 0; i < soldierTypeIds.Length; i++)
            {
                // Every troop gets a count of 10, whatever the hero or the city holds.
                troopmodels[i] = new DataModel.TroopsClasses.Troop(soldierTypeIds[i], 10);
            }
            return troopmodels;
        }
        

        public IList<Soldier> GetSoldiers()
        {
            var soldiers = new List<Soldier>();
            for (int i = 0; i < soldierTypeIds.Length; i++)
            {
                int soldierTypeId = soldierTypeIds[i];
                // A type id of 0 marks an empty slot; adding null keeps list positions aligned
                // with deck slots.
                if (soldierTypeId == 0)
                {
                    soldiers.Add(null);
                    continue;
                }
                soldiers.Add(new Soldier(soldierTypeIds[i]));
            }
            return soldiers;
        }

        public IList<IHeroSoldier> GetHeroSoldiers()
        {
            var heroSoldiers = new List<IHeroSoldier>();

            var arr_soldierTypeIds = GetTroops().Select(t => t.SoldierTypeId).ToArray();
            // Sized to DECK_MEMBER_COUNT, and the loop below indexes heroes and the soldier type
            // ids up to that count, so both arrays must have at least that many entries.
            var arr_soldierNumbers = new int[Constants.DECK_MEMBER_COUNT];

            // 都市に編成す部隊の合計があまりにも多い兵士持っていないかどうかをチェックする
            Dictionary<int, int> soldierCounts = G.city.GetSoldierCounts();
            for (int i = 0; i < Constants.DECK_MEMBER_COUNT; i++)
            {
                int count = 0;
                // A slot without a hero asks for 0 soldiers.
                if (heroes[i] != null)
                {
                    count = heroes[i].NumberOfSoldier;
                }

                int number = 0;
                int soldierTypeId = arr_soldierTypeIds[i];
                // A soldier type the city has no entry for keeps a number of 0.
                if (soldierCounts.ContainsKey(soldierTypeId))
                {
                    // Numberは持ってる兵士の数よりも大きくしてはならない
                    int citySoldierCount = soldierCounts[soldierTypeId];
                    // Example: the city holds 30 of one type and slots 0 and 1 each ask for 20 of
                    // it; slot 0 gets 20 and leaves 10, so slot 1 gets 10.
                    number = Math.Min(count, citySoldierCount);

                    // 数を使った場合はその分減らす
                    soldierCounts[soldierTypeId] = citySoldierCount - number;
                }

                arr_soldierNumbers[i] = number;
            }

            for (int i = 0; i < heroes.Length; i++)
            {
                IHero hero = heroes[i];
                if (hero == null) // ここの場合はないだろうが
                {
                    heroSoldiers.Add(null);
                    continue;
                }

                // With no soldier type, the hero gets a HeroSoldier without soldiers, and the
                // computed number is not used.
                if (soldierTypeIds[i] == 0) // 兵士を編成していないので
                {
                    heroSoldiers.Add(new HeroSoldier(hero)); 
                    continue;
                }
                heroSoldiers.Add(new HeroSoldier(hero, soldierTypeIds[i], arr_soldierNumbers[i]));
                
            }
            return heroSoldiers;
        }
	}
}
