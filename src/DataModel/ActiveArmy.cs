using System.Collections.Generic;
using DataModelImplements;
using Sisters;

namespace DataModel
{
    /// <summary>
    /// An army taken into battle: whose it is, its civilization and technologies, and one slot per
    /// deck member, each a hero with its soldiers.
    /// </summary>
    public class ActiveArmy
    {
        /// <summary>A deck member: the hero, the battle soldier it leads and how many.</summary>
        public class Slot
        {
            public readonly IHero hero;
            public readonly int s_battle_soldier_m_id;
            public readonly int s_num;

            public Slot(IHero hero, int soldierId, int soldierCount)
            {
                this.hero = hero;
                s_battle_soldier_m_id = soldierId;
                s_num = soldierCount;
            }

            public bool isValid { get { return hero != null; } }

            public int hero_m_id { get { return hero.levelMaster.hero_m_id; } }

            public int level { get { return hero.Level; } }

            public string h_Name { get { return hero.Name; } }

            /// <summary>The hero's main skill; null when it has none.</summary>
            public Skill skill { get { return hero.Skill; } }

            public int? skill_m_id { get { return hero.MainSkillId; } }
        }

        private readonly Slot[] slots;
        private AvailableBattleBuildingsSet battleBuildings;
        private IList<WeaponSiegeDeployable> weaponSieges;

        public ActiveArmy(int personId, long deckId, int civ, int age, IList<int> technologies, IHero[] heroes, int[] soldiers, int[] soldierCounts, string name, int level)
        {
            PersonId = personId;
            DeckId = deckId;
            Civ = civ;
            Age = age;
            Technologies = technologies;
            Name = name;
            Level = level;
            slots = new Slot[heroes.Length];
            for (int i = 0; i < heroes.Length; i++)
            {
                slots[i] = new Slot(heroes[i], soldiers[i], soldierCounts[i]);
            }
        }

        public int PersonId { get; private set; }
        public long DeckId { get; private set; }
        public int Civ { get; private set; }
        public int Age { get; private set; }
        public IList<int> Technologies { get; private set; }
        public string Name { get; private set; }
        public int Level { get; private set; }

        /// <summary>The side the army fights for in battle.</summary>
        public int GroupID { get; set; }

        public int Length { get { return slots.Length; } }

        public Slot this[int index] { get { return slots[index]; } }

        /// <summary>The battle buildings the army's civilization, age and technologies allow, by master id.</summary>
        public Dictionary<int, BattleBuildingDeployable> AvailableBattleBuildings
        {
            get { return BattleBuildings.AvailableBattleBuildings; }
        }

        /// <summary>The master ids of the buildings the army can put up in battle.</summary>
        public List<int> BuildableBuildings
        {
            get { return BattleBuildings.BuildableBuildings; }
        }

        /// <summary>The buildings the army can put up in battle, by kind.</summary>
        public Dictionary<BattleBuildingType, BattleBuildingDeployable> BuildableBuildingDict
        {
            get
            {
                var result = new Dictionary<BattleBuildingType, BattleBuildingDeployable>();
                foreach (int id in BuildableBuildings)
                {
                    BattleBuildingDeployable building;
                    if (AvailableBattleBuildings.TryGetValue(id, out building))
                    {
                        result[building.BuildingType] = building;
                    }
                }
                return result;
            }
        }

        /// <summary>The siege weapons the army's civilization, age and technologies allow.</summary>
        public IList<WeaponSiegeDeployable> AvailableWeaponSieges
        {
            get
            {
                if (weaponSieges == null)
                {
                    weaponSieges = G.battleSrvc.GetAvailableWeaponSieges(Technologies, Civ, Age);
                }
                return weaponSieges;
            }
        }

        private AvailableBattleBuildingsSet BattleBuildings
        {
            get
            {
                if (battleBuildings == null)
                {
                    battleBuildings = G.battleSrvc.GetAvailableBattleBuildings(Technologies, Civ, Age);
                }
                return battleBuildings;
            }
        }

        /// <summary>The number of slots that hold a hero.</summary>
        public int ValidCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < slots.Length; i++)
                {
                    if (slots[i].isValid)
                    {
                        count++;
                    }
                }
                return count;
            }
        }
    }
}
