/*
 * Defines the battle commands, each a BasicCommand whose Execute turns prepared parameters into
 * changes on battle models and their display objects. A caller builds a command through its
 * constructor and, for some commands, properties, then runs Execute. The sortie commands follow
 * one path: check the battalion, prepare or build a model, create its display object through a
 * static Create call, and where a building is given, record the model as that building's
 * ProductingObject and show the MilitaryCenter sortie gauge. The move commands write Position and
 * TargetPosition on the owner model and then push the same point onto the matching transforms.
 */
using UnityEngine;
using System;
using Sisters;
using BattleModel;

namespace Battle
{
    /// <summary>
    /// 兵器生成コマンド.
    /// </summary>
    public class CreateWeaponCommand : BasicCommand
    {
        public enum WeaponType
        {
            BatteringRam,
            CappedRam,
            SledgeRam,
            Mangonel,
            Onager,
            SiegeOnager,
            Trebuchet,
            Scorpion,
            HeavyScorpion,
            Cannon,
            Max,
        }
        
        private int groupId;
        private int index;
        private Vector3 position;
        /// <summary>
        /// The type starts as Max, the member placed after every real weapon kind, so a command
        /// whose Type is never set still holds Max.
        /// </summary>
        private WeaponType type = WeaponType.Max;
        private readonly BattleBuildingModel ownerBuilding;
        private readonly MilitaryCenter ownerMilitaryCenter;
        
        public CreateWeaponCommand(int aGroupId, int aIndex, Vector3 aPosition, BattleBuildingModel sortieBuilding)
            : base(null)
        {
            groupId = aGroupId;
            index = aIndex;
            position = aPosition;
            this.ownerBuilding = sortieBuilding;
            // The as-cast leaves this field null when the building's display object is not a
            // MilitaryCenter, and Execute checks for that before showing the gauge.
            this.ownerMilitaryCenter = DisplayObject.GetDisplayObject(this.ownerBuilding) as MilitaryCenter;
        }
        
        public WeaponType Type
        {
            get { return type; }
            set { type = value; }
        }
                
        public override void Execute()
        {
            BattleBattalionModel battalion = BattleBattalionModel.Get(groupId);
            // The index picks an entry in the battalion's active army's AvailableWeaponSieges, and
            // that entry's siege type is what CanSortieWeapon judges.
            WeaponSiegeType weaponSiegeType = battalion.activeArmy.AvailableWeaponSieges[index].WeaponSiegeType;
            if (!battalion.CanSortieWeapon(weaponSiegeType))
            {
                return;
            }
            
            // A building produces one object at a time: while ProductingObject holds a weapon or
            // hero, this command does nothing and reports nothing.
            if (this.ownerBuilding.ProductingObject == null)
            {
                BattleWeaponModel weaponModel = new BattleWeaponModel(groupId, index);
                // Position and TargetPosition both get the sortie point, so the new weapon starts
                // at the building's exit with no move pending.
                weaponModel.TargetPosition = this.ownerBuilding.SortiePosition;
                weaponModel.Position = this.ownerBuilding.SortiePosition;
                // Sortie is called on the model before Weapon.Create builds its display object
                // from it.
                weaponModel.Sortie();
                Weapon.Create(weaponModel);
                // Registering the weapon here blocks any further weapon or hero sortie from this
                // building until the field is cleared again.
                this.ownerBuilding.ProductingObject = weaponModel;
                if (this.ownerMilitaryCenter != null)
                {
                    this.ownerMilitaryCenter.ShowSortieGauge();
                }
            }
        }
    }

    /// <summary>
    /// 強制移動コマンド.
    /// </summary>
    public class ForceMoveCommand : BasicCommand
    {
        private Vector3 targetPosition;

        public ForceMoveCommand(BattleBasicModel owner = null)
            : base(owner)
        {
        }

        public Vector3 TargetPosition
        {
            get { return targetPosition; }
            set { targetPosition = value; }
        }

        public override void Execute()
        {
            // Setting TargetPosition along with Position means the model is already at its target
            // after the jump.
            this.Owner.Position = this.TargetPosition;
            this.Owner.TargetPosition = this.TargetPosition;
            // A hero's soldiers are all placed on the same point as the hero. Any owner without a
            // hero object falls back to its generic display object, and it is left alone if it has
            // none.
            var hero = Hero.GetHeroGameObject(this.Owner);
            if (hero != null)
            {
                hero.transform.localPosition = this.TargetPosition;
                foreach (var soldier in hero.soldierList)
                {
                    soldier.gameObject.transform.localPosition = this.TargetPosition;
                }
            }
            else
            {
                var displayObject = DisplayObject.GetDisplayObject(this.Owner);
                if (displayObject != null)
                {
                    displayObject.transform.localPosition = this.TargetPosition;
                }
            }
        }
    }

    /// <summary>
    /// 資源採集コマンド.
    /// </summary>
    public class HarvestCommand : BasicCommand
    {
        private BattleResourceLandModel resourceLandModel;

