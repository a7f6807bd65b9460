/*
 * Supplies fixed level-up data for exercising the hero level-up UI without game data.
 * HeroLevelUpParamDummy pairs a level 1 HeroDummy with a level 2 HeroDummy under LevelUpType.Level
 * and builds the graphics from the first one. HeroDummy implements IHero by keeping the level,
 * experience, four stats and soldier count passed to its constructor. Every other member returns a
 * fixed constant or null, and SoldierCategory and SoldierType throw NotSupportedException.
 */
using DataModel;
using Sisters;

namespace LevelUp
{
    /// <summary>
    /// HeroLevelUpTest用に使う簡易ダミークラス
    /// </summary>
    public class HeroLevelUpParamDummy : HeroLevelUpParam
    {
        public HeroLevelUpParamDummy()
        {
            Type = LevelUpType.Level;
            // Arguments follow the constructor order level, exp, health, attack, defense,
            // rangeDefense, soldierNum. This hero is level 1 with 100 exp, all four stats at 10
            // and 100 soldiers; the second is level 2 with 200 exp, stats of 14 and 120 soldiers.
            IHero dummy1 = new HeroDummy(1, 100, 10, 10, 10, 10, 100);
            IHero dummy2 = new HeroDummy(2, 200, 14, 14, 14, 14, 120);
            Heroes = new HeroPair(dummy1, dummy2);
            // Graphics are built from the first hero alone; the second hero differs only in level,
            // exp, stats and soldier count.
            Graphics = new HeroGraphics(dummy1);
        }
    }

    /// <summary>
    /// HeroLevelUpParamDummy で使う簡易ダミーヒーロー
    /// </summary>
    public class HeroDummy : IHero
    {
        /// <summary>
        /// These fields, together with TotalExp, are the only per-instance data; every other member
        /// below is fixed.
        /// </summary>
        private int level;
        private int health;
        private int attack;
        private int defense;
        private int rangeDefense;
        private int soldierNum;

        public HeroDummy(int level, int exp, int health, int attack, int defense, int rangeDefense, int soldierNum)
        {
            this.level = level;
            // Experience is stored in TotalExp, whose private setter is used only here, and Exp
            // returns that same value.
            TotalExp = exp;
            this.health = health;
            this.attack = attack;
            this.defense = defense;
            this.rangeDefense = rangeDefense;
            this.soldierNum = soldierNum;
        }

        public long person_hero_id { get { return 1; } }

        public HeroLevelMaster levelMaster { get { return null; } }

        public string Name { get { return "DummyHero"; } }

        public string Description { get { return string.Empty; } }

        public int CivilizationMId { get { return 1; } }

        public int Level { get { return level; } }

        public int NextLevelExp { get { return 1000; } }

        public int FirstLevelCap { get { return 10; } }

        public int CurrentLevelCap { get { return 10; } }

        public int MaxLevelCap { get { return 9; } }

        public int LevelCapUpCount { get { return 0; } }

        public long CreatedAt { get { return 0; } }

        [System.Obsolete("Omit")]
        public int BaseBattlePoint { get { return 0; } }

        /// <summary>
        /// The obsolete stat properties still return the constructor values, so code reading them
        /// sees 10 or 14 rather than zero.
        /// </summary>
        [System.Obsolete("Omit")]
        public int Health { get { return health; } }

        [System.Obsolete("Omit")]
        public int Attack { get { return attack; } }

        [System.Obsolete("Omit")]
        public int Defense { get { return defense; } }

        [System.Obsolete("Omit")]
        public int RangeDefense { get { return rangeDefense; } }

        public string BonusTargetIcon { get { return string.Empty; } }

        public HeroBonusParameterType BonusParameter1 { get { return  HeroBonusParameterType.none; } }

        /// <summary>
        /// The nullable rate properties return zero, never null; the float literal widens to
        /// double.
        /// </summary>
        public double? Parameter1Rate { get { return 0.0f; } }

        public double? Parameter1AddRate { get { return 0.0f; } }

        public HeroBonusParameterType BonusParameter2 { get { return HeroBonusParameterType.none; } }

        public double? Parameter2Rate { get { return 0.0f; } }

        public double? Parameter2AddRate { get { return 0.0f; } }

        public HeroBonusParameterType BonusParameter3 { get { return HeroBonusParameterType.none; } }

        public double? Parameter3Rate { get { return 0.0f; } }

        public double? Parameter3AddRate { get { return 0.0f; } }

        public int SortieTime { get { return 0; } }

        public string SpriteName { get { return "hero-0035-williamwallace"; } }

        public int Rarity { get { return 5; } }

        public int Exp { get { return TotalExp; } }

        public int TotalExp { get; private set; }

        /// <summary>
        /// There is no main skill and Skill is null, while MainSkillLevel still reports 1.
        /// </summary>
        public int? MainSkillId { get { return null; } }

        public int MainSkillLevel { get { return 1; } }

        public Skill Skill { get { return null; } }

        public int NumberOfSoldier { get { return soldierNum; } }

        public int MaxEnchantCount { get { return 5; } }

        public int EnchantCount { get { return 0; } }

        public double StatusUpRate { get { return 1.0f; } }

        public bool IsInDeck { get { return true; } }

        public bool IsInActiveDeck { get { return true; } }

        public bool IsNew { get { return true; } }

        public int Price { get { return 100; } }

        public bool isEffectAllSoldierCategoty { get { return true; } }

        public HorseModelType HorseModelType { get { return HorseModelType.hero; } }

        public HorseTextureType HorseTextureType { get { return HorseTextureType.hero; } }

        public double EffectHpValue { get { return 1.0d; } }

        public double EffectAttackPowerValue { get { return 1.0d; } }

        public double EffectDefensePowerValue { get { return 1.0d; } }

        public double EffectRangeDefensePowerValue { get { return 1.0d; } }

        public double EffectMoveSpeedValue { get { return 1.0d; } }

        public double EffectAttackSpeedValue { get { return 1.0d; } }

        public double TotalBonusParameterRate { get { return 1.0d; } }

        /// <summary>
        /// Reading SoldierCategory or SoldierType throws, so this dummy only suits UI paths that
        /// never touch either one.
        /// </summary>
        public SoldierCategory SoldierCategory { get { throw new System.NotSupportedException(); } }

        public SoldierType SoldierType { get { throw new System.NotSupportedException(); } }

        public string AnimationType { get { return "hero"; } }

        public string DeadVoice { get { return "Play_VO_HERO_DEATH_0001"; } }

        public string AISelectAttackVoice { get { return "Play_VO_HERO_ATK_0001"; } }

        public string AISelectDefenceVoice { get { return "Play_VO_HERO_DEF_0001"; } }

        public string AISelectOffVoice { get { return "Play_VO_HERO_OFF_0001"; } }

        public string AISelectSearchVoice { get { return "Play_VO_HERO_SEARCH_0001"; } }

        public string SkillVoice { get { return "Play_VO_HERO_SKILL_0001"; } }

        public string TapVoice { get { return "Play_VO_HERO_TOUCH_0001"; } }

        /// <summary>
        /// MotionEventData and levelMaster are null, so code that reads motion or level master data
        /// from this hero gets null.
        /// </summary>
        public IMotionData MotionEventData { get { return null; } }
    }
}
