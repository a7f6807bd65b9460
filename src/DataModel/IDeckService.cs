/*
 * Declares the deck and hero service: reading and editing decks, listing owned heroes and
 * selectable soldiers, merge-enchanting heroes with items, selling heroes and looking up soldier
 * data. SaveDeck and BuyDeck report completion through callbacks; per the existing note, saving
 * may do HTTP I/O, so callers continue in the callback rather than after the call. Merge enchant
 * follows a screen-data flow. It starts from initial screen data for a base hero. Add and delete
 * calls each return a fresh screen-data object. Cost and exp previews take item id lists.
 * MergeEnchant is then called with the chosen ids.
 */
using System;
using System.Collections.Generic;
using DataModel.TroopsClasses;
using DataModelImplements;
using Sisters;

namespace DataModel
{
    public interface IDeckService
    {
        /// <summary>
        /// 開放済みの数（0~8くらいの値）
        /// </summary>
        int DeckEnablePage { get; }

        /// <summary>
        /// Index of the favorite deck. It is read-only here, so changes go through
        /// SetFavoriteIndex.
        /// </summary>
        int FavoriteIndex { get; }

        /// <summary>
        /// The deck in use. ChangeActiveDeckName takes no index, so it acts on this deck.
        /// </summary>
        IDeck ActiveDeck { get; }
        /// <summary>
        /// All decks as an array; SetHero and SetSoldier select one through their deckIndex
        /// argument.
        /// </summary>
        IDeck[] GetDecks();
        [Obsolete("FIXME: omit")]
        int MaxOwningHeroLimit { get; }

        void SetFavoriteIndex(int favoriteIndex);

        /// <summary>
        /// Returns a DeckNameStatus for a candidate name, letting callers check it before passing
        /// it to ChangeActiveDeckName.
        /// </summary>
        DeckNameStatus GetStatusDeckName(string name);

        void ChangeActiveDeckName(string name);

        /// <summary>
        /// ヒーローをデッキに設定
        /// </summary>
        /// <param name="deckIndex">デッキのindex</param>
        /// <param name="memberIndex">表示される順番での部隊のindex</param>
        /// <param name="hero">ヒーローのデータモデル</param>
        /// <returns>設定に成功した場合true</returns>
        bool SetHero(int deckIndex, int memberIndex, IHero hero);

        /// <summary>
        /// 兵士をデッキに設定
        /// </summary>
        /// <param name="deckIndex">デッキのindex</param>
        /// <param name="memberIndex">表示される順番での部隊のindex</param>
        /// <param name="soldierTypeId">兵士の種類のIndex</param>
        void SetSoldier(int deckIndex, int memberIndex, int soldierTypeId, SoldierSortType sortType = SoldierSortType.IDDesc);

        /// <summary>
        /// 新規獲得したヒーローがいるかどうか
        /// </summary>
        bool HasNewHero();

        /// <summary>
        /// すべてのヒーローをすでに観察していたかのフラグを立てる
        /// </summary>
        void ReadNewHeroes();

        /// <summary>
        /// Owned heroes sorted by heroSortType, Cost when omitted.
        /// </summary>
        IHero[] GetOwnHeroes(HeroSortType heroSortType = HeroSortType.Cost);

        /// <summary>
        /// The id is a long, the same type as IHero.person_hero_id.
        /// </summary>
        IHero GetHeroByID(long id);

        /// <summary>
        /// おすすめ編成に戻す
        /// しかし、持っているヒーロー数が足りないため、選択解除を試みます、失敗した場合は持っていないヒーローがスカスカの部隊になる
        /// </summary>
        void SetRecommendedDeck();

        /// <summary>
        /// The result is nullable, so callers must handle a category that yields no group value.
        /// </summary>
        SoldierGroupType? GetSoldierGroupType(SoldierCategory soldierCategory);

        /// <summary>
        /// Heroes offered when filling a deck. Unlike GetOwnHeroes, it returns an IList rather than
        /// an array.
        /// </summary>
        System.Collections.Generic.IList<IHero> GetSelectableHeroesForDeck(HeroSortType sortType = HeroSortType.Cost);

