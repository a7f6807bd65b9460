namespace DataStorage
{
    /// <summary>
    /// All values are int, so merge probabilities and rates are whole numbers that callers scale.
    /// The five soldier deck coefficients repeat names that also appear on
    /// IConstantMasterRepository.
    /// </summary>
    public interface IParameterMasterRepository
    {
        /// <summary>
        /// キャンペーン報酬量係数
        /// </summary>
        int CAMP_REWARD_AMOUNT_RATE { get; }

        /// <summary>
        /// おすすめ部隊係数 HP
        /// </summary>
        int RECOMMEND_DECK_COEFFICIENT_SOLDIER_HP { get; }

        /// <summary>
        /// おすすめ部隊係数 攻撃力
        /// </summary>
        int RECOMMEND_DECK_COEFFICIENT_SOLDIER_ATK { get; }

        /// <summary>
        /// おすすめ部隊係数 近接防御力
        /// </summary>
        int RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_MELEE { get; }

        /// <summary>
        /// おすすめ部隊係数 遠隔防御力
        /// </summary>
        int RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_RANGED { get; }

        /// <summary>
        /// おすすめ部隊係数 移動速度
        /// </summary>
        int RECOMMEND_DECK_COEFFICIENT_SOLDIER_SPEED { get; }

        /// <summary>
        /// 合成演出大成功時の確率
        /// </summary>
        int MERGE_BONUS_PROBABILITY_GREAT { get; }

        /// <summary>
        /// 合成演出超大成功時の確率
        /// </summary>
        int MERGE_BONUS_PROBABILITY_ULTIMATE { get; }

        /// <summary>
        /// 合成時係数
        /// </summary>
        int MERGE_COST_RATE { get; }

        /// <summary>
        /// 合成経験値加算係数
        /// </summary>
        int MERGE_EXP_RATE { get; }
    }
}
