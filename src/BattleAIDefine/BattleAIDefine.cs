using System;

/// <summary>
/// AI用のデータ型
/// </summary>
namespace BattleAIDefine
{
	/// <summary>
	/// AIのシグナル
	/// </summary>
	[Flags]
	public enum AISignal
	{
		/// <summary>
		/// sos1 to sos4 use the low four bits, attack is bit 10 (0x400), and test1 to test10 fill
		/// bits 20 to 29.
		/// </summary>
		none				= 0,
		sos1				= 0x01,
		sos2				= 0x02,
		sos3				= 0x04,
		sos4				= 0x08,

		attack				= 0x400,

		test1				= 0x100000,
		test2				= 0x200000,
		test3				= 0x400000,
		test4				= 0x800000,
		test5				= 0x1000000,
		test6				= 0x2000000,
		test7				= 0x4000000,
		test8				= 0x8000000,
		test9				= 0x10000000,
		test10				= 0x20000000,
	}

	/// <summary>
	/// 数値タイプ
	/// </summary>
	public enum NumberType
	{
		/// <summary>
		/// Selects how several values reduce to one number; min is 0 and so is the default.
		/// </summary>
		min						= 0,
		max						= 1,
		sum						= 2,
		average					= 3,
	}

	/// <summary>
	/// 範囲
	/// </summary>
	[Flags]
	public enum LargeCategory
	{
		/// <summary>
		/// One bit per category, so Hero | Weapon | Building is 7.
		/// </summary>
		None					= 0,
		Hero					= 1 << 0,
		Weapon					= 1 << 1,
		Building				= 1 << 2,
	}

	/// <summary>
	/// 勢力
	/// </summary>
	public enum GroupType
	{
		/// <summary>
		/// Only two values, unlike AttackTargetGroupType, which also has all at 0.
		/// </summary>
		myself		= 0,
		enemy		= 1,
	}

	/// <summary>
	/// 目標のフィルター
	/// </summary>
	public enum AttackTargetGroupType
	{
		/// <summary>自分も敵味方も含めたオブジェクト</summary>
		all			= 0,
		/// <summary>自分の勢力内のオブジェクト</summary>
		player		= 1,
		/// <summary>敵の勢力内のオブジェクト</summary>
		enemy		= 2,
	}

	/// <summary>
	/// 攻撃対象のフィルター
	/// </summary>
	public enum AttackTargetFilter
	{
		/// <summary>拠点</summary>
		buildingAll,
		/// <summary>駐屯所</summary>
		garrison,
		/// <summary>物見やぐら</summary>
		watchtower,
		/// <summary>前線基地</summary>
		frontline,
		/// <summary>攻城施設</summary>
		siegeworkshop,
		/// <summary>資源拠点</summary>
		resourcebuilding,
		/// <summary>武将</summary>
		hero,
		/// <summary>武器</summary>
		weapon,
		/// <summary>建造中の建物</summary>
		constructionBuilding,
	};

	/// <summary>
	/// ターゲットビルディング一覧
	/// </summary>
	public enum TargetBuilding
	{
		/// <summary>
		/// Because none is 0, garrison through resourcebuilding share the values 1 to 5 with the
		/// same names in AttackTargetFilter; reordering either enum breaks that match.
		/// </summary>
		none,
		/// <summary>駐屯所</summary>
		garrison,
		/// <summary>物見やぐら</summary>
		watchtowner,
		/// <summary>前線基地</summary>
		frontline,
		/// <summary>攻城施設</summary>
		siegeworkshop,
		/// <summary>資源拠点</summary>
		resourcebuilding,
	}

	/// <summary>
	/// 攻撃優先度
	/// </summary>
	public enum AttackPriority
	{
		/// <summary>ランダム</summary>
		random = -1,
		/// <summary>HP</summary>
		hp,
		/// <summary>攻撃力</summary>
		attack,
		/// <summary>距離</summary>
		distance,
		/// <summary>対性能</summary>
		antiRate,

		/// <summary>個数</summary>
		Max,
	}

	/// <summary>
	/// 出撃対象の物
	/// </summary>
	public enum SortieObject
	{
		/// <summary>武将</summary>
		hero = 0,
		/// <summary>武器</summary>
		weapon,
	}

	/// <summary>
	/// 出撃する建物の優先度
	/// </summary>
	public enum SortieBuildingPriority
	{
		/// <summary>ランダム</summary>
		random			= -1,
		/// <summary>
		/// random is -1, so this member starts at 0 and Max (3) counts the non-random choices.
		/// </summary>
		nearestEnemyBase,
		farthestEnemyBase,
		garrison,

		Max,
	}

	/// <summary>
	/// 出撃優先度
	/// </summary>
	public enum SortiePriority
	{
		/// <summary>ランダム</summary>
		random = -1,
		/// <summary>HP</summary>
		hp,
		/// <summary>消費コスト</summary>
		cost,
		/// <summary>攻撃力</summary>
		attack,
		/// <summary>出撃時間</summary>
		sortieTime,
		/// <summary>移動速度</summary>
		moveSpeed,

		/// <summary>個数</summary>
		Max
	};

	/// <summary>
	/// 槍兵を生成する建物の優先度
	/// </summary>
	public enum BuildBuindingPriority
	{
		/// <summary>ランダム</summary>
		random			= -1,

		/// <summary>個数</summary>
		Max
	}

	/// <summary>
	/// 槍兵を生成する拠点エリアの優先度
	/// </summary>
	public enum BuildAreaPriority
	{
		/// <summary>
		/// random is the only choice, so Max is 0.
		/// </summary>
		random			= -1,

		/// <summary>個数</summary>
		Max
	}

	/// <summary>
	/// 比較タイプ
	/// </summary>
	public enum CompareType
	{
		/// <summary>同値</summary>
		equal,
		/// <summary>不同値</summary>
		notEqual,
		/// <summary>以上</summary>
		greaterEqual,
		/// <summary>より大きい</summary>
		greaterThan,
		/// <summary>以下</summary>
		lessEqual,
		/// <summary>より小さい</summary>
		lessThan,
	}

	/// <summary>
	/// 距離タイプ
	/// </summary>
	public enum DistanceType
	{
		/// <summary>近い</summary>
		near = 0,
		/// <summary>遠い</summary>
		far,
		min = near,
		Short = near,
	}

	/// <summary>
	/// True is 0 and False is 1, so an int cast is the reverse of a bool's 1 and 0.
	/// </summary>
	public enum Bool
	{
		True,
		False,
	}

	/// <summary>
	/// ソートタイプ
	/// </summary>
	public enum Order
	{
		/// <summary>ランダム</summary>
		random = -1,
		/// <summary>
		/// random is -1, so ascend is 0, descend is 1 and Max is 2.
		/// </summary>
		ascend,
		descend,

		Max,
	}

	/// <summary>
	/// 拠点ファンクタの優先度
	/// </summary>
	public enum BuildingType
	{
		/// <summary>ランダム</summary>
		random			= -1,
		/// <summary>
		/// Max is 5 and counts none plus the four building kinds; this is a separate type from
		/// DataModel.BuildingType, so qualify the name where both namespaces are imported.
		/// </summary>
		none			= 0,
		watchtower,
		frontline,
		siegeworkshop,
		resourcebuilding,

		Max,
	}

	public enum MoveToBuildingPriority
	{
		/// <summary>
		/// none is 0, so an unset field means no priority; hp is 1 and distance is 2.
		/// </summary>
		none = 0,

		hp,
		distance,
		execute = none,
	}
};