        /// <summary>
        /// 所持済み兵士一覧取得　（未所持でも生産可能な兵士たち含む）
        /// 兵士セレクト画面での表示などに利用する
        /// 生産不可能な兵士は除外される
        /// </summary>
        System.Collections.Generic.IList<ISoldier> GetSelectableSoldiers(SoldierSortType sortType = SoldierSortType.IDDesc, SoldierGroupType? group = null, SoldierType soldierType = SoldierType.none, bool isGetForced = false);

        /// <summary>
        /// セーブによる挙動なので、HTTP IO を行う可能性のあるメソッドをいくつか含む
        /// </summary>
        void SaveDeck(Action callback);

        bool IsChanged { get; }

        void ResetQueue();

        /// <summary>
        /// Check this status before calling BuyDeck.
        /// </summary>
        BuyDeckStatus GetBuyDeckStatus();

        /// <summary>
        /// Buying completes asynchronously; work that depends on the new deck belongs in callback.
        /// </summary>
        void BuyDeck(Action callback);

        int ReleaseCost { get; }

        int DisplayStatus { get; set; }

        int SoldierListDisplayStatus { get; set; }

        #region MergeEnchant
        [Obsolete("FIXME: omit")]
        int MergeSuccessBonus { get; }

        [Obsolete("FIXME: omit")]
        float MergeSuccessBonusGauge { get; }

        /// <summary>
        /// Candidate base heroes for the merge enchant screens.
        /// </summary>
        IHero[] GetHeroesForMergeEnchant();
        [Obsolete("FIXME: omit")]
        MergeValidation.Base ValidateAsMergeEnchantBase(IHero baseHero);

        [Obsolete("FIXME: omit")]
        MergeValidation.Booster ValidateAsMergeEnchantBooster(IHero boosterHero, IHero baseHero);

        /// <summary>
        /// Validates cost for item master ids. The same id list feeds GetMergeEnchantCost and
        /// getMergeResultExp.
        /// </summary>
        MergeValidation.Cost ValidateMergeEnchantCost(IHero baseHero, List<int> item_ids);
        [Obsolete("FIXME: omit")]
        MergeValidation.Cost ValidateMergeEnchantCost(IHero baseHero, IHero boosterHero);

        /// <summary>
        /// Screen data for a base hero before any item has been added.
        /// </summary>
        MergeEnchantItemSelectScreenData GetInitialMergeEnchanetItemSelectScreenData(IHero baseHero);

        /// <summary>
        /// Returns new screen data with item_m_id added. Callers keep the returned object rather
        /// than the one they passed from.
        /// </summary>
        MergeEnchantItemSelectScreenData GetAddMergeEnchanetItemSelectScreenData(IHero baseHero, int item_m_id);

        /// <summary>
        /// Counterpart of the add call; returns screen data with item_m_id removed.
        /// </summary>
        MergeEnchantItemSelectScreenData GetDeleteMergeEnchanetItemSelectScreenData(IHero baseHero, int item_m_id);

        /// <summary>
        /// Settable list held on the service, so a selection can be carried between screens.
        /// </summary>
        List<IMyItem> TempSelectedItems { get; set; }

        ResourceSet GetMergeEnchantCost(IHero baseHero, List<int> item_ids);
        [Obsolete("FIXME: omit")]
        ResourceSet GetMergeEnchantCost(int baseRarity, int boosterRarity, int baseEnchantCount);

        /// <summary>
        /// Level baseHero would reach after gaining addExp. Chain it after getMergeResultExp, which
        /// turns item ids into that exp.
        /// </summary>
        int getMergeNextHeroLevel(IHero baseHero, int addExp);

        int getMergeResultExp(List<int> item_ids);
        [Obsolete("FIXME: omit")]
        double GetMergeEnchantSuccessRate(long baseHeroId, long boosterHeroId, int? itemId);
        [Obsolete("FIXME: omit")]
        MergeEnchantStatus GetStatusMergeEnchant(long baseHeroId, long boosterHeroId, int? itemId);

        /// <summary>
        /// Takes separate callbacks: one receives the MergeEnchantResponse and the other is invoked
        /// when the merge event finishes.
        /// </summary>
        void MergeEnchant(long baseHeroId, IList<int> itemIds, Action<MergeEnchantResponse> callback, Action onMergeEventFinished);

        // Event
        bool IsEventOpen { get; }

