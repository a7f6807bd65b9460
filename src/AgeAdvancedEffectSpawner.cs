/*
 * Creates the age-advance effect under the UI root and stretches its panel to fill the root by
 * anchoring all four edges with zero offset. It returns the AgeAdvancedEffect component without
 * calling its Setup, so the caller fills and plays the effect.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AgeAdvancedEffectSpawner
{
	public static AgeAdvancedEffect Spawn()
	{
		Transform uIRoot = NGUIToolsAOE.GetUIRoot().transform;
		GameObject gameObject = ResourceManager.Spawn("Prefabs/Civilization/AgeAdvancedEffect", uIRoot, Daughters.CategoryEnum.Civilization, true);
		UIPanel component = gameObject.GetComponent<UIPanel>();
		NGUIToolsAOE.SetAnchors(component, new List<NGUIToolsAOE.AnchorSetting>
		{
			new NGUIToolsAOE.AnchorSetting(uIRoot, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
			new NGUIToolsAOE.AnchorSetting(uIRoot, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
			new NGUIToolsAOE.AnchorSetting(uIRoot, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, 0),
			new NGUIToolsAOE.AnchorSetting(uIRoot, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 0)
		});
		return gameObject.GetComponent<AgeAdvancedEffect>();
	}
}
