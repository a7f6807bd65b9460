using Sisters;

namespace DataModel
{
	/// <summary>
	/// Each base stat pairs with a Factor growth or reduction value; combine both to get the
	/// effective value.
	/// </summary>
	public interface ISoldier
	{
        /// <summary>
        /// 兵士 Id
        /// </summary>
        int ID { get; }

		/// <summary>
		/// 表示名
		/// </summary>
		string Name { get; }

        /// <summary>
        /// 兵士種類
        /// </summary>
        SoldierCategory SoldierCategory { get; }

        /// <summary>
		/// 兵種
		/// </summary>
		SoldierType SoldierType { get; }

		/// <summary>
		/// ゲームマスターテーブルの参照
		/// </summary>
		BattleSoldierMaster Master { get; }

		/// <summary>
		/// 基礎HP
		/// </summary>
		double Health { get; }

		/// <summary>
		/// HP成長バフ
		/// </summary>
		double HealthFactor { get; }

		/// <summary>
		/// 基礎攻撃
		/// </summary>
		double Attack { get; }

		/// <summary>
		/// 攻撃成長バフ
		/// </summary>
		double AttackFactor { get; }

		/// <summary>
		/// 基礎防御
		/// </summary>
		double Defense { get; }

		/// <summary>
		/// 防御成長バフ
		/// </summary>
		double DefenseFactor { get; }

		/// <summary>
		/// 基礎遠隔防御
		/// </summary>
		double RangeDefense { get; }

		/// <summary>
		/// 遠隔防御成長バフ
		/// </summary>
		double RangeDefenseFactor { get; }

		/// <summary>
		/// 生産コスト
		/// </summary>
		double ProductionCost { get; }

		/// <summary>
		/// 生産コスト軽減
		/// </summary>
		double ProductionCostFactor { get; }

		/// <summary>
		/// 移動速度
		/// </summary>
		double MoveSpeed { get; }

		/// <summary>
		/// 移動速度上昇
		/// </summary>
		double MoveSpeedFactor { get; }

		/// <summary>
		/// 最大攻撃レンジ
		/// </summary>
		double MaxAttackRange { get; }

		/// <summary>
		/// 最大攻撃レンジ上昇
		/// </summary>
		double MaxAttackRangeFactor { get; }

		/// <summary>
		/// 攻撃速度
		/// </summary>
		double AttackSpeed { get; }

		/// <summary>
		/// 攻撃速度上昇
		/// </summary>
		double AttackSpeedFactor { get; }

		/// <summary>
		/// 出現するのに必要なテクノロジー。
		/// nullであるとき、テクノロージーを何も要せずに出現することを意味する。
		/// </summary>
		ITechnology RequiredTechnology { get; }

		/// <summary>
		/// 2dグラフィック名
		/// </summary>
		string Graphic2d { get; }

		/// <summary>
		/// 兵士の説明
		/// </summary>
		string Description { get; }

		/// <summary>
		/// 兵士の短い説明
		/// </summary>
		string ShortDescription { get; }
	}
}
