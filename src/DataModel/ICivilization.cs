using System.Collections.Generic;
using Sisters;
// ReSharper disable once RedundantUsingDirective


namespace DataModel
{
    /// <summary>
    /// 保持文明モデルのIF
    /// </summary>
    public interface ICivilization
    {
        /// <summary>
        /// Master id of the civilization; it selects CivilizationMaster and the ids used in
        /// exterior changes.
        /// </summary>
        int CivilizationID { get; }
        
        /// <summary>
        /// 文明の名前.
        /// </summary>
        string Name { get; }
        
        /// <summary>
        /// 文明の最大レベル.
        /// </summary>
        int MaxLevel { get; }

        /// <summary>
        /// 文明のレベル.
        /// </summary>
        int Level { get; }
        
        /// <summary>
        /// 文明の年代.
        /// </summary>
        int Age { get; }

        /// <summary>
        /// 文明経験値.
        /// </summary>
        int Exp { get; }

        /// <summary>
        /// 全てのレベルに必要な経験値の合計値.
        /// </summary>
        int CurrentLevelExp { get; }

        /// <summary>
        /// 次のレベルに必要な経験値.
        /// </summary>
        int NextLevelExp { get; }

        /// <summary>
        /// 進化に必要なリソース.
        /// </summary>
        ResourceSet IncreaseAgeResource { get; }

        /// <summary>
        /// 進化に必要なレベル.
        /// </summary>
        int IncreaseAgeLevel { get; }

        /// <summary>
        /// 進化に必要な時間.
        /// </summary>
        int IncreaseAgePeriod { get; }
        
        /// <summary>
        /// 進化にかかる残り時間.
        /// </summary>
        long RemainingTimeIncreaseAge { get; }

        /// <summary>
        /// 文明の年代の設定.
        /// </summary>
        void SetCivilizationAge(int ageValue);

        /// <summary>
        /// 文明の残り時間の設定.
        /// </summary>
        void SetIncreaseAgeTime(long newTime);

        /// <summary>
        /// 年代進化ステータスを取得する.
        /// </summary>
        IncreaseAgeStatus GetIncreaseAgeStatus();

        /// <summary>
        /// レベルが条件を満たしているか.
        /// </summary>
        bool ReachesLevelIncreaseAge { get; }

        /// <summary>
        /// リソースが条件を満たしているか.
        /// </summary>
        bool HasEnoughResourcesIncreaseAge { get; }

        /// <summary>
        /// 時短にかかるコスト.
        /// </summary>
        int CostShortenTime { get; }

        /// <summary>
        /// 文明のマスター.
        /// </summary>
        CivilizationMaster CivilizationMaster { get; }
        
        /// <summary>
        /// 年代、レベルに応じた文明効果を取得する.
        /// </summary>
        IList<ICivilizationEffect> GetEffects(int age);
        
        /// <summary>
        /// 文明解放条件.
        /// </summary>
        IList<IConditionCivilizationUnlock> ConditionsToUnock { get; }
        
        /// <summary>
        /// 現在の文明であればtrue.
        /// </summary>
        bool IsCurrent { get; }

        /// <summary>
        /// 解放されていなければtrue.
        /// </summary>
        bool IsLocked { get; }

        /// <summary>
        /// 解放されていればtrue.
        /// </summary>
        bool IsUnlocked { get; }

        /// <summary>
        /// 導入可能であればtrue.
        /// </summary>
        bool CanChange { get; }

        /// <summary>
        /// 進化可能であればtrue.
        /// </summary>
        bool CanEvolve { get; }

        /// <summary>
        /// 同データのまま、指定した次年代に行けば、初めてアクセス可能になる技術がいずれかあるか.
        /// </summary>
        bool HasNewTechnologyByAdvancingAge(int toAge);

        /// <summary>
        /// 次のレベルのマスター.
        /// </summary>
        CivilizationLevelMaster NextCivilizationLevelMaster { get; }

        /// <summary>
        /// 文明経験値追加.
        /// </summary>
        void AddCivilizationExp(int exp);
        
        /// <summary>
        /// 所有する文明の経験値限界値チェック.
        /// </summary>
        bool IsMaxLevel { get; }
    }
}
