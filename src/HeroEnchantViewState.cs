/// <summary>
/// Enchant view stages: item select, indicator, animation, then result.
/// </summary>
public enum HeroEnchantViewState
{
	ENCHANT_STATE_ITEM_SELECT,
	ENCHANT_STATE_INDICATOR,
	ENCHANT_STATE_ANI,
	ENCHANT_STATE_RESULT,
}
