/*
 * Level and experience tables for players, civilizations, alliances and heroes, plus civilization
 * lookups and per-level build limits. Need* methods give the value for one level and Accum* the
 * accumulated value. The hero variants also take the hero, because hero tables depend on it.
 */
using Sisters;

namespace DataModel
{
    public interface ILevelUpService
    {
        int GetMultiBuildLimit(int level);
        /// <summary>
        /// Unlike GetMultiBuildLimit, it takes a building class id as well as the level.
        /// </summary>
        int GetBuildLimit(int classId, int level);

        ICivilization CurrentCivilization { get; }
        ICivilization GetCivilization(int civilizationId);
        string CivilizationName { get; }
        int CurrentCivilizationPoint { get; }

        /// <summary>
        /// playerの指定されたレベルまでのレベルアップを行った際に
        /// 総計される文明Pを取得する
        /// </summary>
        int GetGainedCivilizationPoint(int level);

        /// <summary>
        /// playerの指定されたレベルまでのレベルアップを行った際に
        /// 文明idで指定された文明に総計される文明Pを取得する
        /// </summary>
        int GetGainedCivilizationPoint(int civilizationID, int level);

        /// <summary>
        /// ヒーローのレベルを変化させたヒーロー取得、戦仕組みシミュレータでも使用可能
        /// </summary>
        IHero GetHeroModelWithLevel(IHero iHero, int level);

        int NeedPersonExp(int level);
        int AccumPersonExp(int level);
        int NeedCivilExp(int level);
        int AccumCivilExp(int level);
        /// <summary>
        /// Overload that scopes the accumulated value to one civilization id.
        /// </summary>
        int AccumCivilExp(int civilizationID, int level);
        int NeedAllianceExp(int level);
        int AccumAllianceExp(int level);

        /// <summary>
        /// Takes the hero as well as the level, since hero exp depends on both.
        /// </summary>
        int NeedHeroExp(IHero hero, int level);
        int AccumHeroExp(IHero hero, int level);
    }
}
