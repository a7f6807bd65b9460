using System;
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
        /// <summary>
        /// A deck member: the hero, the battle soldier it leads and how many, with the stats the
        /// army's civilization, age and technologies give them, and the buffs and on-hit skills it
        /// carries in battle.
        /// </summary>
        public class Slot
        {
            public readonly IHero hero;
            public readonly int s_battle_soldier_m_id;
            public readonly int s_num;
            public readonly BuffStatus buffStatus = new BuffStatus();
            public readonly AddEffectSkillStatus addEffectSkillStatus = new AddEffectSkillStatus();

            private readonly ActiveArmy army;
            private HeroSoldier heroSoldier;
            private BattleSoldierGraphicMaster soldierGraphic;
            private List<SkillStateChangeMaster> stateChanges;
            private int spawnCount;

            public Slot(IHero hero, int soldierId, int soldierCount, ActiveArmy army)
            {
                this.hero = hero;
                s_battle_soldier_m_id = soldierId;
                s_num = soldierCount;
                this.army = army;
            }

            public bool isValid { get { return hero != null; } }

            public int hero_m_id { get { return hero.levelMaster.hero_m_id; } }

            public int level { get { return hero.Level; } }

            public string h_Name { get { return hero.Name; } }

            /// <summary>The hero's main skill; null when it has none.</summary>
            public Skill skill { get { return hero.Skill; } }

            public int? skill_m_id { get { return hero.MainSkillId; } }

            public string h_graphic { get { return hero.SpriteName; } }

            public IMotionData h_motion_data
            {
                get
                {
                    var data = G.motionEventMRepos.GetHeroMotionEvent(hero_m_id);
                    return data == null ? null : new MotionData(data);
                }
            }

            /// <summary>The soldiers' stats, with the hero's bonus and the army's technologies, civilization and age.</summary>
            private HeroSoldier HeroSoldier
            {
                get
                {
                    if (heroSoldier == null)
                    {
                        heroSoldier = new HeroSoldier(hero, s_battle_soldier_m_id, s_num, army.Technologies, army.Civ, army.Age);
                    }
                    return heroSoldier;
                }
            }

            private BattleSoldierMaster SoldierMaster { get { return G.unitMRepos.GetBattleSoldierMaster(s_battle_soldier_m_id); } }

            /// <summary>The soldiers' look differs by the army's civilization.</summary>
            private BattleSoldierGraphicMaster SoldierGraphic
            {
                get
                {
                    if (soldierGraphic == null)
                    {
                        soldierGraphic = G.unitMRepos.GetBattleSoldierGraphicMaster(s_battle_soldier_m_id, army.Civ);
                    }
                    return soldierGraphic;
                }
            }

            public string s_Name { get { return SoldierMaster.Name; } }
            public SoldierType s_soldier_type { get { return SoldierMaster.soldier_type; } }
            public SoldierCategory SoldierCategory { get { return G.unitMRepos.GetBattleSoldierCategoryMaster(s_soldier_type).soldier_category; } }
            public bool s_range_attack_flag { get { return SoldierMaster.range_attack_flag; } }
            public IMotionData s_motion_event { get { return SoldierMaster.MotionEvent; } }
            public string s_graphic { get { return SoldierGraphic.Graphic; } }
            public string s_graphic2D { get { return SoldierGraphic.Graphic2D; } }
            public string s_tex_name { get { return SoldierGraphic.SoldierTexture; } }
            public HorseModelType s_horse_model_type { get { return SoldierGraphic.HorseModelType; } }
            public HorseTextureType s_horse_texture_type { get { return SoldierGraphic.HorseTextureType; } }
            public string SoldierTypeIcon { get { return DMUtility.SoldierTypeToSpriteName(s_soldier_type); } }
            public string SoldierTypeIconRich { get { return DMUtility.SoldierTypeToSpriteName(s_soldier_type, true); } }

            /// <summary>Soldier kinds and siege categories share their values with the unit kinds.</summary>
            public BattleObjectType battleObjectType { get { return (BattleObjectType)(int)s_soldier_type; } }

            /// <summary>The state changes of the main skill, in the order of its three slots.</summary>
            public List<SkillStateChangeMaster> skillStateChangeMaster
            {
                get
                {
                    if (stateChanges == null)
                    {
                        stateChanges = new List<SkillStateChangeMaster>();
                        if (skill != null)
                        {
                            foreach (int id in new[] { skill.SkillAddStatus1, skill.SkillAddStatus2, skill.SkillAddStatus3 })
                            {
                                var change = G.unitMRepos.GetSkillStateChangeMaster(id);
                                if (change != null)
                                {
                                    stateChanges.Add(change);
                                }
                            }
                        }
                    }
                    return stateChanges;
                }
            }

            public int Hp { get { return (int)Math.Round(HeroSoldier.Health); } }

            /// <summary>The soldiers left standing with the HP given; each falls with his share of the full HP.</summary>
            public int SoldierCount(int hp)
            {
                if (s_num <= 0 || Hp <= 0)
                {
                    return 0;
                }
                int count = (int)Math.Ceiling(hp * (double)s_num / Hp);
                return Math.Max(0, Math.Min(s_num, count));
            }

            /// <summary>The cost to send the squad out; each respawn makes it dearer, as the recovery rate says.</summary>
            public double Cost
            {
                get { return HeroSoldier.Cost * RecoveryRate(G.constant.BATTLE_RECOVERY_BR_RATE); }
            }

            /// <summary>The time to send the squad out; each respawn makes it longer, as the recovery time rate says.</summary>
            public double SortieTime
            {
                get { return HeroSoldier.SortieTime * RecoveryRate(G.constant.BATTLE_RECOVERY_TIME_RATE); }
            }

            public double AttackAntiSoldierDamageRate { get { return HeroSoldier.AttackAntiSoldierDamageRate; } }

            public void IncrementSpawnCount()
            {
                spawnCount++;
            }

            public double MaxAttackRange()
            {
                return HeroSoldier.MaxAttackRange;
            }

            /// <summary>The time between attacks; a faster attack buff shortens it.</summary>
            public float AttackSpeed()
            {
                return (float)(HeroSoldier.AttackSpeed / BuffRate(SkillStateChangeTarget.attack_speed));
            }

            /// <summary>The speed over the field; a move speed buff or debuff scales it.</summary>
            public double MoveSpeed(FieldState field)
            {
                return HeroSoldier.MoveSpeed * BuffRate(SkillStateChangeTarget.move_speed);
            }

            public int GetOccupationPower()
            {
#pragma warning disable 618
                return HeroSoldier.OccupationPower;
#pragma warning restore 618
            }

            public double OurDamageSource()
            {
                return HeroSoldier.BaseDamage;
            }

            public double OurAttackScore(int soldierNum)
            {
                return HeroSoldier.GetAttack(soldierNum);
            }

            public double OurDefenseScore(int soldierNum, bool shortRangeFlag)
            {
                return shortRangeFlag ? HeroSoldier.GetDefense(soldierNum) : HeroSoldier.GetRangeDefense(soldierNum);
            }

            public double OurAttackSkillFactor()
            {
                return BuffRate(SkillStateChangeTarget.attack_power);
            }

            public double OurDefenseSkillFactor()
            {
                return BuffRate(SkillStateChangeTarget.defence);
            }

            /// <summary>Runs down the buffs and the on-hit skills.</summary>
            public void Update(float elapsedTime)
            {
                buffStatus.Update(elapsedTime);
                addEffectSkillStatus.Update(elapsedTime);
            }

            /// <summary>1 before the first respawn, then the root of the respawns times the rate.</summary>
            private double RecoveryRate(int rate)
            {
                return spawnCount == 0 ? 1.0 : Math.Sqrt(spawnCount * rate.ToRate());
            }

            private double BuffRate(SkillStateChangeTarget target)
            {
                return Permillion.ToRate(buffStatus.GetBuffValue(target));
            }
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
                slots[i] = new Slot(heroes[i], soldiers[i], soldierCounts[i], this);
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
