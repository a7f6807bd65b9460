/*
 * Serves tutorial content from master data. Sequence lists come from one tutorial id and are
 * ordered by sequence_no; the city and technology ids are constants, and a battle tutorial names
 * its own. BattlePreparation builds both armies through Army, then writes map, limits and armies
 * into a battle setting. When no setting is passed, it uses the current battle's first setting.
 * Easy tutorials are bit flags in a long kept in the person data: clearing ORs in the type's
 * value, and a type counts as cleared once any of its bits is set.
 */
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// Tutorial sequences from the tutorial master, the battle of a battle tutorial, and the easy
    /// tutorials, whose cleared kinds are kept as bits in the person data.
    /// </summary>
    public class TutorialService : ITutorialService
    {
        public IList<ITutorial> GetCitySequenceList()
        {
            return GetTutorialList(G.constant.CITY_TUTORIAL_ID);
        }

        public IList<ITutorial> GetBattleSequenceList(int battleTutorialId)
        {
            // The battle tutorial master names the tutorial whose sequence is used.
            return GetTutorialList(G.tutorialMRepos.GetBattleTutorialMaster(battleTutorialId).tutorial_id);
        }

        public IList<ITutorial> GetTechnologySequenceList()
        {
            return GetTutorialList(G.constant.TECHNOLOGY_TUTORIAL_ID);
        }

        public IList<ITutorial> GetTutorialList(int tutorialId)
        {
            // Ordered by sequence_no whatever order the repository returns.
            return G.tutorialMRepos.GetTutorialSequenceMaster(tutorialId)
                .OrderBy(m => m.sequence_no)
                .Select(m => (ITutorial)new Tutorial(m))
                .ToList();
        }

        /// <summary>
        /// Sets up the tutorial battle: map, limits and both armies from their deck and technology
        /// packs. Without a setting, the current battle condition (the first setting) is set up.
        /// </summary>
        public void BattlePreparation(int battleTutorialId, BattleSetting campaingSetting = null)
        {
            var master = G.tutorialMRepos.GetBattleTutorialMaster(battleTutorialId);
            // The map is null when the master has no map id.
            var map = master.battle_map_id.HasValue ? G.battleMRepos.GetMap(master.battle_map_id.Value) : null;
            // The player army gets no AI map; both armies get an empty name and level 1.
            var myArmy = Army(master.player_deck_id, master.player_civ, master.player_age, master.player_technology_pack_id, null, string.Empty, 1);
            // Filled by Army with the enemy AI of each slot.
            var enemyAI = new Dictionary<int, int>();
            var enemyArmy = Army(master.enemy_deck_id, master.enemy_civ, master.enemy_age, master.enemy_technology_pack_id, enemyAI, string.Empty, 1);
            // Both armies go to BattleCondition before its first setting is read, and the same
            // army objects are assigned to the setting below.
            if (campaingSetting == null)
            {
                // The current battle, which TutorialModel has just started over with one setting.
                BattleCondition.SetUpMyArmyData(myArmy);
                BattleCondition.SetUpEnemyArmyData(enemyArmy);
                campaingSetting = BattleCondition.GetBattleSetting(0);
            }
            campaingSetting.IsTutorial = true;
            campaingSetting.Map = map;
            // Missing master values fall back to 0, or to false for fog.
            campaingSetting.TimeLimit = master.time_limit_sec ?? 0;
            campaingSetting.ExistsFog = master.fog_enable ?? false;
            campaingSetting.InitialBattleResource = master.initial_battle_resource ?? 0;
            campaingSetting.BattleResourceAddInterval = master.battle_resource_add_interval ?? 0;
            campaingSetting.MyArmy = myArmy;
            campaingSetting.EnemyArmy = enemyArmy;
            campaingSetting.EnemyAI = enemyAI;
        }

        /// <summary>
        /// An army of a deck pack and a technology pack; the enemy AI of each slot goes into ai when given.
        /// </summary>
        internal static ActiveArmy Army(int? deckPackId, int? civId, int? age, int? technologyPackId, Dictionary<int, int> ai, string name, int level)
        {
            // Fixed-size slots; a slot without a unit keeps a null hero, soldier 0 and count 0.
            var heroes = new IHero[Constants.DECK_MEMBER_COUNT];
            var soldiers = new int[Constants.DECK_MEMBER_COUNT];
            var counts = new int[Constants.DECK_MEMBER_COUNT];
            int civ = civId ?? 0;
            int civAge = age ?? 0;
            if (deckPackId.HasValue)
            {
                foreach (var unit in G.unitMRepos.GetDeckPackMaster(deckPackId.Value))
                {
                    int i = unit.order_id;
                    // An order_id outside 0 to DECK_MEMBER_COUNT - 1 is skipped rather than
                    // throwing.
                    if (i < 0 || i >= Constants.DECK_MEMBER_COUNT)
                    {
                        continue;
                    }
                    // Every hero takes the army's civilization and age; a later unit with the same
                    // order_id overwrites the slot.
                    heroes[i] = new Hero(new PersonHero(int.MaxValue, 0, 0, unit.hero_level, unit.hero_m_id, 0), civ, civAge);
                    soldiers[i] = unit.soldier_id;
                    counts[i] = unit.soldier_quantity;
                    if (ai != null)
                    {
                        // Keyed by the same slot index, so ai[i] belongs to heroes[i].
                        ai[i] = unit.enemy_ai;
                    }
                }
            }
            // Without a pack, the army gets an empty technology list.
            var technologies = technologyPackId.HasValue
                ? G.technologyMRepos.GetTechnologyPackMaster(technologyPackId.Value).Select(t => t.technology_m_id).ToList()
                : new List<int>();
            return new ActiveArmy(0, 0, civ, civAge, technologies, heroes, soldiers, counts, name, level);
        }

        public bool IsNotClearSecretBox { get { return IsNotClear(EasyTutorialType.GACHA); } }

        public bool IsNotClearEnchant { get { return IsNotClear(EasyTutorialType.ENCHANT); } }

        public bool IsNotClearTechnology { get { return IsNotClear(EasyTutorialType.TECHNOLOGY); } }

        public bool IsNotClearObjective { get { return IsNotClear(EasyTutorialType.OBJECTIVE); } }

        public bool IsNotClearDeck { get { return IsNotClear(EasyTutorialType.DECK); } }

        public bool IsNotClearWorldMap { get { return IsNotClear(EasyTutorialType.WORLD_MAP); } }

        public bool IsNotClearBattle { get { return IsNotClear(EasyTutorialType.BATTLE); } }

        public bool IsNotClearRanking { get { return IsNotClear(EasyTutorialType.RANKING); } }

        /// <summary>
        /// The pages of the kind; its bit is 1 &lt;&lt; the master's category number.
        /// </summary>
        public IList<IEasyTutorial> GetEasyTutorialList(EasyTutorialType type)
        {
            var list = new List<IEasyTutorial>();
            foreach (EasyTutorialCategory category in System.Enum.GetValues(typeof(EasyTutorialCategory)))
            {
                // Example: category 3 matches a type whose value is 8, that is 1L << 3; pages from
                // every matching category are collected.
                if ((long)type != 1L << (int)category)
                {
                    continue;
                }
                // Pages are ordered by page_no.
                foreach (var m in G.tutorialMRepos.GetEasyTutorialMaster(category).OrderBy(m => m.page_no))
                {
                    list.Add(new EasyTutorial(m.page_no, m.asset_bundle, m.graphic, m.description));
                }
            }
            return list;
        }

        public void ClearEasyTutorial(EasyTutorialType type)
        {
            // Null progress counts as 0; OR keeps earlier bits, so 0b0101 | 0b0010 gives 0b0111.
            G.personDataService.EasyTutorialProgress = (G.personDataService.EasyTutorialProgress ?? 0) | (long)type;
        }

        private static bool IsNotClear(EasyTutorialType type)
        {
            // Not cleared while none of the type's bits is set in the progress; null progress
            // means nothing is cleared.
            return ((G.personDataService.EasyTutorialProgress ?? 0) & (long)type) == 0;
        }
    }
}
