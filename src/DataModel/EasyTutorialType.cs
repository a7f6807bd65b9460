using System;

namespace DataModel
{
	/// <summary>
	/// かんたんチュートリアルを実行するタイプ
	/// </summary>
	[Flags]
	public enum EasyTutorialType
	{
		/// <summary>実行しない</summary>
		NONE				=	0,

		/// <summary>ガチャ</summary>
		GACHA				=	1 << 1,
		/// <summary>武装錬成</summary>
		ENCHANT				=	1 << 2,
		/// <summary>技術</summary>
		TECHNOLOGY			=	1 << 3,
		/// <summary>目標</summary>
		OBJECTIVE			=	1 << 4,
		/// <summary>デッキ</summary>
		DECK				=	1 << 5,
		/// <summary>ワールドマップ</summary>
		WORLD_MAP			=	1 << 6,
		/// <summary>バトル</summary>
		BATTLE				=	1 << 7,
		/// <summary>ランキング</summary>
		RANKING				=	1 << 8,
	}
}
