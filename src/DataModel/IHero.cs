using UnityEngine;
using System;
using Sisters;

namespace DataModel
{
    /// <summary>
    /// One hero owned by the player: master data plus per-player state.
    /// </summary>
    public interface IHero
    {
        //プレイヤーの持つ
        /// <summary>
        /// プレイヤーの持っているヒーローに付けられるid.
        /// </summary>
        long person_hero_id { get; }

        /// <summary>
        /// 全ヒーロー共通な要因についての情報.
        /// </summary>
        HeroLevelMaster levelMaster { get; }

        /// <summary>
        /// このヒーローの名前.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// このヒーローの説明.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// ヒーローの文明.
        /// </summary>
        int CivilizationMId { get; }

        /// <summary>
        /// このヒーローのレベル.
        /// </summary>
        int Level { get; }

        /// <summary>
        /// このヒーローを獲得してからの時間.
        /// </summary>
        long CreatedAt { get; }

        /// <summary>
        /// Level cap values: first cap, current cap after LevelCapUpCount raises, and the maximum.
        /// </summary>
        int FirstLevelCap { get; }

        int CurrentLevelCap { get; }

        int LevelCapUpCount { get; }

        int MaxLevelCap { get; }

        /// <summary>
        /// 城の戦闘力. Omit
        /// </summary>
        [Obsolete("Omit")]
        int BaseBattlePoint { get; }

        /// <summary>
        /// 城の体力. Omit
        /// </summary>
        [Obsolete("Omit")]
        int Health { get; }

        /// <summary>
        /// 城の攻撃力. Omit
        /// </summary>
        [Obsolete("Omit")]
        int Attack { get; }

        /// <summary>
        /// 城の物理防御力. Omit
        /// </summary>
        [Obsolete("Omit")]
        int Defense { get; }

        /// <summary>
        /// 城の魔法防御力. Omit
        /// </summary>
        [Obsolete("Omit")]
        int RangeDefense { get; }

        /// <summary>
        /// Sprite name shown for the bonus target.
        /// </summary>
        string BonusTargetIcon { get; }

        SoldierCategory SoldierCategory { get; }

        /// <summary>
        /// 足歩兵ならSoldierType.infantry
        /// 騎兵ならhorseman,
        /// 弓兵ならarcher.
        /// </summary>
        SoldierType SoldierType { get; }

        /// <summary>
        /// Three bonus slots; rates are nullable for a slot with no value.
        /// </summary>
        HeroBonusParameterType BonusParameter1 { get; }
        double? Parameter1Rate { get; }
        double? Parameter1AddRate { get; }

        HeroBonusParameterType BonusParameter2 { get; }
        double? Parameter2Rate { get; }
        double? Parameter2AddRate { get; }

        HeroBonusParameterType BonusParameter3 { get; }
        double? Parameter3Rate { get; }
        double? Parameter3AddRate { get; }

        /// <summary>
        /// ヒーローのプレゼントスライダーで選択された項目に応じて、決定された三つのボーナスの効果の値を足したもの.
        /// </summary>
        double TotalBonusParameterRate { get; }

        /// <summary>
        /// このヒーローが部隊を離れている時間.
        /// </summary>
        int SortieTime { get; }

        /// <summary>
        /// ダイアログに表示するときの画像のリソース名.
        /// </summary>
        string SpriteName { get; }

        /// <summary>
        /// レアリティ. HeroMasterにある値をそのまま流用.
        /// </summary>
        int Rarity { get; }

        /// <summary>
        /// 現在の経験値.
        /// </summary>
        int Exp { get; }

        /// <summary>
        /// 現在の累計経験値.
        /// </summary>
        int TotalExp { get; }

        /// <summary>
        /// 次のレベルになるまでに必要な経験値.
        /// </summary>
        int NextLevelExp { get; }

        /// <summary>
        /// Skill.skill_m_id
        /// </summary>
        int? MainSkillId { get; }

        /// <summary>
        /// アニメーションの動作の種類.
        /// </summary>
        string AnimationType { get; }

        /// <summary>
        /// ヒーローのスキルの情報.
        /// </summary>
        Skill Skill { get; }

        #region Number of soldier

        /// <summary>
        /// このヒーローの兵士数.
        /// </summary>
        int NumberOfSoldier { get; }

        #endregion


        #region Enchant count

        /// <summary>
        /// エンチャントできる最大回数.
        /// </summary>
        [Obsolete("FIXME: omit")]
        int MaxEnchantCount { get; }

        /// <summary>
        /// 現在のエンチャント回数.
        /// </summary>
        [Obsolete("FIXME: omit")]
        int EnchantCount { get; }

        #endregion


        /// <summary>
        /// ヒーローの最大レベルに至るまで上昇する各ステータスの割合.
        /// </summary>
        double StatusUpRate { get; }

        /// <summary>
        /// デッキに入っているかどうか
        /// </summary>
        bool IsInDeck { get; }

        /// <summary>
        /// アクティブデッキに入っているかどうか
        /// </summary>
        bool IsInActiveDeck { get; }

        /// <summary>
        /// 新規獲得済みで未閲覧かどうか
        /// </summary>
        bool IsNew { get; }

        /// <summary>
        /// マスターに設定されていない。仮の値。
        /// </summary>
        int Price { get; }

        #region Effect Value

        /// <summary>
        /// Effect values the hero gives to soldiers; isEffectAllSoldierCategoty may widen them to
        /// every category.
        /// </summary>
        double EffectHpValue { get; }

        double EffectAttackPowerValue { get; }

        double EffectDefensePowerValue { get; }

        double EffectRangeDefensePowerValue { get; }

        double EffectMoveSpeedValue { get; }

        double EffectAttackSpeedValue { get; }

        #endregion

        bool isEffectAllSoldierCategoty { get; }

        #region Horse model

        /// <summary>
        /// Horse model and texture used by mounted heroes.
        /// </summary>
        HorseModelType HorseModelType { get; }

        HorseTextureType HorseTextureType { get; }

        #endregion

        #region Hero Profile

        /// <summary>
        /// Voice asset names for each event.
        /// </summary>
        string DeadVoice { get; }
        string AISelectAttackVoice { get; }
        string AISelectDefenceVoice { get; }
        string AISelectOffVoice { get; }
        string AISelectSearchVoice { get; }
        string SkillVoice { get; }
        string TapVoice { get; }

        #endregion
    }
}