        /// <summary>
        /// The two bonus-rate getters share the IsMergeBonusEventNow flag below.
        /// </summary>
        MergeEvent GetMergeProbabilityGreateRate();
        MergeEvent GetMergeProbabilityUltimateRate();
        bool IsMergeBonusEventNow { get; }

        /// <summary>
        /// Exp event parameters, paired with IsMergeExpEventNow.
        /// </summary>
        MergeEvent GetMergeExpEventRate();
        bool IsMergeExpEventNow { get; }

        /// <summary>
        /// Cost event parameters, paired with IsMergeCostEventNow.
        /// </summary>
        MergeEvent GetMergeCostEventParameter();
        bool IsMergeCostEventNow { get; }
        [Obsolete("FIXME: omit")]
        bool ExistsMergeEvent();
        #endregion

        void UpdateHero(IHero hero);

        /// <summary>
        /// Applies a LimitBreakResult, which updates both the merged hero and the social point.
        /// </summary>
        void UpdateMergeHeroAndSocialPoint(LimitBreakResult limitBreakResult);

        #region Deck Effect
        IList<IDeckPassiveEffect> GetDeckPassiveEffectList();
        #endregion

        #region Merge Level Cap Up
        [Obsolete("FIXME: omit")]
        IHero[] GetHeroesForLevelCapUp();
        [Obsolete("FIXME: omit")]
        MergeValidation.Base ValidateAsLevelCapUpBase(IHero baseHero);
        [Obsolete("FIXME: omit")]
        MergeValidation.Booster ValidateAsLevelCapUpBooster(IHero boosterHero, IHero baseHero);
        [Obsolete("FIXME: omit")]
        MergeValidation.Cost ValidateLevelCapUpCost(IHero baseHero, IHero boosterHero);
        [Obsolete("FIXME: omit")]
        ResourceSet GetLevelCapUpCost(IHero boosterHero, IHero baseHero);
        [Obsolete("FIXME: omit")]
        MergeLevelCapUpStatus GetStatusMergeLevelCapUp(long baseHeroId, long boosterHeroId);
        [Obsolete("FIXME: omit")]
        void MergeLevelCapUp(long baseHeroId, long boosterHeroId);
        #endregion

        #region Transcendence
        [Obsolete("FIXME: omit")]
        IHero[] GetHeroesForTranscendence();
        [Obsolete("FIXME: omit")]
        MergeValidation.Base ValidateAsTranscendenceBase(IHero baseHero);
        [Obsolete("FIXME: omit")]
        MergeValidation.Booster ValidateAsTranscendenceBooster(IHero boosterHero, IHero baseHero);
        [Obsolete("FIXME: omit")]
        MergeValidation.Cost ValidateTranscendenceCost(IHero baseHero, IHero boosterHero);
        [Obsolete("FIXME: omit")]
        ResourceSet GetTranscendenceCost(IHero boosterHero, IHero baseHero);
        [Obsolete("FIXME: omit")]
        MergeTranscendenceStatus GetStatusMergeTranscendence(long baseHeroId, long boosterHeroId);
        [Obsolete("FIXME: omit")]
        void MergeTranscendence(long baseHeroId, long boosterHeroId, Action<MergeTranscendenceResponse> callback);
        #endregion

        /// <summary>
        /// Status check for selling one hero, to run before SellHero.
        /// </summary>
        SellHeroStatus GetSellHeroStatus(long heroId);

        void SellHero(long heroId, Action callback);

        /// <summary>
        /// Batch form of SellHero taking several hero ids, with one callback for the whole batch.
        /// </summary>
        void SellHeroes(IList<long> heroIds, Action callback);

        BattleSoldierMaster GetSoldierMaster(int m_id);

        BattleSoldierGraphicMaster GetSoldierGraphicMaster(int m_id);
        /// <summary>
        /// Takes the same soldier master id as GetSoldier and returns an ISoldier in its basic
        /// form.
        /// </summary>
        ISoldier GetSoldierBasic(int soldierMId);

        ISoldier GetSoldier(int soldierMId);

        /// <summary>
        /// Returns both the exp and the level for baseHero after adding addExp, in one
        /// HeroExpLevelData.
        /// </summary>
        HeroExpLevelData GetEnchantHeroExpAndLevel(IHero baseHero, int addExp);
    }
}
