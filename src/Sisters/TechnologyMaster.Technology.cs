/*
 * Gives technology_m rows the ITechnology view that the tree uses. Fixed values come straight from
 * the row's fields, while civilization membership, unlock state, rewards and unlockable units are
 * looked up through the global G repositories and services on every access. UnlockStatus combines
 * the player's tree, current civilization and civilization points into one status. Unlock spends
 * points, marks the tree and queues a command, while AutoUnlock only marks the tree. Nothing is
 * cached, so each property reflects the current state of those services.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Linq;
    using DataModel;
    using DataModelImplements;

    /// <summary>
    /// A technology row is the technology that the tree shows: what it costs and unlocks comes
    /// from the master data, whether it is unlocked from the player's tree and civilization.
    /// </summary>
    public partial class TechnologyMaster : ITechnology
    {
        public string Name { get { return Localizer.Translate(this.name); } }

        public int CivilizationPointToUnlock { get { return this.civilization_point; } }

        public int Age { get { return this.age; } }

        public int Level { get { return this.level; } }

        public string Graphic { get { return this.graphic; } }

        public string EffectDescription { get { return Localizer.Translate(this.effect_description); } }

        /// <summary>
        /// effect_rate is in millionths.
        /// </summary>
        public double EffectFactor { get { return this.effect_rate / 1000000.0; } }

        public TechnologyCategory Category { get { return this.target_category; } }

        public bool CommonBundle { get { return this.common_bundle; } }

        public IEnumerable<int> BelongsToCivilizations
        {
            // Queries the civilization links for this id and copies the ids into an array, so each
            // read runs the lookup again.
            get { return G.technologyMRepos.GetTechnologyCivilizationMasterList(this.technology_m_id).Select(t => t.civilization_m_id).ToArray(); }
        }

        public IEnumerable<CivilizationMaster> BelongsToCivilizationMasters
        {
            get { return BelongsToCivilizations.Select(id => G.technologyMRepos.GetCivilizationMaster(id)).ToArray(); }
        }

        public bool IsStrengthenTech
        {
            get
            {
                // Only these four categories count as strengthening. Every other category,
                // including values not named here, returns false.
                switch (this.target_category)
                {
                    case TechnologyCategory.soldier_strengthen:
                    case TechnologyCategory.battle_building_strengthen:
                    case TechnologyCategory.weapon_strengthen:
                    case TechnologyCategory.soldier_strengthen_all:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool IsBelongsToAllCivilizations
        {
            // Compares only counts. With four civilization masters, a technology linked to four
            // civilizations gives true, and one linked to three gives false.
            get { return BelongsToCivilizations.Count() == G.technologyMRepos.GetCivilizationMaster().Count(); }
        }

        public bool IsUnlocked { get { return G.technologyTree.IsUnlockedTechnology(this.technology_m_id); } }

        public bool IsCampaignTechnology { get { return this.campaign_unlock; } }

        public bool IsAgeUnlockTechnology { get { return this.age_unlock; } }

        /// <summary>
        /// The scenario whose reward is this technology; null when no scenario gives it.
        /// </summary>
        public ICampaignScenario CampaignScenario
        {
            get
            {
                // Takes the first reward row whose element_m_id is this technology, so a
                // technology listed by several rewards resolves to whichever row comes first.
                var reward = G.campaignMRepos.GetTechnologyRewardMasterList().FirstOrDefault(t => t.element_m_id == this.technology_m_id);
                if (reward == null)
                {
                    return null;
                }
                // Also returns null when the reward names a scenario id that no campaign category
                // contains.
                return G.campaignService.CampaignCategories
                    .SelectMany(t => t.CampaignScenarios)
                    .FirstOrDefault(t => t.CampaignScenarioID == reward.campaign_scenario_id);
            }
        }

        /// <summary>
        /// AVAILABLE when the player may unlock it now; otherwise every reason that stands in the
        /// way.
        /// </summary>
        public TechnologyUnlockStatus UnlockStatus
        {
            get
            {
                // Each of the first three checks returns a single status and stops, so an unlocked
                // technology never reports campaign or age reasons.
                if (IsUnlocked)
                {
                    return TechnologyUnlockStatus.ALREADY_UNLOCKED;
                }
                if (this.campaign_unlock)
                {
                    return TechnologyUnlockStatus.UNLOCK_CAMPAIGN;
                }

                if (this.age_unlock)
                {
                    return TechnologyUnlockStatus.INSUFFICIENT_AGE_AUTO;
                }

                ICivilization civilization = G.playerCivilization.CurrentCivilization;
                // From here the remaining reasons are OR-ed together as flags. For example, a
                // technology of another civilization that also costs more points than the player
                // has gives CIVILIZATION_DISCREPANCY | CIVILIZATION_POINT_SHORTAGE.
                TechnologyUnlockStatus status = 0;
                if (!BelongsToCivilizations.Contains(civilization.CivilizationID))
                {
                    status |= TechnologyUnlockStatus.CIVILIZATION_DISCREPANCY;
                }
                if (civilization.Age < this.age)
                {
                    status |= TechnologyUnlockStatus.INSUFFICIENT_AGE;
                }
                // One required technology that is still locked is enough to set
                // PREREQUISITE_NOT_MET. A technology with no precondition rows passes.
                if (G.technologyMRepos.GetTechnologyPreconditionMasterList(this.technology_m_id).Any(t => !G.technologyTree.IsUnlockedTechnology(t.required_technology_m_id)))
                {
                    status |= TechnologyUnlockStatus.PREREQUISITE_NOT_MET;
                }
                if (G.playerService.CivilizationPoint < this.civilization_point)
                {
                    status |= TechnologyUnlockStatus.CIVILIZATION_POINT_SHORTAGE;
                }
                // Zero means no flag was set, and that case is reported as AVAILABLE.
                return status == 0 ? TechnologyUnlockStatus.AVAILABLE : status;
            }
        }

        /// <summary>
        /// Unlocks it in the player's tree for its civilization points, and queues the unlock for the server.
        /// </summary>
        public void Unlock()
        {
            // No status check is made here. The cost is added to the consumed points first, then
            // the tree is updated, then the same id and cost are queued.
            G.playerService.ConsumedCivilizationPoint += this.civilization_point;
            G.technologyTree.Unlock(this.technology_m_id);
            G.commandQueue.UnlockTechnology(this.technology_m_id, this.civilization_point);
        }

        /// <summary>
        /// An age brings its technologies free of points.
        /// </summary>
        public void AutoUnlock()
        {
            // Unlike Unlock, this spends no points and queues no command, so only the local tree
            // changes.
            G.technologyTree.Unlock(this.technology_m_id);
        }

        public ITechnologyGridGraphics GetTechnologyGridGraphics()
        {
            return new TechnologyGridGraphics(this.background_graphic, this.confirm_background_graphic, this.class_icon_graphic);
        }

        /// <summary>
        /// 0 when it unlocks no soldier.
        /// </summary>
        public int GetTechnologyUnlockSoldierId()
        {
            var soldier = G.unitMRepos.GetBattleSoldierMasterByTechnology(this.technology_m_id);
            // The id is returned as it is, so callers can tell "no soldier" apart only by
            // comparing with 0.
            return soldier != null ? soldier.id : 0;
        }

        /// <summary>
        /// The weapon as the player's civilization builds it; null when it unlocks none.
        /// </summary>
        public WeaponSiegeBasic GetTechnologyUnlockWeaponSiege()
        {
            var weapon = G.unitMRepos.GetWeaponSiegeMasterByTechnology(this.technology_m_id);
            if (weapon == null)
            {
                return null;
            }
            int civilizationId = G.playerCivilization.CurrentCivilization.CivilizationID;
            // The graphic is looked up by weapon id and the current civilization's id, so the same
            // technology gives different graphics for different civilizations.
            return new WeaponSiegeBasic(weapon, G.unitMRepos.GetWeaponSiegeGraphicMaster(weapon.battle_weapon_siege_m_id, civilizationId), this);
        }

        /// <summary>
        /// The battle building level as the player's civilization builds it; null when it unlocks
        /// none.
        /// </summary>
        public BattleBuildingBasic GetTechnologyUnlockBattleBuilding()
        {
            var level = G.unitMRepos.GetBattleBuildingLevelMaster(this.technology_m_id);
            if (level == null)
            {
                return null;
            }
            int civilizationId = G.playerCivilization.CurrentCivilization.CivilizationID;
            // The building master, graphic and underlay are all keyed by the level row's building
            // id. The two graphics are also keyed by its level number and the current
            // civilization.
            return new BattleBuildingBasic(
                G.unitMRepos.GetBattleBuildingMaster(level.battle_building_m_id),
                level,
                G.unitMRepos.GetBattleBuildingGraphicMaster(level.battle_building_m_id, level.level, civilizationId),
                G.unitMRepos.GetBattleBuildingUnderlayGraphicMaster(level.battle_building_m_id, level.level, civilizationId),
                this);
        }
    }
}
