/*
 * Keeps the player's owned heroes and battle decks in memory, lets the UI edit the slots of the
 * favorite (active) deck, and saves, buys or resets decks through the remote deck service. Each
 * deck is a DeckData row whose arrays map a slot to a hero id and a soldier type id, with 0
 * meaning empty. originalDeck keeps the last server state, so IsChanged can compare against it and
 * ResetQueue can roll back to it. Sorting helpers and two recommendation comparators order heroes
 * and soldiers, and SetRecommendedDeck fills the active deck from them, passing the chosen heroes
 * and the current slot to SoldierComparator through static fields that must be set before a
 * recommendation sort. The merge, enchant, level cap and transcendence members work out costs,
 * exp, levels and validity flags from master repositories and the player's resources, and apply
 * server merge and sell results to the hero map.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Sisters;
using DataModel;
using DataModelRemote;
using DataModel.TroopsClasses;
using DataModel.MergeValidation;
using ResourceSet = DataModel.ResourceSet;

namespace DataModelImplements
{
    /// <summary>
    /// Holds the heroes keyed by person hero id and one DeckData per deck page. Most deck edits act
    /// on decks[FavoriteIndex], and they reach the server only through SaveDeck.
    /// </summary>
    public class DeckService : IDeckService
    {
        /// <summary>
        /// Editable copy of one server deck. Each array index is a slot order, and any slot the
        /// server's hero list does not mention keeps 0 for both its hero and its soldier.
        /// </summary>
        public class DeckData
        {
            public DeckData(PersonBattleDeck data)
            {
                ID = data.id;
                Name = data.name;
                // Slots are sized by DECK_MEMBER_COUNT, so every order_id in the server list must
                // be below that count to fit the arrays.
                Heroes = new long[Constants.DECK_MEMBER_COUNT];
                for (int i = 0; i < Constants.DECK_MEMBER_COUNT; ++i)
                    Heroes[i] = 0;
                SoldierTypeIds = new int[Constants.DECK_MEMBER_COUNT];
                for (int i = 0; i < Constants.DECK_MEMBER_COUNT; ++i)
                    SoldierTypeIds[i] = 0;
                // Each detail fills the slot named by its order_id, and a later detail with the
                // same order_id wins. A server list with slots 0 and 2 leaves slot 1 at 0.
                foreach (PersonBattleDeckDetail x in data.hero_list) {
                    Heroes[x.order_id] = x.hero_id;
                    SoldierTypeIds[x.order_id] = x.soldier_id;
                }
            }

            public long ID { get; private set; }
            public string Name { get; set; }
            public long[] Heroes { get; private set; }
            public int[] SoldierTypeIds { get; private set; }

            /// <summary>
            /// Reads the favorite through the global G.deckService and compares deck ids, so the
            /// answer follows FavoriteIndex whenever it changes.
            /// </summary>
            public bool IsFavorite {
                get {
                    DeckService d = G.deckService;
                    return d.GetDeck(d.FavoriteIndex).ID == ID;
                }
            }

            /// <summary>
            /// Turns the row back into the server form. Empty slots (hero id 0) are dropped and
            /// each kept slot's index becomes its order_id, so slots {5, 0, 9} give two details
            /// with order_id 0 and 2, the inverse of the constructor. The caller supplies pageId,
            /// and SaveDeck passes the list index.
            /// </summary>
            public PersonBattleDeck ToSister(int pageId)
            {
                List<PersonBattleDeckDetail> list = new List<PersonBattleDeckDetail>();
                for (int i = 0; i < Heroes.Length; ++i) {
                    if (Heroes[i] == 0)
                        continue;
                    list.Add(new PersonBattleDeckDetail(Heroes[i], SoldierTypeIds[i], i));
                }
                return new PersonBattleDeck(ID, Name, pageId, IsFavorite, list);
            }
            
            /// <summary>
            /// Compares id, name, favorite flag and every slot's hero and soldier. Both sides work
            /// out IsFavorite against the same current FavoriteIndex, so IsChanged catches a
            /// changed favorite through FirstFavoriteIndex instead. The argument must be a DeckData
            /// whose arrays are at least as long as this one's.
            /// </summary>
            public bool IsIdenticalTo(object obj)
            {
                DeckData other = (DeckData) obj;
                if (ID != other.ID || Name != other.Name || IsFavorite != other.IsFavorite)
                    return false;
                for (int i = 0; i < Heroes.Length; ++i)
                    if (Heroes[i] != other.Heroes[i])
                        return false;
                for (int i = 0; i < SoldierTypeIds.Length; ++i)
                    if (SoldierTypeIds[i] != other.SoldierTypeIds[i])
                        return false;
                return true;
            }
        }

        /// <summary>
        /// Orders heroes for the Recommendation sort, best first.
        /// </summary>
        public class HeroComparator : IComparer<IHero>
        {
            public HeroComparator()
            {
            }
         
            /// <summary>
            /// Negating the ascending result makes List.Sort put the highest score first.
            /// </summary>
            public int Compare(IHero lhs, IHero rhs)
            {
                return -1 * this.CompareAscendingOrder(lhs, rhs);
            }
            
            /// <summary>
            /// Score decides first. Equal scores fall back, in order, to having a skill, higher
            /// rarity, higher level and higher person_hero_id, each counted as greater. The result
            /// is 0 only when all of these tie.
            /// </summary>
            private int CompareAscendingOrder(IHero lhs, IHero rhs)
            {
                double lhsScore = this.GetRecommendationScore(lhs);
                double rhsScore = this.GetRecommendationScore(rhs);
                
                // おすすめスコアで優先順位を判定して終了
                if (lhsScore > rhsScore) return 1;
                if (lhsScore < rhsScore) return -1;

                // 以降複福座がいたら、スキルがあるか、レアリティが高いか、レベルが高いか、IDでソート
                if (lhs.Skill != null && rhs.Skill == null) return 1;
                if (lhs.Skill == null && rhs.Skill != null) return -1;
                if (lhs.Rarity > rhs.Rarity) return 1;
                if (lhs.Rarity < rhs.Rarity) return -1;
                if (lhs.Level > rhs.Level) return 1;
                if (lhs.Level < rhs.Level) return -1;
                if (lhs.person_hero_id > rhs.person_hero_id) return 1;
                if (lhs.person_hero_id < rhs.person_hero_id) return -1;
                
                // ここまで要素が同じだったらもうしかたねえ（同一要素か？）
                return 0;
            }
            
            /// <summary>
            /// Score is the bonus rate times the soldier count. A hero with rate 1.5 and 100
            /// soldiers scores 150 and sorts before one with rate 1.2 and 120 soldiers, which
            /// scores 144.
            /// </summary>
            private double GetRecommendationScore(IHero hero)
            {                
                return hero.TotalBonusParameterRate * hero.NumberOfSoldier;
            }
        }
        
        /// <summary>
        /// Orders soldiers for the Recommendation sort, best first, scoring each one against the
        /// hero that SetRecommendedDeck is placing now.
        /// </summary>
        public class SoldierComparator : IComparer<ISoldier>
        {
            public SoldierComparator()
            {
            }

            public int Compare(ISoldier lhs, ISoldier rhs)
            {
                return -1 * this.CompareAscendingOrder(lhs, rhs);
            }
             
            /// <summary>
            /// After the score, ties go to higher Health, then higher Attack divided by
            /// AttackSpeed, then Defense, RangeDefense and MoveSpeed in turn.
            /// </summary>
            private int CompareAscendingOrder(ISoldier lhs, ISoldier rhs)
            {          
                // おすすめスコアで優先順位を判定して終了
                double lhsScore = this.GetRecommendationScore(lhs);
                double rhsScore = this.GetRecommendationScore(rhs);
                if (lhsScore > rhsScore) return 1;
                if (lhsScore < rhsScore) return -1;

                // 以降複福座がいたら、HP>ATK>DEF>RDEF>SPEEDで判定
                if (lhs.Health > rhs.Health) return 1;
                if (lhs.Health < rhs.Health) return -1;
                
                // Attack over AttackSpeed serves as a tie-break. A soldier with attack 30 and
                // speed 2 gives 15 and beats one with attack 40 and speed 4, which gives 10.
                double lhsDps = lhs.Attack / lhs.AttackSpeed;
                double rhsDps = rhs.Attack / rhs.AttackSpeed;
                if (lhsDps > rhsDps) return 1;
                if (lhsDps < rhsDps) return -1;
                
                if (lhs.Defense > rhs.Defense) return 1;
                if (lhs.Defense < rhs.Defense) return -1;
                if (lhs.RangeDefense > rhs.RangeDefense) return 1;
                if (lhs.RangeDefense < rhs.RangeDefense) return -1;
                if (lhs.MoveSpeed > rhs.MoveSpeed) return 1;
                if (lhs.MoveSpeed < rhs.MoveSpeed) return -1;
                
                // ここまで要素が同じだったらもうしかたねえ（同一要素か？）
                return 0;
            }
            
            /// <summary>
            /// Takes the hero for the current slot from the static ChoicedHeroes at number_counter.
            /// SetRecommendedDeck sets both, and both must be set before any Recommendation soldier
            /// sort.
            /// </summary>
            private double GetRecommendationScore(ISoldier s)
            {
               IHero chosen = DeckService.ChoicedHeroes[DeckService.number_counter];
               // When the hero affects this soldier, the hero's effect values multiply the
               // matching stats. Otherwise every multiplier stays 1.0 and only the raw stats and
               // the coefficients count.
               bool effection = DeckService.isEffectHeroSoldier(chosen, s.Master);
               double coeff_one = 1.0;
               double hp = effection ? chosen.EffectHpValue : coeff_one;
               double attack = effection ? chosen.EffectAttackPowerValue : coeff_one;
               double defense = effection ? chosen.EffectDefensePowerValue : coeff_one;
               double defense_r = effection ? chosen.EffectRangeDefensePowerValue : coeff_one;
               double move_speed = effection ? chosen.EffectMoveSpeedValue : coeff_one;
               double attack_speed = effection ? chosen.EffectAttackSpeedValue : coeff_one;
                
               // Weighted sum of the stats, with attack divided by attack speed. With every
               // coefficient at 1, no hero effect, Health 100, Attack 20, AttackSpeed 2, Defense
               // 5, RangeDefense 5 and MoveSpeed 10, the score is 100 + 10 + 5 + 5 + 10 = 130.
               return hp * s.Health * G.constant.RECOMMEND_DECK_COEFFICIENT_SOLDIER_HP +
                          attack * s.Attack / (attack_speed * s.AttackSpeed) * G.constant.RECOMMEND_DECK_COEFFICIENT_SOLDIER_ATK +
                            defense * s.Defense * G.constant.RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_MELEE +
                              defense_r * s.RangeDefense * G.constant.RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_RANGED +
                                move_speed * s.MoveSpeed * G.constant.RECOMMEND_DECK_COEFFICIENT_SOLDIER_SPEED;
            }
        }
        
        /// <summary>
        /// Maps each group to the soldier types it admits, for the group filter in
        /// GetSelectableSoldiers. The unique group repeats types that are also listed under
        /// swordsman, cavalry and archer, so one type can belong to two groups.
        /// </summary>
        public static Dictionary<SoldierGroupType, IList<SoldierType>> SoldierGroup = new Dictionary<SoldierGroupType, IList<SoldierType>>{
			    { SoldierGroupType.swordsman,   new List<SoldierType>(){SoldierType.militia, SoldierType.woad_raider, SoldierType.throwing_axeman, SoldierType.samurai, SoldierType.berserk} },
			    { SoldierGroupType.spear_man,   new List<SoldierType>(){SoldierType.spear_man} },
			    { SoldierGroupType.cavalry,     new List<SoldierType>(){SoldierType.cavalry, SoldierType.tarkan, SoldierType.mameluke} },
			    { SoldierGroupType.archer,      new List<SoldierType>(){SoldierType.archer, SoldierType.longbow_man, SoldierType.crossbow_man} },
			    { SoldierGroupType.unique,      new List<SoldierType>(){SoldierType.longbow_man, SoldierType.woad_raider, SoldierType.crossbow_man, SoldierType.throwing_axeman, SoldierType.tarkan, SoldierType.samurai, SoldierType.mameluke, SoldierType.berserk} }
		};

        /// <summary>
        /// Every owned hero, keyed by person hero id. Deck slots store these ids, and
        /// GetDeckInternal resolves them here.
        /// </summary>
        private Dictionary<long, Hero> heroes;
        /// <summary>
        /// One row per deck page, in server order. The index is the page id that SaveDeck passes to
        /// ToSister.
        /// </summary>
        private List<DeckData> decks;
        /// <summary>
        /// Server state as last loaded or saved, kept as the list given to CreateDeckFromSister.
        /// IsChanged compares against it and ResetQueue rebuilds from it.
        /// </summary>
        public IList<PersonBattleDeck> originalDeck;
        /// <summary>
        /// Slot index that SetRecommendedDeck is filling. SoldierComparator uses it as an index
        /// into ChoicedHeroes.
        /// </summary>
        public static int number_counter = 0;
        /// <summary>
        /// Heroes picked by SetRecommendedDeck, in slot order. It stays null until that method
        /// first runs.
        /// </summary>
        public static List<IHero> ChoicedHeroes = null;
        
        /// <summary>
        /// Backing field for TempSelectedItems, whose setter checks the entries.
        /// </summary>
        private List<IMyItem> tempSeletedItems;
        
        /// <summary>
        /// Ability types shown for civilization passive effects. Masters for any other ability are
        /// skipped.
        /// </summary>
        private static List<SoldierAbilityType> civDisplayableAbility = new List <SoldierAbilityType> {
            SoldierAbilityType.hp,
            SoldierAbilityType.attack_power,
            SoldierAbilityType.defense_power,
            SoldierAbilityType.range_defense_power,
            SoldierAbilityType.move_speed,
            SoldierAbilityType.attack_speed
        };
        
        /// <summary>
        /// Ability types shown for technology passive effects. It is the civilization list without
        /// move speed and attack speed.
        /// </summary>
        private static List<SoldierAbilityType> techDisplayableAbility = new List <SoldierAbilityType> {
            SoldierAbilityType.hp,
            SoldierAbilityType.attack_power,
            SoldierAbilityType.defense_power,
            SoldierAbilityType.range_defense_power
        };
        
        /// <summary>
        /// True when the hero boosts the given soldier, in any of three ways: its all-category
        /// flag, a category match looked up through BattleSoldierCategory, or an exact soldier type
        /// match. The none checks stop a hero with no category or type from matching soldiers whose
        /// category or type is also none. The dictionary lookup throws KeyNotFoundException for a
        /// soldier type that is not in the map.
        /// </summary>
        public static bool isEffectHeroSoldier(IHero hero, BattleSoldierMaster soldierMaster) {
            if (hero.isEffectAllSoldierCategoty) // This method is matching includes effect_soldier_category_all.
                return true;
            if (DeckService.BattleSoldierCategory[soldierMaster.soldier_type] == hero.SoldierCategory && hero.SoldierCategory != SoldierCategory.none)
                return true;
            if (hero.SoldierType == soldierMaster.soldier_type && hero.SoldierType != SoldierType.none)
                return true;
            return false;
        }
        
        /// <summary>
        /// Fetched from the technology repository on each access. This class keeps no copy.
        /// </summary>
        public static Dictionary<SoldierType , SoldierCategory> BattleSoldierCategory
        {
            get { return G.technologyMRepos.getBattleSoldierCategory(); }
        }

        /// <summary>
        /// Builds the hero map first, then the deck rows. Dictionary.Add throws on a duplicate hero
        /// id, and deck hero ids must refer to heroes in the given list for GetDeckInternal to
        /// resolve them later.
        /// </summary>
        public DeckService(PrivatePerson person, IList<PersonHero> heroes, IList<PersonBattleDeck> decks, int mergeSuccessBonus)
        {
            this.DeckEnablePage = person.deck_enable_page;
            this.heroes = new Dictionary<long, Hero>();
            foreach (PersonHero data in heroes) {
                this.heroes.Add(data.id, new Hero(data));
            }
            this.CreateDeckFromSister(decks);
            this.MergeSuccessBonus = mergeSuccessBonus;
        }

        public int DeckEnablePage { get; private set; }

        [Obsolete("FIXME: omit")]
        public int MaxOwningHeroLimit
        {
            get { return 99999999; }
        }

        /// <summary>
        /// Index in decks of the deck marked favorite. Every slot edit uses it as the active deck.
        /// </summary>
        public int FavoriteIndex { get; private set; }
        /// <summary>
        /// Favorite index as last loaded, so IsChanged can tell whether the player picked another
        /// favorite.
        /// </summary>
        private int FirstFavoriteIndex { get; set; }

        [Obsolete("FIXME: omit")]
        public int MergeSuccessBonus { get; private set; }

        /// <summary>
        /// Built anew on every read from decks[FavoriteIndex] and the hero map.
        /// </summary>
        public Deck ActiveDeckInternal { get { return this.GetDeckInternal(this.FavoriteIndex); } }
        public IDeck ActiveDeck { get { return this.ActiveDeckInternal; } }

        /// <summary>
        /// Replaces the deck rows and originalDeck with the given server list. FavoriteIndex and
        /// FirstFavoriteIndex take the index of the last deck flagged favorite, and if no deck is
        /// flagged both keep their previous values.
        /// </summary>
        public IList<DeckData> CreateDeckFromSister(IList<PersonBattleDeck> decks)
        {
            originalDeck = decks;
            this.decks = new List<DeckData>();
            for (int i = 0; i < decks.Count; ++i) {
                PersonBattleDeck data = decks[i];
                this.decks.Add(new DeckData(data));
                if (data.is_favorite) {
                    this.SetFavoriteIndex(i);
                    this.FirstFavoriteIndex = i;
                }
            }
            return this.decks;
        }

        /// <summary>
        /// Resolves slot hero ids to Hero objects and leaves null for empty slots. An id that is
        /// not in the hero map throws KeyNotFoundException.
        /// </summary>
        private Deck GetDeckInternal(int index)
        {
            Hero[] deckHeroes = new Hero[Constants.DECK_MEMBER_COUNT];
            for (int i = 0; i < Constants.DECK_MEMBER_COUNT; ++i) {
                long heroId = decks[index].Heroes[i];
                deckHeroes[i] = heroId == 0 ? null : heroes[heroId];
            }
            return new Deck(decks[index].ID, decks[index].Name, deckHeroes, decks[index].SoldierTypeIds);
        }

        private IDeck GetDeck(int index)
        {
            return this.GetDeckInternal(index);
        }

        /// <summary>
        /// One Deck per row, in page order, each built anew through GetDeckInternal.
        /// </summary>
        public IDeck[] GetDecks()
        {
            List<IDeck> temp = new List<IDeck>();
            for (int i = 0; i < decks.Count; ++i) {
                temp.Add(this.GetDeck(i));
            }
            return temp.ToArray();
        }
        
        /// <summary>
        /// Only stores the index. It does not check the range, and the choice reaches the server
        /// only through SaveDeck.
        /// </summary>
        public void SetFavoriteIndex(int favoriteIndex)
        {
            FavoriteIndex = favoriteIndex;
        }

        /// <summary>
        /// Null or empty names are Empty. Length is measured in UTF-8 bytes, not characters, so a
        /// 14-character kana name takes 42 bytes and is TooLong, while 40 ASCII characters pass.
        /// </summary>
        public DeckNameStatus GetStatusDeckName(string name)
        {
            if (String.IsNullOrEmpty(name))
                return DeckNameStatus.Empty;
            int byteCount = Encoding.GetEncoding("UTF-8").GetByteCount(name);
            if (byteCount > 40)
                return DeckNameStatus.TooLong;
            return DeckNameStatus.Available;
        }

        /// <summary>
        /// Renames the active deck without checks. GetStatusDeckName is the check that applies to
        /// names.
        /// </summary>
        public void ChangeActiveDeckName(string name)
        {
            decks[FavoriteIndex].Name = name;
        }
        
        /// <summary>
        /// Puts a hero into a slot of the given deck, or clears the slot when hero is null. It
        /// returns true on a change or a repeat touch, and false when the hero already sits in
        /// another slot or clearing would leave the deck empty. A hero not in the hero map throws.
        /// </summary>
        public bool SetHero(int deckIndex, int memberIndex, IHero hero)
        {
            long[] deckHeroIds = decks[deckIndex].Heroes;
            if (hero != null) {
                long id = hero.person_hero_id;
                if (heroes.ContainsKey(id) == false)
                    throw new Exception(String.Format("trying to set a hero [{0}] not owned", id));
                if (deckHeroIds[memberIndex] == id)
                    return true; // タッチされただけ
                // A hero may occupy only one slot per deck, so moving it means clearing its old
                // slot first.
                for (int i = 0, count = deckHeroIds.Length; i < count; ++i)
                    if (deckHeroIds[i] == hero.person_hero_id)
                        return false;
                deckHeroIds[memberIndex] = id;
                // A slot filled for the first time gets the first soldier type the city lists, so
                // a newly placed hero starts with a soldier type. First throws if the city reports
                // no soldier counts.
                if (decks[deckIndex].SoldierTypeIds[memberIndex] == 0) {
                    // special: SoldierTypeIdが0
                    int initialSoldierTypeId = G.city.GetSoldierCounts().First().Key;
                    this.SetSoldier(deckIndex, memberIndex, initialSoldierTypeId, SoldierSortType.IDDesc);
                }
            } else {
                // Counts the other filled slots. A deck must keep at least one hero, so removing
                // the last one returns false.
                int count = 0;
                for (int i = 0, n = deckHeroIds.Length; i < n; ++i)
                    if (i != memberIndex && deckHeroIds[i] != 0)
                        count++;
                if (count == 0)
                    return false;
                deckHeroIds[memberIndex] = 0;
                // The soldier choice goes with the hero, leaving the slot as empty as the
                // constructor would.
                decks[deckIndex].SoldierTypeIds[memberIndex] = 0;
            }
            return true;
        }

        /// <summary>
        /// Sets a soldier type on a slot after checking it is among the selectable soldiers. A
        /// value of 0 clears the slot's soldier without a check. The sort type only orders the list
        /// being scanned, but Recommendation makes that scan use SoldierComparator and its static
        /// state.
        /// </summary>
        public void SetSoldier(int deckIndex, int memberIndex, int soldierTypeId, SoldierSortType sortType = SoldierSortType.IDDesc)
        {
            if (soldierTypeId != 0) {
                bool found = false;
                IList<ISoldier> myselectables = this.GetSelectableSoldiers(sortType);
                foreach (ISoldier soldier in myselectables) {
                    if (soldier.ID == soldierTypeId)
                        found = true;
                }
                if (found == false)
                    throw new Exception(String.Format("trying to set a soldier [{0}] not owned", soldierTypeId));
            }
            decks[deckIndex].SoldierTypeIds[memberIndex] = soldierTypeId;
        }

        /// <summary>
        /// True when any owned hero reports IsNew.
        /// </summary>
        public bool HasNewHero()
        {
            return heroes.Values.Any(hero => hero.IsNew);
        }

        /// <summary>
        /// Clears the new-hero id list held by the person data service. AddHero fills it again.
        /// </summary>
        public void ReadNewHeroes()
        {
            G.personDataService.NewHeroes = null;
        }

        /// <summary>
        /// Copies the hero map's values and returns them sorted, IDDesc by default.
        /// </summary>
        public IHero[] GetOwnHeroes(HeroSortType heroSortType = HeroSortType.IDDesc)
        {
            List<IHero> temp = new List<IHero>();
            foreach (Hero hero in heroes.Values) {
                temp.Add(hero);
            }
            return SortHero(temp, heroSortType).ToArray();
        }

        /// <summary>
        /// Sorts a copy and leaves the input list untouched. Every key except Recommendation breaks
        /// ties with the higher person_hero_id first, so two level 10 heroes with ids 7 and 3 sort
        /// 7, 3 under both LevelAsc and LevelDesc. A sort type not listed keeps the input order.
        /// </summary>
        private static IList<IHero> SortHero(IList<IHero> heroes, HeroSortType sortType)
        {
            List<IHero> ret = new List<IHero>(heroes);
            switch (sortType)
            {
            case HeroSortType.IDDesc:
                ret.Sort((a, b) => { return b.person_hero_id.CompareTo(a.person_hero_id); });
                break;
            case HeroSortType.LevelAsc:
                ret.Sort((a, b) => { return a.Level == b.Level ? b.person_hero_id.CompareTo(a.person_hero_id) : a.Level.CompareTo(b.Level); });
                break;
            case HeroSortType.LevelDesc:
                ret.Sort((a, b) => { return a.Level == b.Level ? b.person_hero_id.CompareTo(a.person_hero_id) : b.Level.CompareTo(a.Level); });
                break;
            case HeroSortType.NumberOfSoldierAsc:
                ret.Sort((a, b) => {
                    return a.NumberOfSoldier == b.NumberOfSoldier ? b.person_hero_id.CompareTo(a.person_hero_id) : a.NumberOfSoldier.CompareTo(b.NumberOfSoldier);
                });
                break;
            case HeroSortType.NumberOfSoldierDesc:
                ret.Sort((a, b) => {
                    return a.NumberOfSoldier == b.NumberOfSoldier ? b.person_hero_id.CompareTo(a.person_hero_id) : b.NumberOfSoldier.CompareTo(a.NumberOfSoldier);
                });
                break;
            case HeroSortType.RarityAsc:
                ret.Sort((a, b) => { return a.Rarity == b.Rarity ? b.person_hero_id.CompareTo(a.person_hero_id) : a.Rarity.CompareTo(b.Rarity); });
                break;
            case HeroSortType.RarityDesc:
                ret.Sort((a, b) => { return a.Rarity == b.Rarity ? b.person_hero_id.CompareTo(a.person_hero_id) : b.Rarity.CompareTo(a.Rarity); });
                break;
            case HeroSortType.StatusUpRateDesc:
                ret.Sort((a, b) => { return a.StatusUpRate == b.StatusUpRate ? b.person_hero_id.CompareTo(a.person_hero_id) : b.StatusUpRate.CompareTo(a.StatusUpRate); });
                break;
            case HeroSortType.Recommendation:
                // おすすめ順ソート
                ret.Sort(new HeroComparator()); 
                break;
            case HeroSortType.TotalBonusParameterRateAsc:
                ret.Sort((a, b) => {return a.TotalBonusParameterRate == b.TotalBonusParameterRate ? b.person_hero_id.CompareTo(a.person_hero_id) : a.TotalBonusParameterRate.CompareTo(b.TotalBonusParameterRate); });
                break;
            case HeroSortType.TotalBonusParameterRateDesc:
                ret.Sort((a, b) => {return a.TotalBonusParameterRate == b.TotalBonusParameterRate ? b.person_hero_id.CompareTo(a.person_hero_id) : b.TotalBonusParameterRate.CompareTo(a.TotalBonusParameterRate); });
                break;
            case HeroSortType.CreatedAtAsc:
                ret.Sort((a, b) =>{return a.CreatedAt == b.CreatedAt ? b.person_hero_id.CompareTo(a.person_hero_id) : a.CreatedAt.CompareTo(b.CreatedAt);});
                break;
            case HeroSortType.CreatedAtDesc:
                ret.Sort((a, b) =>{return a.CreatedAt == b.CreatedAt ? b.person_hero_id.CompareTo(a.person_hero_id) : b.CreatedAt.CompareTo(a.CreatedAt);});
                break;
            }
            return ret;
        }

        /// <summary>
        /// Returns null instead of throwing when the id is not owned.
        /// </summary>
        public IHero GetHeroByID(long id)
        {
            return heroes.ContainsKey(id) ? heroes[id] : null;
        }

        /// <summary>
        /// Adds a new hero and marks it as both new and known. Add throws if the id is already in
        /// the map.
        /// </summary>
        public void AddHero(PersonHero hero)
        {
            heroes.Add(hero.id, new Hero(hero));
            SetNewHero(hero);
            SetKnownhero(hero);
        }

        /// <summary>
        /// Appends the id once, creating the list when the service has none, and assigns the list
        /// back so the service receives the update.
        /// </summary>
        private void SetNewHero(PersonHero hero)
        {
            List<long> heroIds = G.personDataService.NewHeroes ?? new List<long>();
            if (heroIds.Contains(hero.id) == false) {
                heroIds.Add(hero.id);
                G.personDataService.NewHeroes = heroIds;
            }
        }

        /// <summary>
        /// Adds the hero's id, cast to int, to the known list once, and assigns the list back to
        /// the player service.
        /// </summary>
        private void SetKnownhero(PersonHero hero)
        {
            IList<int> heroMIds = G.playerService.KnownHeroMIds;
            if (heroMIds.Contains((int)hero.id) == false) {
                heroMIds.Add((int)hero.id);
                G.playerService.KnownHeroMIds = heroMIds;
            }
        }

        /// <summary>
        /// Rebuilds the favorite deck from scratch. It clears every slot, picks up to
        /// DECK_MEMBER_COUNT heroes by recommendation, and gives each one the soldier that ranks
        /// best for that hero.
        /// </summary>
        public void SetRecommendedDeck()
        {
            // 現在使用中のデッキを全部外す
            for (int i = 0; i < Constants.DECK_MEMBER_COUNT; ++i) {
                decks[FavoriteIndex].SoldierTypeIds[i] = 0;
                decks[FavoriteIndex].Heroes[i] = 0;
            }
            
            // 使ってない英雄をおすすめ順に並べ替える
            IList<IHero> Heroes = this.GetSelectableHeroesForDeck(HeroSortType.Recommendation);
            List<IHero> BestHeroes = new List<IHero>();
            foreach (IHero hero in Heroes) {
                if (BestHeroes.Count == Constants.DECK_MEMBER_COUNT)
                    break;
                BestHeroes.Add(hero);
            }
            // Shared with SoldierComparator, which scores soldiers against
            // ChoicedHeroes[number_counter].
            ChoicedHeroes = BestHeroes;
            // 優先順位の高い英雄からデッキにつける
            for (int i = 0; i < Constants.DECK_MEMBER_COUNT && i < BestHeroes.Count; ++i) {
                // Set before SetHero and the soldier queries so the comparator scores soldiers for
                // this slot's hero.
                number_counter = i;
                // The slot is empty and its soldier is 0, so SetHero first assigns the city's
                // first soldier type. The steps below then replace it.
                this.SetHero(FavoriteIndex, i, BestHeroes[i]);
                // Soldier filter for this hero: the group for its category (null when the category
                // has no group), plus its exact soldier type when it has one.
                SoldierGroupType? s = GetSoldierGroupType(BestHeroes[i].SoldierCategory);
                IList<ISoldier> soldiers = this.GetSelectableSoldiers(SoldierSortType.Recommendation, s, BestHeroes[i].SoldierType, true);
                // Falls back to the city's first soldier type when nothing matches. With
                // isGetForced set, that happens only when the hero's own soldier type has no match
                // or no soldier types are known.
                int soldierTypeId = (soldiers.Count == 0) ? G.city.GetSoldierCounts().First().Key : soldiers[0].ID;
                // Validation sorts by recommendation again, still reading the same number_counter.
                this.SetSoldier(FavoriteIndex, i, soldierTypeId, SoldierSortType.Recommendation);
            }
        }

        // 兵士のタイプから逆引きしてしまうと、士官学校生のUIに使えないので
        public SoldierGroupType? GetSoldierGroupType(SoldierCategory soldierCategory) 
        {
            // Maps only the four base categories to groups. Every other category gives null, which
            // makes GetSelectableSoldiers skip the group filter.
            switch(soldierCategory) {
                case SoldierCategory.militia:
                    return SoldierGroupType.swordsman;
                case SoldierCategory.spear_man:
                    return SoldierGroupType.spear_man;
                case SoldierCategory.archer:
                    return SoldierGroupType.archer;
                case SoldierCategory.cavalry:
                    return SoldierGroupType.cavalry;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Owned heroes that are not in the active deck, sorted. Heroes in other decks stay
        /// selectable.
        /// </summary>
        public IList<IHero> GetSelectableHeroesForDeck(HeroSortType sortType = HeroSortType.IDDesc)
        {
            IList<IHero> filteredHeroes = new List<IHero>();
            foreach (IHero hero in heroes.Values) {
                bool isInDeck = false;
                foreach (long personHeroId in decks[FavoriteIndex].Heroes) {
                    if (hero.person_hero_id == personHeroId) {
                        isInDeck = true;
                        break;
                    }
                }
                if (isInDeck == false) {
                    filteredHeroes.Add(hero);
                }
            }
            return DeckService.SortHero(filteredHeroes, sortType);
        }

        /// <summary>
        /// Collects candidate soldier type ids from the city's soldier counts plus any type already
        /// set in any deck, so a type kept in a deck stays listed. Filters then apply in order. An
        /// exact soldierType returns its matches, even when there are none. A group returns its
        /// matches when any exist. Otherwise every candidate is returned when no filter was given
        /// or isGetForced is set, and an empty list when not.
        /// </summary>
        public IList<ISoldier> GetSelectableSoldiers(SoldierSortType sortType = SoldierSortType.IDDesc, SoldierGroupType? groupType = null, SoldierType soldierType = SoldierType.none, bool isGetForced = false)
        {
            IList<int> soldierTypeIds = new List<int>(G.city.GetSoldierCounts().Keys);
            foreach (IDeck deck in this.GetDecks()) {
                foreach (Troop troop in deck.GetTroops()) {
                    if (troop.SoldierTypeId != 0 && soldierTypeIds.Contains(troop.SoldierTypeId) == false)
                        soldierTypeIds.Add(troop.SoldierTypeId);
                }
            }
            List<ISoldier> ret = new List<ISoldier>();

            // With soldierType set to samurai, only samurai entries come back, and groupType and
            // isGetForced are ignored.
            if (soldierType != SoldierType.none) {
                foreach (int soldierTypeId in soldierTypeIds) {
                    BattleSoldierMaster m = G.unitMRepos.GetBattleSoldierMaster(soldierTypeId);
                    if (m.soldier_type == soldierType)
                        ret.Add(new Soldier(soldierTypeId));
                }
                return this.SortSoldiers(ret, sortType);
            }

            // With the archer group and no archer types found, the flow falls through, and with
            // isGetForced false the result is then empty.
            if (groupType != null) {
                foreach (int soldierTypeId in soldierTypeIds) {
                    BattleSoldierMaster m = G.unitMRepos.GetBattleSoldierMaster(soldierTypeId);
                    if (SoldierGroup[groupType.Value].Contains(m.soldier_type))
                        ret.Add(new Soldier(soldierTypeId));
                }
                if (ret.Count > 0)
                    return this.SortSoldiers(ret, sortType);
            }

            // && binds tighter than ||, so this reads as: no filters at all, or forced.
            if (soldierType == SoldierType.none && groupType == null || isGetForced == true) {
                foreach (int soldierTypeId in soldierTypeIds) {
                        ret.Add(new Soldier(soldierTypeId));
                    }
            }
            return this.SortSoldiers(ret, sortType);
        }

        /// <summary>
        /// Sorts a copy. The stat keys break ties with the higher ID first, so two soldiers with
        /// equal Health and ids 4 and 2 sort 4, 2 in both HP orders. SortAsc uses only the master's
        /// sort field, and a key not listed keeps the input order.
        /// </summary>
        private IList<ISoldier> SortSoldiers(IList<ISoldier> soldiers, SoldierSortType sortType)
        {
            List<ISoldier> ret = new List<ISoldier>(soldiers);
            switch (sortType)
            {
            case SoldierSortType.SortAsc:
                ret.Sort((a, b) => { return a.Master.sort.CompareTo(b.Master.sort); });
                break;
            case SoldierSortType.IDDesc:
                ret.Sort((a, b) => { return b.ID.CompareTo(a.ID); });
                break;
            case SoldierSortType.HPAsc:
                ret.Sort((a, b) => { return a.Health == b.Health ? b.ID.CompareTo(a.ID) : a.Health.CompareTo(b.Health); });
                break;
            case SoldierSortType.HPDesc:
                ret.Sort((a, b) => { return a.Health == b.Health ? b.ID.CompareTo(a.ID) : b.Health.CompareTo(a.Health); });
                break;
            case SoldierSortType.AttackAsc:
                ret.Sort((a, b) => { return a.Attack == b.Attack ? b.ID.CompareTo(a.ID) : a.Attack.CompareTo(b.Attack); });
                break;
            case SoldierSortType.AttackDesc:
                ret.Sort((a, b) => { return a.Attack == b.Attack ? b.ID.CompareTo(a.ID) : b.Attack.CompareTo(a.Attack); });
                break;
            case SoldierSortType.DefenceAsc:
                ret.Sort((a, b) => { return a.Defense == b.Defense ? b.ID.CompareTo(a.ID) : a.Defense.CompareTo(b.Defense); });
                break;
            case SoldierSortType.DefenceDesc:
                ret.Sort((a, b) => { return a.Defense == b.Defense ? b.ID.CompareTo(a.ID) : b.Defense.CompareTo(a.Defense); });
                break;
            case SoldierSortType.RangeDefenceAsc:
                ret.Sort((a, b) => { return a.RangeDefense == b.RangeDefense ? b.ID.CompareTo(a.ID) : a.RangeDefense.CompareTo(b.RangeDefense); });
                break;
            case SoldierSortType.RangeDefenceDesc:
                ret.Sort((a, b) => { return a.RangeDefense == b.RangeDefense ? b.ID.CompareTo(a.ID) : b.RangeDefense.CompareTo(a.RangeDefense); });
                break;
            case SoldierSortType.MoveSpeedAsc:
                ret.Sort((a, b) => { return a.MoveSpeed == b.MoveSpeed ? b.ID.CompareTo(a.ID) : a.MoveSpeed.CompareTo(b.MoveSpeed); });
                break;
            case SoldierSortType.MoveSpeedDesc:
                ret.Sort((a, b) => { return a.MoveSpeed == b.MoveSpeed ? b.ID.CompareTo(a.ID) : b.MoveSpeed.CompareTo(a.MoveSpeed); });
                break;
            case SoldierSortType.MaxAttackRangeAsc:
                ret.Sort((a, b) => { return a.MaxAttackRange == b.MaxAttackRange ? b.ID.CompareTo(a.ID) : a.MaxAttackRange.CompareTo(b.MaxAttackRange); });
                break;
            case SoldierSortType.MaxAttackRangeDesc:
                ret.Sort((a, b) => { return a.MaxAttackRange == b.MaxAttackRange ? b.ID.CompareTo(a.ID) : b.MaxAttackRange.CompareTo(a.MaxAttackRange); });
                break;
            case SoldierSortType.AttackSpeedAsc:
                ret.Sort((a, b) => { return a.AttackSpeed == b.AttackSpeed ? b.ID.CompareTo(a.ID) : a.AttackSpeed.CompareTo(b.AttackSpeed); });
                break;
            case SoldierSortType.AttackSpeedDesc:
                ret.Sort((a, b) => { return a.AttackSpeed == b.AttackSpeed ? b.ID.CompareTo(a.ID) : b.AttackSpeed.CompareTo(a.AttackSpeed); });
                break;
            case SoldierSortType.SortHeroNameAsc:
                // Names compare by ordinal code points, not by culture rules.
                ret.Sort((a, b) => { return a.Name == b.Name ? b.ID.CompareTo(a.ID) : string.CompareOrdinal(a.Name, b.Name); });
                break;
            case SoldierSortType.SortHeroNameDesc:
                ret.Sort((a, b) => { return a.Name == b.Name ? b.ID.CompareTo(a.ID) : string.CompareOrdinal(b.Name, a.Name); });
                break;
            case SoldierSortType.Recommendation:
                // Uses SoldierComparator, which needs ChoicedHeroes and number_counter to be set.
                ret.Sort(new SoldierComparator());
                break;
            }
            return ret;
        }

        /// <summary>
        /// Sends every deck to the server. During the tutorial nothing is sent and the callback
        /// runs at once.
        /// </summary>
        public void SaveDeck(System.Action successCallback)
        {
            if(G.playerService.IsTutorialClear == false){
                // チュートリアル中は通さない
                successCallback();
                return;
            }
            List<PersonBattleDeck> tmp = new List<PersonBattleDeck>();
            // Each row's list index becomes its page id.
            for (int page = 0; page < decks.Count; ++page)
                tmp.Add(decks[page].ToSister(page));
            // Reloads from the serialized list before the request, so originalDeck and
            // FirstFavoriteIndex already match the saved state and IsChanged turns false without
            // waiting for the response.
            this.CreateDeckFromSister(tmp);
            // On response, objective totals are updated before the callback runs.
            G.deckServiceRemote.DeckSet(new DeckSetRequest(tmp),G.objectiveService.PreAchievedIds, res =>{
                foreach (PersonObjectiveStatistic requestStatistic in res.objective_statistics) {
                    G.objectiveService.UpdateObjectiveCriteriaTotal(requestStatistic.ObjectiveGroup,requestStatistic.TotalValue);
                }
                successCallback();
            });
        }

        /// <summary>
        /// True when the favorite moved or any deck row differs from its server original.
        /// </summary>
        public bool IsChanged
        {
            get {
                if (this.FirstFavoriteIndex != this.FavoriteIndex) return true;
                // Walks originalDeck by index. decks was built from the same list, so both hold
                // the same count.
                for (int i = 0; i < originalDeck.Count; ++i) {
                    if (decks[i].IsIdenticalTo(new DeckData(originalDeck[i])) == false)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Discards every unsaved edit, including the favorite choice, by rebuilding from
        /// originalDeck.
        /// </summary>
        public void ResetQueue()
        {
            this.CreateDeckFromSister(this.originalDeck);
        }

        /// <summary>
        /// Returns MAX_DECK_OWNING when the enabled page count equals the configured maximum,
        /// NOT_ENOUGH_MONEY when virtual money is below ReleaseCost, and OK otherwise.
        /// </summary>
        public BuyDeckStatus GetBuyDeckStatus()
        {
            if (DeckEnablePage == G.constant.MAX_DECK_ENABLE_PAGE)
                return BuyDeckStatus.MAX_DECK_OWNING;
            if (G.playerService.VirtualMoney < ReleaseCost)
                return BuyDeckStatus.NOT_ENOUGH_MONEY;
            return BuyDeckStatus.OK;
        }

        /// <summary>
        /// Buys one more deck page. A status other than OK throws before any request, so the
        /// callback never runs in that case.
        /// </summary>
        public void BuyDeck(System.Action callback)
        {
            BuyDeckStatus status = this.GetBuyDeckStatus();
            if (status != BuyDeckStatus.OK)
                throw new Exception(status.ToString()); // no callback is returned.
            // Unsaved edits are saved first, because the purchase response replaces the deck rows
            // through CreateDeckFromSister.
            if (this.IsChanged) {
                this.SaveDeck(() => {
                    G.deckServiceRemote.DeckBuyEnablePage(new DeckBuyEnablePageRequest(), res => {
                        G.playerService.UpdatePossession(res.possession);
                        // The page count, possession and decks all come from the response.
                        DeckEnablePage = res.person.deck_enable_page;
                        CreateDeckFromSister(res.decks);
                        callback();
                    });
                });
            } else {
                G.deckServiceRemote.DeckBuyEnablePage(new DeckBuyEnablePageRequest(), res => {
                    G.playerService.UpdatePossession(res.possession);
                    DeckEnablePage = res.person.deck_enable_page;
                    CreateDeckFromSister(res.decks);
                    callback();
                });
            }
        }

        /// <summary>
        /// Price of one deck page, read from the constants on each access.
        /// </summary>
        public int ReleaseCost
        {
            get { return G.constant.COST_DECK_ENABLE_PAGE; }
        }
        
        public int DisplayStatus { get; set; }
        
        public int SoldierListDisplayStatus { get; set;}
        
        public IHero[] GetHeroesForMergeEnchant()
        {
            return this.GetOwnHeroes(HeroSortType.IDDesc);
        }

        /// <summary>
        /// Checks the item-based enchant cost against the resources held and returns the shortage
        /// flags.
        /// </summary>
        public Cost ValidateMergeEnchantCost(IHero baseHero, List<int> item_ids)
        {
            return this.CheckResource(this.GetMergeEnchantCost(baseHero, item_ids));
        }

        [Obsolete("FIXME: omit")]
        public Cost ValidateMergeEnchantCost(IHero baseHero, IHero boosterHero)
        {
            return this.CheckResource(this.GetMergeEnchantCost(baseHero.Rarity, boosterHero.Rarity, baseHero.EnchantCount));
        }
        
        /// <summary>
        /// Screen data with no items picked: zero cost, zero exp, and the level the hero would
        /// reach with no added exp.
        /// </summary>
        public MergeEnchantItemSelectScreenData GetInitialMergeEnchanetItemSelectScreenData(IHero baseHero)
        {
            MergeEnchantItems i = G.itemService.GetMergeEnchantItems();
            MergeEnchantItemSelectScreenData d = new MergeEnchantItemSelectScreenData(baseHero, i);
            ResourceSet cost = new ResourceSet(0, 0, 0, 0);
            d.SetCosts(cost);
            d.SetExp(0);
            int min_level = getMergeNextHeroLevel(baseHero, 0);
            d.SetLevel(min_level);

            return d;
        }

        /// <summary>
        /// Adds one unit of the item to the item service's selection, then recomputes cost, exp and
        /// reachable level from the full selection the screen data reports.
        /// </summary>
        public MergeEnchantItemSelectScreenData GetAddMergeEnchanetItemSelectScreenData(IHero baseHero, int item_m_id)
        {
            // Items 
            PersonItem tempItem = new PersonItem(item_m_id, 1);
            MergeEnchantItems i = G.itemService.AddMergeEnchantSelectedItems(tempItem);

            MergeEnchantItemSelectScreenData d = new MergeEnchantItemSelectScreenData(baseHero, i);
            d.AddItemMID(item_m_id);

            ResourceSet cost = GetMergeEnchantCost(baseHero, d.GetItemIDs());
            d.SetCosts(cost);

            int exp = getMergeResultExp(d.GetItemIDs());
            d.SetExp(exp);
            int max_level = getMergeNextHeroLevel(baseHero, exp);
            d.SetLevel(max_level);
            
            return d;
        }

        /// <summary>
        /// Removes one unit of the item from the item service's selection, then recomputes cost,
        /// exp and reachable level the same way the add does.
        /// </summary>
        public MergeEnchantItemSelectScreenData GetDeleteMergeEnchanetItemSelectScreenData(IHero baseHero, int item_m_id)
        {
            // Items 
            PersonItem tempItem = new PersonItem(item_m_id, 1);
            MergeEnchantItems i = G.itemService.DeleteMergeEnchantSelectedItems(tempItem);

            MergeEnchantItemSelectScreenData d = new MergeEnchantItemSelectScreenData(baseHero, i);
            d.AddItemMID(item_m_id);

            ResourceSet cost = GetMergeEnchantCost(baseHero, d.GetItemIDs());
            d.SetCosts(cost);

            int exp = getMergeResultExp(d.GetItemIDs());
            d.SetExp(exp);
            int max_level = getMergeNextHeroLevel(baseHero, exp);
            d.SetLevel(max_level);
            
            return d;
        }
        
        /// <summary>
        /// Accepts null, or a list whose non-null entries are hero merge rate-up items with Amount
        /// 1. Any other entry throws before the list is stored, so the old list stays in place.
        /// </summary>
        public List<IMyItem> TempSelectedItems {
                    get
                    {
                        return this.tempSeletedItems;
                    }
                    set
                    {
                        if (value != null){
                            foreach (IMyItem n in value){
                                if (n == null){
                                    continue;
                                }
                                if (n.Type != Sisters.ItemEffectType.hero_merge_rate_up){
                                    throw new Exception("can only put hero enchant items in this list");
                                }
                                if (n.Amount != 1){
                                    throw new Exception("can only put one hero enchant item in one cell");
                                }
                            }
                        }
                        this.tempSeletedItems = value;
                    }
                }

        /// <summary>
        /// Each resource is ceil(master cost × item count × level rate × global merge cost rate).
        /// With cost_food 15, one item, and rates of 1.0 and 0.5, food comes to 7.5 and rounds up
        /// to 8. A null or empty item list costs nothing.
        /// </summary>
        public ResourceSet GetMergeEnchantCost(IHero baseHero,List<int> item_m_ids)
        {
            if (item_m_ids == null || item_m_ids.Count == 0)
            {
                return new ResourceSet(0,0,0,0);
            }
            // The base hero's rarity picks the base costs, and its current level picks the scaling
            // rate.
            MergeCostMaster mater = G.deckMRepos.GetMergeCostMaster(baseHero.Rarity);
            MergeCostEnchantMaster enchantMater = G.deckMRepos.GetMergeCostEnchantMaster(baseHero.Level);

            return new ResourceSet(
                (int)Math.Ceiling((double)(mater.cost_food * item_m_ids.Count * Permillion.ToRate(enchantMater.Rate) * Permillion.ToRate(G.parameter.MERGE_COST_RATE))), 
                (int)Math.Ceiling((double)(mater.cost_wood * item_m_ids.Count * Permillion.ToRate(enchantMater.Rate) * Permillion.ToRate(G.parameter.MERGE_COST_RATE))),
                (int)Math.Ceiling((double)(mater.cost_stone * item_m_ids.Count * Permillion.ToRate(enchantMater.Rate) * Permillion.ToRate(G.parameter.MERGE_COST_RATE))),
                (int)Math.Ceiling((double)(mater.cost_gold * item_m_ids.Count * Permillion.ToRate(enchantMater.Rate) * Permillion.ToRate(G.parameter.MERGE_COST_RATE))));
        }

        [Obsolete("FIXME: omit")]
        public ResourceSet GetMergeEnchantCost(int baseRarity, int boosterRarity, int baseEnchantCount)
        {
            // Returns one of each resource whatever the arguments.
            return new ResourceSet(1, 1, 1, 1);
        }

        /// <summary>
        /// Returns the highest level whose level_exp does not exceed the hero's total exp plus addExp.
        /// For example, at level 5 with total exp 80 and 50 added, if level 6 needs 100 and level 7 needs
        /// 150, the result is 6.
        /// </summary>
        public int getMergeNextHeroLevel(IHero baseHero,int addExp)
        {
            // The early exit compares in-level Exp with NextLevelExp, while the loop below
            // compares TotalExp with each level's level_exp.
            if (baseHero.NextLevelExp > baseHero.Exp + addExp) {
                return baseHero.Level;
            }

            int now_level = baseHero.Level;
            // This walks up one level at a time with no level cap, and stops at the first level
            // that needs more exp than is available or past the last defined level.
            while( true )
            {
                // A missing master for the next level also stops the walk. A hero at level 9 with
                // enough exp for level 10 and no master beyond it returns 10.
                now_level += 1;
                HeroLevelMaster laterMater = G.unitMRepos.GetHeroLevelMaster(baseHero.levelMaster.hero_m_id, now_level);
                if (laterMater == null || laterMater.level_exp > baseHero.TotalExp + addExp){
                    break;
                }
            }
            return now_level - 1;
        }

        /// <summary>
        /// Like getMergeNextHeroLevel, but bounded by CurrentLevelCap, and it also reports the exp
        /// within the level reached.
        /// </summary>
        public HeroExpLevelData GetEnchantHeroExpAndLevel(IHero baseHero,int addExp)
        {
            
            HeroExpLevelData hero_exp_level_data = new HeroExpLevelData(baseHero.Level , baseHero.Exp, baseHero.NextLevelExp, 0,0);
            hero_exp_level_data.BaseLevel = baseHero.Level;
            hero_exp_level_data.GetExp = addExp;

            // Too little exp for a level up, so the exp simply adds within the current level.
            if (baseHero.NextLevelExp > baseHero.Exp + addExp) {
                hero_exp_level_data.HeroExp = baseHero.Exp + addExp;
                hero_exp_level_data.HeroNextExp = baseHero.NextLevelExp;
                hero_exp_level_data.HeroNextLevel = baseHero.Level;
            }
            else {
                int total_exp = baseHero.TotalExp + addExp;
                int level = baseHero.Level;
                HeroLevelMaster currentMater = G.unitMRepos.GetHeroLevelMaster(baseHero.levelMaster.hero_m_id, level);


                // Example: level 5 with total 80 plus 70 = 150, where level 6 needs 100, level 7
                // needs 150 and level 8 needs 220. With cap 10 the level becomes 7 and HeroExp is
                // 150 - 150 = 0. With cap 6 the loop ends at 6 and HeroExp is 150 - 100 = 50.
                for (int i = level + 1;i <= baseHero.CurrentLevelCap ; i++ )
                {
                    HeroLevelMaster laterMater = G.unitMRepos.GetHeroLevelMaster(baseHero.levelMaster.hero_m_id, i);
                    // A missing master ends the walk and pins the total exp to the threshold of
                    // the level reached, so HeroExp comes out 0.
                    if (laterMater == null) {
                        total_exp = currentMater.level_exp;
                        break;
                    }
                    if (total_exp < laterMater.level_exp) {
                        break;
                    }
                    else{
                        level = i;
                        currentMater = laterMater;
                    }
                }

                // HeroExp is the exp gained within the reached level, and HeroNextExp the exp that
                // level spans, as the hero's NextLevelExp gives it.
                hero_exp_level_data.HeroExp = total_exp - currentMater.level_exp;
                hero_exp_level_data.HeroNextExp = currentMater.NextLevelExp - currentMater.level_exp;
                hero_exp_level_data.HeroNextLevel = level;
            }
            return hero_exp_level_data;
        }

        /// <summary>
        /// Sums each item's effect_value, one entry per list element, then scales by the global
        /// merge exp rate and rounds up. Items worth 100 and 250 with a rate of 1.5 give 525, and
        /// an empty list gives 0.
        /// </summary>
        public int getMergeResultExp(List<int> item_m_ids)
        {
            int addexp = 0;
            foreach (int m_id in item_m_ids) {
                ItemMaster item_master = G.itemMRepos.GetItemMaster(m_id);
                addexp += item_master.effect_value;
            }

            double get_exp = addexp * Permillion.ToRate(G.parameter.MERGE_EXP_RATE);
            return (int)Math.Ceiling(get_exp);
        }

        /// <summary>
        /// Every factor is fixed at 1.0 and the bonus at 0, so the result is 1.0. The base hero
        /// lookup still throws for an unknown id.
        /// </summary>
        [Obsolete("FIXME: omit")]
        public double GetMergeEnchantSuccessRate(long baseHeroId, long boosterHeroId, int? itemId)
        {
            Hero baseHero = heroes[baseHeroId];
            double k_e_rarity = 1.0;
            double k_e_growth = 1.0;
            double k_e_treasure = 1.0;
            double s_mergeBonus = 0.0;
            return Math.Min(1.0, k_e_rarity * k_e_growth * k_e_treasure * 1.0 * (1.0 + s_mergeBonus));

        }

        /// <summary>
        /// Only checks that the base hero is owned. Every other case is OK.
        /// </summary>
        [Obsolete("FIXME: omit")]
        public MergeEnchantStatus GetStatusMergeEnchant(long baseHeroId, long boosterHeroId, int? itemId)
        {
            if (heroes.ContainsKey(baseHeroId) == false)
                return MergeEnchantStatus.NO_BASE_HERO;
            return MergeEnchantStatus.OK;
        }

        /// <summary>
        /// Sends the merge with the event flag taken at call time and the objectives already
        /// achieved. On success the response is applied locally before the caller's callback runs.
        /// A MERGE_EVENT_FINISHED error runs onMergeEventFinished instead.
        /// </summary>
        public void MergeEnchant(long baseHeroId, IList<int> itemIds, Action<MergeEnchantResponse> callback , Action onMergeEventFinished)
        {            
            bool isEventOpen = this.IsEventOpen;
            List<int> preAchievedIds = G.objectiveService.PreAchievedIds;
            MergeEnchantRequest request = new MergeEnchantRequest(baseHeroId, itemIds, isEventOpen, preAchievedIds);
            G.deckServiceRemote.MergeEnchant(request, response => {
                this.MergeEnchantReceive(request, response);
                callback(response);
            }, new Dictionary<ErrorCode,Action>(){{ErrorCode.MERGE_EVENT_FINISHED,onMergeEventFinished}});
        }
        
        // マージ関連

        public bool IsEventOpen
        {
            // Open when any one of the bonus, exp or cost overrides is active now.
            get{
                
                bool isEvent = false;
                if (this.IsMergeBonusEventNow){
                    isEvent = true;
                }
                if (this.IsMergeExpEventNow){
                    isEvent = true;
                }
                if (this.IsMergeCostEventNow){
                    isEvent = true;
                }
                return isEvent;
            }
        }

        /// <summary>
        /// Returns an event wrapper when the great-success probability override is active at the
        /// current clock time, and null otherwise.
        /// </summary>
        public MergeEvent GetMergeProbabilityGreateRate()
        {
            //大成功のイベントパラメータを取得します
            
            AoeParameterOverride x = G.parameterOverride.GetAoeParameterOverride("MERGE_BONUS_PROBABILITY_GREAT", G.Clock.Now);
            if(x == null){
               return null;
            }else{
                return new MergeEvent(x);
            }
        }

        /// <summary>
        /// Same lookup for the ultimate-success probability override.
        /// </summary>
        public MergeEvent GetMergeProbabilityUltimateRate()
        {
            //超成功のイベントパラメータを取得します
            
            AoeParameterOverride x = G.parameterOverride.GetAoeParameterOverride("MERGE_BONUS_PROBABILITY_ULTIMATE", G.Clock.Now);
            if(x == null){
               return null;
            }else{
                return new MergeEvent(x);
            }
        }
        
        /// <summary>
        /// Either of the two probability overrides counts as a bonus event.
        /// </summary>
        public bool IsMergeBonusEventNow
        {
            get{
                if(this.GetMergeProbabilityGreateRate() == null && this.GetMergeProbabilityUltimateRate() == null){
                    return false;
                }else{
                    return true;
                }
            }
        }

        /// <summary>
        /// Override for the merge exp rate at the current time, or null.
        /// </summary>
        public MergeEvent GetMergeExpEventRate()
        {
            //経験値のイベントパラメータを取得します

           AoeParameterOverride x = G.parameterOverride.GetAoeParameterOverride("MERGE_EXP_RATE", G.Clock.Now);
           if(x == null){
               return null;
           }else{
               return new MergeEvent(x);
           }
            
        }

        public bool IsMergeExpEventNow
        {
            get{
                if(this.GetMergeExpEventRate() == null){
                    return false;
                }
                else{
                    return true;
                }
            }
        }

        /// <summary>
        /// Override for the merge cost rate at the current time, or null.
        /// </summary>
        public MergeEvent GetMergeCostEventParameter()
        {
            AoeParameterOverride x = G.parameterOverride.GetAoeParameterOverride("MERGE_COST_RATE", G.Clock.Now);
            if(x== null){
               return null;
            }else{
                return new MergeEvent(x);
            }
                
        }

        public bool IsMergeCostEventNow
        {
            get{
                if(this.GetMergeCostEventParameter() == null){
                    return false;
                }else{
                    return true;
                }
            }
        }

        [Obsolete("FIXME: omit")]
        public bool ExistsMergeEvent()
        {
            return false;
        }

        /// <summary>
        /// Applies a merge response. A hero id mismatch throws before any state changes. Otherwise
        /// it stores the hero, consumes one item per requested id, overwrites resources with the
        /// server's values and updates objective totals.
        /// </summary>
        void MergeEnchantReceive(MergeEnchantRequest request, MergeEnchantResponse response)
        {
            if (request.BaseHeroId != response.Hero.person_hero_id)
                throw new Exception(
                    "hero id in reponse does not match base's " + request.BaseHeroId + "_" + response.Hero.person_hero_id);

            UpdateHero(response.Hero);
            foreach (int itemId in request.ItemIds) {
				// An id that appears twice in the request is consumed once per occurrence.
				G.itemService.Consume(itemId);
            }
			///force update resource
			G.playerService.Resource=response.Resource;
            foreach (PersonObjectiveStatistic requestStatistic in response.ObjectiveStatistics) {
                G.objectiveService.UpdateObjectiveCriteriaTotal(requestStatistic.ObjectiveGroup,requestStatistic.TotalValue);
            }
        }

        /// <summary>
        /// Adds or replaces the hero by id. The argument must be a Hero, because the cast throws
        /// InvalidCastException for other IHero types.
        /// </summary>
        public void UpdateHero(IHero hero)
        {
            heroes[hero.person_hero_id] = (Hero) hero;
        }
        
        /// <summary>
        /// A social_point result adds the sell price to the player's social points, and a
        /// limit_break result stores the returned hero. Other result types change nothing.
        /// </summary>
        public void UpdateMergeHeroAndSocialPoint(LimitBreakResult limitBreakResult)
        {
            // 更新を行う
            if (limitBreakResult.result_type == LimitBreakResultType.social_point) {
                int cp = G.playerService.SocialPoint;
                G.playerService.SocialPoint = cp + limitBreakResult.sell_hero_price;
            }
            
            if (limitBreakResult.result_type == LimitBreakResultType.limit_break) {
                this.UpdateHero(new Hero(limitBreakResult.person_hero));
            }
        }

        [Obsolete("FIXME: omit")]
        Booster _validateAsMergeEnchantBooster(Hero baseHero)
        {
            return Booster.OKay;
        }

        [Obsolete("FIXME: omit")]
        public float MergeSuccessBonusGauge
        {
            // Converts the stored bonus through Permillion.ToRate for display as a gauge.
            get { return (float)Permillion.ToRate(this.MergeSuccessBonus); }
        }

        /// <summary>
        /// A base can take no more enchants once it has MaxEnchantCount of them.
        /// </summary>
        [Obsolete("FIXME: omit")]
        public Base ValidateAsMergeEnchantBase(IHero baseHero)
        {
            return baseHero.EnchantCount >= baseHero.MaxEnchantCount ? Base.EnchantCountMax : Base.OKay;
        }

        /// <summary>
        /// A booster is given up, so it may be neither in a deck nor the base itself.
        /// </summary>
        [Obsolete("FIXME: omit")]
        public Booster ValidateAsMergeEnchantBooster(IHero boosterHero, IHero baseHero)
        {
            // Flags combine, so a booster that is both in a deck and the base itself carries
            // DeckMember and HeroDiscrepancy together.
            Booster ret = Booster.OKay;
            if (boosterHero.IsInDeck)
                ret |= Booster.DeckMember;
            if (boosterHero.person_hero_id == baseHero.person_hero_id)
                ret |= Booster.HeroDiscrepancy;
            return ret;
        }

        [Obsolete("FIXME: omit")]
        public IHero[] GetHeroesForLevelCapUp()
        {
            return this.GetOwnHeroes(HeroSortType.IDDesc);
        }

        [Obsolete("FIXME: omit")]
        public Base ValidateAsLevelCapUpBase(IHero baseHero)
        {
            // NoMoreCapUp once the current cap reaches the maximum cap.
            return baseHero.CurrentLevelCap >= baseHero.MaxLevelCap ? Base.NoMoreCapUp : Base.OKay;
        }

        /// <summary>
        /// The level cap is raised by giving up another of the same hero.
        /// </summary>
        [Obsolete("FIXME: omit")]
        public Booster ValidateAsLevelCapUpBooster(IHero boosterHero, IHero baseHero)
        {
            // Starts from the enchant booster checks and adds HeroDiscrepancy when the booster
            // comes from a different hero master, sharing that flag with the same-hero case.
            Booster ret = this.ValidateAsMergeEnchantBooster(boosterHero, baseHero);
            if (boosterHero.levelMaster.hero_m_id != baseHero.levelMaster.hero_m_id)
                ret |= Booster.HeroDiscrepancy;
            return ret;
        }

        [Obsolete("FIXME: omit")]
        public Cost ValidateLevelCapUpCost(IHero baseHero, IHero boosterHero)
        {
            return this.CheckResource(this.GetLevelCapUpCost(boosterHero, baseHero));
        }

        /// <summary>
        /// No master prices this merge, so it costs nothing.
        /// </summary>
        [Obsolete("FIXME: omit")]
        public ResourceSet GetLevelCapUpCost(IHero boosterHero, IHero baseHero)
        {
            return new ResourceSet(0, 0, 0, 0);
        }

        [Obsolete("FIXME: omit")]
        public MergeLevelCapUpStatus GetStatusMergeLevelCapUp(long baseHeroId, long boosterHeroId)
        {
            // Checks run in order and the first failure is reported, so a booster that is in a
            // deck and is also a different hero gives BOOSTER_HERO_IN_DECK.
            if (heroes.ContainsKey(baseHeroId) == false)
                return MergeLevelCapUpStatus.NO_BASE_HERO;
            if (heroes.ContainsKey(boosterHeroId) == false || baseHeroId == boosterHeroId)
                return MergeLevelCapUpStatus.NO_BOOSTER_HERO;
            IHero baseHero = heroes[baseHeroId];
            IHero boosterHero = heroes[boosterHeroId];
            if (boosterHero.IsInDeck)
                return MergeLevelCapUpStatus.BOOSTER_HERO_IN_DECK;
            if (boosterHero.levelMaster.hero_m_id != baseHero.levelMaster.hero_m_id)
                return MergeLevelCapUpStatus.NOT_SAME_HEROES;
            if (this.ValidateAsLevelCapUpBase(baseHero) != Base.OKay)
                return MergeLevelCapUpStatus.BASE_HERO_IS_ALREADY_MAX;
            if (this.ValidateLevelCapUpCost(baseHero, boosterHero) != Cost.OKay)
                return MergeLevelCapUpStatus.RESOURCE_NOT_ENOUGH;
            return MergeLevelCapUpStatus.OK;
        }

        /// <summary>
        /// The server offers no level cap merge on this version.
        /// </summary>
        [Obsolete("FIXME: omit")]
        public void MergeLevelCapUp(long baseHeroId, long boosterHeroId)
        {
            throw new NotSupportedException("level cap up merge");
        }

        [Obsolete("FIXME: omit")]
        public IHero[] GetHeroesForTranscendence()
        {
            return this.GetOwnHeroes(HeroSortType.IDDesc);
        }

        /// <summary>
        /// A base transcends at its top level and enchant count, below the highest rarity.
        /// </summary>
        [Obsolete("FIXME: omit")]
        public Base ValidateAsTranscendenceBase(IHero baseHero)
        {
            // Each unmet requirement adds its own flag. A level 20 hero below cap 30 with too few
            // enchants gets both InsufficientLevel and InsufficientEnchantCount.
            Base ret = Base.OKay;
            if (baseHero.Rarity >= G.unitMRepos.MaxRarityDefined)
                ret |= Base.MaxRarity;
            if (baseHero.Level < baseHero.CurrentLevelCap)
                ret |= Base.InsufficientLevel;
            if (baseHero.EnchantCount < baseHero.MaxEnchantCount)
                ret |= Base.InsufficientEnchantCount;
            return ret;
        }

        [Obsolete("FIXME: omit")]
        public Booster ValidateAsTranscendenceBooster(IHero boosterHero, IHero baseHero)
        {
            // On top of the enchant booster checks, the booster must be at its own level cap and
            // enchant maximum and share the base's rarity.
            Booster ret = this.ValidateAsMergeEnchantBooster(boosterHero, baseHero);
            if (boosterHero.Level < boosterHero.CurrentLevelCap)
                ret |= Booster.InsufficientLevel;
            if (boosterHero.EnchantCount < boosterHero.MaxEnchantCount)
                ret |= Booster.InsufficientEnchantCount;
            if (boosterHero.Rarity != baseHero.Rarity)
                ret |= Booster.RarityMismatch;
            return ret;
        }

        [Obsolete("FIXME: omit")]
        public Cost ValidateTranscendenceCost(IHero baseHero, IHero boosterHero)
        {
            return this.CheckResource(this.GetTranscendenceCost(boosterHero, baseHero));
        }

        [Obsolete("FIXME: omit")]
        public ResourceSet GetTranscendenceCost(IHero boosterHero, IHero baseHero)
        {
            return new ResourceSet(0, 0, 0, 0);
        }

        [Obsolete("FIXME: omit")]
        public MergeTranscendenceStatus GetStatusMergeTranscendence(long baseHeroId, long boosterHeroId)
        {
            // Checks run in a fixed order and the first failing one is reported. Base flags are
            // tested before booster flags, so a base below max level hides any booster problem.
            if (heroes.ContainsKey(baseHeroId) == false)
                return MergeTranscendenceStatus.NO_BASE_HERO;
            if (heroes.ContainsKey(boosterHeroId) == false || baseHeroId == boosterHeroId)
                return MergeTranscendenceStatus.NO_BOOSTER_HERO;
            IHero baseHero = heroes[baseHeroId];
            IHero boosterHero = heroes[boosterHeroId];
            if (boosterHero.IsInDeck)
                return MergeTranscendenceStatus.BOOSTER_HERO_IN_DECK;
            Base b = this.ValidateAsTranscendenceBase(baseHero);
            if ((b & Base.MaxRarity) != 0)
                return MergeTranscendenceStatus.BASE_HERO_IS_ALREADY_MAX_RARITY;
            if ((b & Base.InsufficientLevel) != 0)
                return MergeTranscendenceStatus.BASE_HERO_IS_NOT_MAX_LEVEL;
            if ((b & Base.InsufficientEnchantCount) != 0)
                return MergeTranscendenceStatus.BASE_HERO_IS_NOT_MAX_ENCHANT;
            Booster booster = this.ValidateAsTranscendenceBooster(boosterHero, baseHero);
            if ((booster & Booster.InsufficientLevel) != 0)
                return MergeTranscendenceStatus.BOOSTER_HERO_IS_NOT_MAX_LEVEL;
            if ((booster & Booster.InsufficientEnchantCount) != 0)
                return MergeTranscendenceStatus.BOOSTER_HERO_IS_NOT_MAX_ENCHANT;
            if ((booster & Booster.RarityMismatch) != 0)
                return MergeTranscendenceStatus.NOT_SAME_RARITY;
            if (this.ValidateTranscendenceCost(baseHero, boosterHero) != Cost.OKay)
                return MergeTranscendenceStatus.RESOURCE_NOT_ENOUGH;
            return MergeTranscendenceStatus.OK;
        }

        /// <summary>
        /// The server offers no transcendence on this version.
        /// </summary>
        [Obsolete("FIXME: omit")]
        public void MergeTranscendence(long baseHeroId, long boosterHeroId, Action<MergeTranscendenceResponse> callback)
        {
            throw new NotSupportedException("transcendence merge");
        }

        /// <summary>
        /// Builds the held resources from the city's player, subtracts the cost and sets a flag for
        /// each resource that comes out negative. When the food left after subtraction is -20,
        /// ShortOfFood is set, and several shortages combine.
        /// </summary>
        private Cost CheckResource(ResourceSet cost)
        {
            ResourceSet holding = new ResourceSet(G.city.Player.Food, G.city.Player.Wood, G.city.Player.Stone, G.city.Player.Gold);
            ResourceSet deference = holding - cost;
            Cost ret = Cost.OKay;
            if (deference.Food < 0)
                ret |= Cost.ShortOfFood;
            if (deference.Wood < 0)
                ret |= Cost.ShortOfWood;
            if (deference.Stone < 0)
                ret |= Cost.ShortOfStone;
            if (deference.Gold < 0)
                ret |= Cost.ShortOfGold;
            return ret;
        }

        /// <summary>
        /// Refreshes the master reference of every owned hero built from the given hero master id.
        /// </summary>
        public void RefreshHeroes(int m_id)
        {
            foreach( IHero hee in heroes.Values)
            {
                Hero her = (Hero)hee;
                if (her.hero_m_id == m_id){
                    her.UpdateReferenceToMaster();
                }
            }
        }

        /// <summary>
        /// Scans every deck row, not only the active one, and includes unsaved edits, so a hero
        /// placed in any deck cannot be sold.
        /// </summary>
        public SellHeroStatus GetSellHeroStatus(long personHeroId)
        {
            // 選択されたHeroがDeckの中に含まれているかどうか判定
            foreach (DeckData deck in decks) {
                foreach (long heroId in deck.Heroes) {
                    if (personHeroId == heroId) {
                        return SellHeroStatus.HERO_IS_IN_DECK;
                    }
                }
            }
            return SellHeroStatus.OK;
        }

        public void SellHero(long personHeroId, Action callback)
        {
            this.SellHeroes(new List<long>(){
                personHeroId
            }, callback);
        }
        
        /// <summary>
        /// Checks every id before sending, so one id in a deck throws and no request goes out.
        /// After the response, social points are set from the possession and the sold heroes leave
        /// the hero map before the callback runs.
        /// </summary>
        public void SellHeroes(IList<long> personHeroIds, Action callback)
        {
            // Deckに含まれているかどうかのチェック
            foreach (long personHeroId in personHeroIds) {
                SellHeroStatus status = this.GetSellHeroStatus(personHeroId);
                if (status != SellHeroStatus.OK)
                    throw new Exception(status.ToString());
            }

            SellHeroRequest request = new SellHeroRequest(personHeroIds);
            G.deckServiceRemote.SellHero(request, res => {
                G.playerService.SocialPoint = res.possession.social_point;
                foreach (long personHeroId in personHeroIds)
                    heroes.Remove(personHeroId);
                callback();
            });
        }

        public BattleSoldierMaster GetSoldierMaster(int m_id)
        {
            return G.unitMRepos.GetBattleSoldierMaster(m_id);
        }
        
        public BattleSoldierGraphicMaster GetSoldierGraphicMaster(int m_id)
        {
            // Graphic data depends on the player's main civilization.
            return G.unitMRepos.GetBattleSoldierGraphicMaster(m_id, G.playerService.MainCivilizationID);
        }

        /// <summary>
        /// Returns a SoldierBasic, while GetSoldier returns a Soldier. Both are built from the
        /// master id.
        /// </summary>
        public ISoldier GetSoldierBasic(int soldierMId)
        {
            return new SoldierBasic(soldierMId);
        }
        
        public ISoldier GetSoldier(int soldierMId)
        {
            return new Soldier(soldierMId);
        }

        /// <summary>
        /// Builds a Soldier from explicitly given technologies, civilization and age.
        /// </summary>
        public Soldier GetSoldier(int soldierMId, IList<int> techs, int civzn, int age)
        {
            return new Soldier(soldierMId, techs, civzn, age);
        }
        
        /// <summary>
        /// Civilization effects come first, then technology effects, each list sorted on its own.
        /// </summary>
        public IList<IDeckPassiveEffect> GetDeckPassiveEffectList()
        {
            List<IDeckPassiveEffect> list = this.GetDeckCivPassiveEffectList();
            list.AddRange(GetDeckTechPassiveEffectList());
            return list;
        }

        private List<IDeckPassiveEffect> GetDeckCivPassiveEffectList()
        {
            // Effects for the current civilization and age. A null master set gives an empty list.
            ICivilization c = G.city.PlayerCivilization.CurrentCivilization;
            IEnumerable<CivilizationBattleSoldierStrengthenMaster> masters = G.technologyMRepos.GetAllCivilizationBattleSoldierStrengthenMaster(c.CivilizationID, c.Age);
            if(masters == null){
                return new List<IDeckPassiveEffect>();
            }

            List<DeckCivPassiveEffect> retList = new List<DeckCivPassiveEffect>();
            
            // Each remaining master gives one entry, so two masters for the same category and
            // ability show twice. Category all is kept here.
            foreach( CivilizationBattleSoldierStrengthenMaster master in masters )
            {
                // not display unnecessary abilities
                if(!civDisplayableAbility.Contains(master.ability_type))
                    continue;

                // not disaplay the effect rate is 0%.
                if(master.soldier_category == SoldierCategory.none)
                    continue;

                DeckCivPassiveEffect passiveEffect = new DeckCivPassiveEffect(master.effect_id, DeckPassiveSource.Civilization,master.ability_type, master.soldier_category, Permillion.ToRate(master.effect_rate));
                retList.Add(passiveEffect);
            }


            // Sorts with the effect type's own comparison before widening to the interface.
            retList.Sort();
            return retList.Cast<IDeckPassiveEffect>().ToList();
        }

        private List<IDeckPassiveEffect> GetDeckTechPassiveEffectList()
        {
            // Effects from unlocked technologies, summed per soldier category and ability before
            // conversion.
            List<int> unlockedTech = G.city.TechnologyTree.UnlockedTechnologies;

            IEnumerable<TechnologyBattleSoldierStrengthenMaster> masters = G.technologyMRepos.GetUnlockedTechnologyBattleSoldierStrengthenMaster(unlockedTech);
            if(masters == null){
                return new List<IDeckPassiveEffect>();
            }

            Dictionary<SoldierCategory, Dictionary<SoldierAbilityType, int>> strengthen_rate_total = new Dictionary<SoldierCategory, Dictionary<SoldierAbilityType, int>>();

            
            foreach( TechnologyBattleSoldierStrengthenMaster master in masters )
            {
                // not display unnecessary abilities
                if(!techDisplayableAbility.Contains(master.ability_type))
                    continue;

                // not disaplay the effect rate is 0%.
                if( master.soldier_category == SoldierCategory.none || master.soldier_category == SoldierCategory.all)
                    continue;

                // Category all is left out here, unlike in the civilization list.
                if( !strengthen_rate_total.ContainsKey(master.soldier_category ) ) {
                    strengthen_rate_total.Add(master.soldier_category, new Dictionary<SoldierAbilityType, int>());
                }

                Dictionary<SoldierAbilityType, int> categoryRates = strengthen_rate_total[master.soldier_category];

                if( !categoryRates.ContainsKey(master.ability_type) ) {
                   
                    categoryRates.Add(master.ability_type,0);
                }
                // Raw effect_rate values add up before ToRate runs once per pair, so two archer
                // attack masters of 50 and 30 give one entry built from 80.
                categoryRates[master.ability_type] += master.effect_rate;
            }

            List<DeckTechPassiveEffect> retList = new List<DeckTechPassiveEffect>();

            // Dictionary order does not matter here, because the Sort below sets the final order.
            foreach( KeyValuePair<SoldierCategory, Dictionary<SoldierAbilityType, int>> categoryTotal in strengthen_rate_total ) {
                foreach( KeyValuePair<SoldierAbilityType, int> abi in categoryTotal.Value ) {
                    retList.Add( new DeckTechPassiveEffect(DeckPassiveSource.Technology, abi.Key , categoryTotal.Key, Permillion.ToRate(abi.Value) ) );
                }
            }
            retList.Sort();
            return retList.Cast<IDeckPassiveEffect>().ToList();
        }
    }
}
