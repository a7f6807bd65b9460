/*
 * Maps each hero AI group value to its localized display label, fetching each of the four labels
 * through DMUtility.GetDicMappedString on first request and keeping it in a static field. Clear
 * empties all four caches, so the next lookup fetches the text again.
 */
namespace Battle
{
	/// <summary>
	/// 武将に関わるenumの拡張メソッドを集めたクラス
	/// </summary>
	public static class HeroEnumExtension
	{
		/// <summary>
		/// One cached label per AI group. An empty value means not fetched yet, so a lookup that
		/// yields null or empty is repeated on every call.
		/// </summary>
		private static string aiAtkLabel = string.Empty;
		private static string aiDefLabel = string.Empty;
		private static string aiScoutLabel = string.Empty;
		private static string aiOffLabel = string.Empty;

		/// <summary>
		/// キャッシュをクリアする
		/// </summary>
		public static void Clear()
		{
			aiAtkLabel = string.Empty;
			aiDefLabel = string.Empty;
			aiScoutLabel = string.Empty;
			aiOffLabel = string.Empty;
		}

		/// <summary>
		/// AIグループの表示文字列を取得する
		/// </summary>
		/// <returns>The item label.</returns>
		public static string AIItemLabel(this Hero.HeroAIGroupID aiGroup)
		{
			switch (aiGroup) {
			case Hero.HeroAIGroupID.ATKMode:
				if (string.IsNullOrEmpty(HeroEnumExtension.aiAtkLabel)) {
					HeroEnumExtension.aiAtkLabel = DMUtility.GetDicMappedString("BATTLE_AI_STATUS_ATTACK");
				}
				return HeroEnumExtension.aiAtkLabel;

			case Hero.HeroAIGroupID.DEFMode:
				if (string.IsNullOrEmpty(HeroEnumExtension.aiDefLabel)) {
					HeroEnumExtension.aiDefLabel = DMUtility.GetDicMappedString("BATTLE_AI_STATUS_DEFENSE");
				}
				return HeroEnumExtension.aiDefLabel;

			case Hero.HeroAIGroupID.SearchMode:
				if (string.IsNullOrEmpty(HeroEnumExtension.aiScoutLabel)) {
					HeroEnumExtension.aiScoutLabel = DMUtility.GetDicMappedString("BATTLE_AI_STATUS_SEARCH");
				}
				return HeroEnumExtension.aiScoutLabel;

			case Hero.HeroAIGroupID.FreeMode:
				if (string.IsNullOrEmpty(HeroEnumExtension.aiOffLabel)) {
					HeroEnumExtension.aiOffLabel = DMUtility.GetDicMappedString("BATTLE_AI_STATUS_OFF");
				}
				return HeroEnumExtension.aiOffLabel;

			// Any other group value gets an empty string and touches no cache.
			default:
				return string.Empty;
			}
		}

	}

} // namespace Battle