        public HarvestCommand(BattleBasicModel owner, BattleResourceLandModel resourceModel)
            : base(owner)
        {
            resourceLandModel = resourceModel;    
        }

        public override void Execute()
        {
            // Only a BattleHarvesterModel owner gathers resources; any other owner makes Execute
            // do nothing.
            var harvester = this.Owner as BattleHarvesterModel;
            if (harvester != null)
            {
                harvester.ObtainResources(this.resourceLandModel);
            }
        }
    }

    /// <summary>
    /// 採集者出撃コマンド.
    /// </summary>
    public class HarvesterSortieCommand : BasicCommand
    {
        private int groupId;

        private string spawnBuildingKey;
        private string targetResourceLandKey;

        public HarvesterSortieCommand(int aGroupId,
            string spawnBuildingKey,
            string targetResourceLandKey)
            : base(null)
        {
            this.groupId = aGroupId;
            
            this.spawnBuildingKey = spawnBuildingKey;
            this.targetResourceLandKey = targetResourceLandKey;
        }

        public override void Execute()
        {
            // The model is built before the key lookups. If either key does not resolve to the
            // expected model type, no Harvester display object is created for it.
            BattleHarvesterModel harvesterModel = new BattleHarvesterModel(groupId);

            var targetResource = BattleBasicModel.Get(this.targetResourceLandKey);
            var spawnBuilding = BattleBasicModel.Get(this.spawnBuildingKey);

            var resourcel = targetResource as BattleResourceLandModel;
            var building = spawnBuilding as BattleBuildingModel;
            if (resourcel != null && building != null)
            {
                harvesterModel.SetSpawnInfo(building, resourcel);
                Harvester.Create(harvesterModel);
            }
        }
    }

    /// <summary>
    /// 英雄強制出撃のコマンド.
    /// </summary>
    public class HeroForceSortieCommand : BasicCommand
    {
        readonly private Vector3 sortiePosition;
        private float sortieTime;
        
        public HeroForceSortieCommand(BattleBasicModel owner, Vector3 sortiePosition, float sortieTime)
            : base(owner)
        {
            this.sortiePosition = sortiePosition;
            this.sortieTime = sortieTime;
        }
        
        public override void Execute()
        {
            var heroModel = this.Owner as BattleHeroModel;
            
            // A hero that is already sortying is only teleported. Otherwise it is prepared with
            // the given sortie time, created with the true flag, and then moved to the same point.
            if (heroModel.IsSortying()) {
                ForceMove();
                return;
            }
            
            heroModel.Prepare(this.sortieTime);
            Hero.Create(heroModel, true);

            ForceMove();
        }
        
        /// <summary>
        /// 強制移動.
        /// </summary>
        private void ForceMove()
        {
            // Unlike ForceMoveCommand, this move uses CachedTransform and has no fallback for
            // owners without a hero object. Such an owner gets only its model positions updated.
            this.Owner.Position = this.sortiePosition;
            this.Owner.TargetPosition = this.sortiePosition;
            var hero = Hero.GetHeroGameObject(this.Owner);
            if (hero != null)
            {
                hero.CachedTransform.localPosition = this.sortiePosition;
                for(int i=0, count=hero.soldierList.Count; i<count; i++) {
                    var soldier = hero.soldierList[i];
                    soldier.CachedTransform.localPosition = this.sortiePosition;
                }
            }
        }
    }

    /// <summary>
    /// 英雄出撃処理.
    /// </summary>
    public class HeroSortieCommand : BasicCommand
    {
        private readonly BattleBuildingModel ownerBuilding;
        private readonly MilitaryCenter ownerMilitaryCenter;

        public HeroSortieCommand(BattleBasicModel owner = null,
            BattleBuildingModel sortieBuilding = null)
            : base(owner)
        {
            this.ownerBuilding = sortieBuilding;
            this.ownerMilitaryCenter = DisplayObject.GetDisplayObject(this.ownerBuilding) as MilitaryCenter;
        }

        public override void Execute()
        {
            // The battalion comes from the owner's GroupId, and CanSortieHero decides using both
            // the hero's key and the building's key.
            BattleBattalionModel battalion = BattleBattalionModel.Get(this.Owner.GroupId);

            var heroModel = this.Owner as BattleHeroModel;
            if (battalion.CanSortieHero(heroModel.ModelKey, this.ownerBuilding.ModelKey))
            {
                // Prepare is called here without a sortie time, and the hero is created with the
                // false flag, unlike the forced sortie.
                heroModel.Prepare();
                Hero.Create(heroModel, false);
                
                // Marking the building as producing this hero blocks other sorties from it, just
                // as a weapon sortie does.
                this.ownerBuilding.ProductingObject = heroModel;
                
                if (this.ownerMilitaryCenter != null)
                {
                    this.ownerMilitaryCenter.ShowSortieGauge();
                }
            }
        }
    }

