using System;

/// <summary>
/// Each member is one bit, so combine flags with | and test them with &amp;.
/// </summary>
[Flags]
public enum UISceneAttributes
{
	None					= 0x0000,

	AnimatedHeader			= 0x0001,		///< AnimatedHeaderを使っている
	ButtonClose				= 0x0002,		///< 全体で共通の
	ButtonBack				= 0x0004,		///< 戻る・次へ
	StrongDialog			= 0x0008,		///< 強NDialog
	StrongHeader			= 0x0010,		///< 強Header
	StrongFrame				= 0x0020,		///< 強Frame
	ResourcesUI				= 0x0040,		///< リソースButton
	WeakHeader				= 0x0080,		///< 弱Header
	WeakFrame				= 0x0100,		///< 弱Frame
	WeakDialog				= 0x0200,		///< 弱Dialog
	Animation				= 0x0400,		///< アニメーションしている

	SubRoot					= 0x0800,		///< Trueだと、シーンスタックをひっくり返す時のSeenのルートになれる

	SmallMenu				= 0x1000,			// 小メニュー
	SubMenu					= 0x2000,		// 大きい画面
	Overlay					= 0x4000,
	RemoveUntilRoot			= 0x8000,
	/// <summary>
	/// This is the first value above 16 bits; the int underlying type still holds it.
	/// </summary>
	ErrorDialog				= 0x10000,		///< 小エラーダイアログ。違う枠になる
	NonLocalizeHeader		= 0x20000,		///< 文書の翻訳を使わない
}
