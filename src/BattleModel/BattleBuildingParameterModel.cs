/*
 * Holds the combat parameters of one placed building, taken from the entry that matches its group
 * id and master id in its battalion's deployable buildings. The entry is looked up again on each
 * property read rather than stored. Hit points are read once, in InitParameter. They start scaled
 * by the BATTLE_BUILDING_HP_RATE constant and are raised to the full rounded Hp when BuildComplete
 * runs. Damaged keeps them between 0 and MaxHP. The damage-formula overrides return this entry's
 * power values and fixed skill factors of 1.
 */
using UnityEngine;

namespace BattleModel
{
    public class BattleBuildingParameterModel : DataModel.BattleCalculationResourceBasic
    {
        public readonly string DataModelKey;

        public BattleBuildingParameterModel(int grouId, int masterId, string dataModelKey)
        {
            groupId = grouId;
            this.masterId = masterId;

            DataModelKey = dataModelKey;
            // groupId and masterId have to be assigned before this call, because InitParameter
            // reads the deployable entry keyed by them.
            InitParameter();
        }

        /// <summary>
        /// Finds the battalion for groupId and returns its active army's AvailableBattleBuildings
        /// entry for masterId. TryGetValue leaves the result null when the id is not in that
        /// dictionary.
        /// </summary>
        private DataModel.BattleBuildingDeployable buildingDeployable
        {
            get
            {
                var battallion = BattleBattalionModel.Get(groupId);
                DataModel.BattleBuildingDeployable buildingDeployable = null;
                if (!battallion.activeArmy.AvailableBattleBuildings.TryGetValue(masterId, out buildingDeployable))
                {
                }
                return buildingDeployable;
            }
        }

        public override float UnwalkableRadius
        {
            get
            {
                return 56.569f;
            }
        }

        public void Damaged(int damage)
        {
            // すでに死んでいる場合、なにもしない
            if (IsDead)
            {
                return;
            }

            HP -= damage;
            // Clamps to the range 0 to MaxHP. With HP 100 and damage 150 the value is -50, then 0.
            // A damage of -20 on HP 90 with MaxHP 100 gives 110, then 100.
            HP = (0 < HP) ? ((MaxHP < HP) ? MaxHP : HP) : 0;
        }

        public void BuildComplete()
        {
            // Replaces the scaled starting values set in InitParameter with the full rounded Hp.
            // When the rate is below 1, completing the building both heals it and raises its cap.
            MaxHP = buildCompleteHp;
            HP = buildCompleteHp;
        }

        //--------------------------------------------------
        private int masterId;
        /// <summary>
        /// Rounded Hp of the entry, kept so that BuildComplete can restore it after InitParameter
        /// has scaled MaxHP.
        /// </summary>
        private int buildCompleteHp;

        //--------------------------------------------------
        private void InitParameter()
        {
            // System.Math.Round rounds halves to the even integer by default, so 2.5 becomes 2 and
            // 3.5 becomes 4.
            int hp = (int)System.Math.Round(buildingDeployable.Hp);    // 十⁶

            buildCompleteHp = hp;

            // The cast truncates the product toward zero. If the rate were 0.25 and the rounded Hp
            // 1001, MaxHP would be 250.
            MaxHP = (int)(buildCompleteHp * DataModel.Permillion.ToRate(Model.Instance.D.Constant.BATTLE_BUILDING_HP_RATE)); //十⁶
            HP = MaxHP;
        }

        //データは十⁶がベース
        public override double MaxAttackRange
        {
            get
            {
                return buildingDeployable.MaxAttackRange;
            }
        }
        public override float AttackSpeed
        {
            get
            {
                return (float)buildingDeployable.AttackSpeed;
            }
        }

        public override double ProductionCost
        {
            get
            {
                return (buildingDeployable.BattleBuildCost);
            }
        }

        public override double ProductionTime
        {
            get
            {
                double time = buildingDeployable.BuildTime;
                // Only in the tutorial is BuildTime multiplied by the converted
                // TUTORIAL_BATTLE_BUILDING_TIME_RATE constant. Otherwise it is returned unchanged.
                if (DataModel.BattleCondition.IsTutorial)
                {
                    time *= DataModel.Permillion.ToRate(Model.Instance.D.Constant.TUTORIAL_BATTLE_BUILDING_TIME_RATE);
                }
                return time;
            }
        }
        public override double FieldView
        {
            get
            {
                return buildingDeployable.FieldView;
            }
        }

        public virtual Sisters.BattleBuildingType buildingType
        {
            get
            {
                return buildingDeployable.BuildingType;
            }
        }
        public string GraphicName
        {
            get
            {
                return buildingDeployable.Graphic;
            }
        }
        public string UnderlayBundleName
        {
            get
            {
                return buildingDeployable.UnderlayBundleName;
            }
        }
        public string ModelName
        {
            get
            {
                return buildingDeployable.Name;
            }
        }
        public bool IsCommonBundle
        {
            get
            {
                return buildingDeployable.CommonBundle;
            }
        }

        public int TechnologyLevel
        {
            get
            {
                return buildingDeployable.RequiredTechnology.Level;
            }
        }

        public int BuildingCountCap
        {
            get
            {
                return buildingDeployable.BuildingCountCap;
            }
        }

        public float BuildingScale
        {
            get
            {
                // Garrison buildings use a scale of 1.9, and every other building type uses 1.6.
                return (buildingType == Sisters.BattleBuildingType.garrison) ? 1.9f : 1.6f;
            }
        }

        /// <summary>
        /// ダメージ量計算のダメージ源
        /// </summary>
        /// <returns>ダメージ源</returns>
        public override double DamageSource()
        {
            return buildingDeployable.BaseBattlePower;
        }

        /// <summary>
        /// 攻撃力
        /// </summary>
        /// <returns>攻撃力</returns>
        public override double AttackScore()
        {
            return buildingDeployable.AttackPower;
        }

        /// <summary>
        /// 防御力
        /// </summary>
        public override double DefenseScore(bool shortRangeFlag)
        {
            // True selects the melee defence value and false selects the ranged one.
            if (shortRangeFlag)
            {
                return buildingDeployable.DefencePower;
            }
            else
            {
                return buildingDeployable.RangeDefencePower;
            }
        }

        //現在の仕様では、交戦部隊がスキルを持たないため
        //構築物のスキル補正は、対面する交戦部隊は参照しないことにした。
        //なので、ここでは常に 1 を返す。
        /// <summary>
        /// ダメージ量計算の攻撃したスキル補正
        /// </summary>
        /// <returns>attackFactor</returns>
        public override double AttackSkillFactor()
        {
            return 1.0;
        }

        /// <summary>
        /// ダメージ量計算の攻撃されたスキル補正
        /// </summary>
        /// <returns>defenseFactor</returns>
        public override double DefenseSkillFactor()
        {
            return 1.0;
        }

        /// <summary>
        /// 近接戦闘か
        /// </summary>
        public override bool ShortRangeAttackFlag()
        {
            return false;
        }

        /// <summary>
        /// オブジェクト種別の取得
        /// </summary>
        public override Sisters.BattleObjectType ObjectType()
        {
            // The cast goes by numeric value, so each BattleBuildingType maps to the
            // BattleObjectType member with the same underlying number.
            return (Sisters.BattleObjectType)buildingDeployable.BuildingType;
        }
    }
}