    /// <summary>
    /// 行軍コマンド.
    /// </summary>
    public class MoveToCommand : BasicCommand
    {
        private Vector3 targetPosition;

        public MoveToCommand(BattleBasicModel owner = null)
            : base(owner)
        {
        }

        public Vector3 TargetPosition
        {
            get { return targetPosition; }
            set { targetPosition = value; }
        }

        public override void Execute()
        {
            // Only the destination is set here, and the model walks toward it elsewhere. A hero's
            // display object is also told to start its move production, while other owners get
            // just the new target.
            this.Owner.TargetPosition = this.TargetPosition;
            var hero = Hero.GetHeroGameObject(this.Owner);
            if (hero != null)
            {
                hero.StartMoveProduction();
            }
        }
    }

    /// <summary>
    /// 増援出撃コマンド.
    /// </summary>
    public class ReinforcementSortieCommand : BasicCommand
    {
        private float sortieTime;
        private bool isSpecialEffect;

		public ReinforcementSortieCommand(BattleBasicModel owner,
            float sortieTime,
		    bool isSpecialEffect)
            : base(owner)
        {
            this.sortieTime = sortieTime;
            this.isSpecialEffect = isSpecialEffect;
        }

        public override void Execute()
        {
            var heroModel = this.Owner as BattleHeroModel;
            
            // The sortie time goes to Prepare and also sets the timing of the enemy reinforcement
            // sound and cut-in below.
            heroModel.Prepare(this.sortieTime);
            
            Hero.Create(heroModel, false);

            // Reinforcements of the player's own group are created silently. Enemy ones always
            // play the sound, and show the cut-in with the hero's graphic only when
            // isSpecialEffect is true.
            if (this.Owner.IsEnemyGroup())
            {
                // 出撃音を鳴らす.
                BattleSound.EventManager.Instance.PlayReinforcementEvent(sortieTime);


                // 増援演出.
                if (this.isSpecialEffect)
                {
                    ReinforcementCutin.Show(sortieTime, heroModel.HeroGraphicName, null);
                }
            }
        }
    }

    /// <summary>
    /// 資源Land出現コマンド.
    /// </summary>
    public class ResourceLandSpawnCommand : BasicCommand
    {
        private int index;
        private Vector3 spawnPosition;
        private bool isInitialPlacement;

        public ResourceLandSpawnCommand(int aIndex, Vector3 aSpawnPosition, bool aInitialPlacement)
            : base(null)
        {
            index = aIndex;
            spawnPosition = aSpawnPosition;
            isInitialPlacement = aInitialPlacement;
        }

        public override void Execute()
        {
            BattleResourceLandModel model = new BattleResourceLandModel(index, isInitialPlacement);
            // The position is set before ResourceLand.Create so the display object is built at the
            // spawn point.
            model.Position = spawnPosition;
            ResourceLand.Create(model);

            // マップ情報にオブジェクトを追加.
            BattleObjectMapInfo.AllMapAddBuilding(spawnPosition, 8);
        }
    }

    /// <summary>
    /// 技能使用コマンド.
    /// </summary>
    public class UseSkillCommand : BasicCommand
    {
        public UseSkillCommand(BattleBasicModel owner)
            : base(owner)
        {
        }

        public override void Execute()
        {
            // Each guard ends the command quietly: a non-hero owner, or a UseSkill call returning
            // false, leaves no cut-in and no effect on other heroes.
            var heroModel = this.Owner as BattleHeroModel;
            if (heroModel == null)
            {
                return;
            }

            if (!heroModel.UseSkill())
            {
                return;
            }

            Hero hero = Hero.GetHeroGameObject(heroModel);
            // The caster's cut-in is queued even when the skill affects only the caster.
            BattleEffectManager.Instance.AddSkillCutinHero(hero);

            if (!heroModel.HeroParam.HasAllTargetSkill)
            {
                return;
            }

            // An all-target skill spreads to the other heroes returned by GetHeroes(true) for the
            // caster's battalion. The caster is skipped by comparing HeroId.
            BattleBattalionModel battalion = BattleBattalionModel.Get(heroModel.GroupId);
            var heroes = battalion.GetHeroes(true);
            for (int i = 0, max = heroes.Count; i < max; i++)
            {
                var targetHeroModel = heroes[i];
                if (targetHeroModel.HeroId != heroModel.HeroId)
                {
                    // CanApplySkill filters who receives the skill, but the apply effect is shown
                    // on every other hero with a display object, whether or not the skill was
                    // applied to it. For example, with heroes A (caster), B and C, where only B
                    // accepts the skill, B gets ApplySkill while both B and C show the effect.
                    if (targetHeroModel.CanApplySkill(heroModel))
                    {
                        targetHeroModel.ApplySkill(heroModel);
                    }
                    
                    var targetHero = Hero.GetHeroGameObject(targetHeroModel);
                    if (targetHero != null)
                    {
                        targetHero.ShowSkillApplyEffect(heroModel);
                    }
                }
            }
        }
    }
}
