/*
 * Spawns the civilization unlock effect prefab under the NGUI UI root and returns its
 * CivilizationUnlockEffect component, which is null if the prefab lacks one. Before returning, it
 * stretches the prefab's UIPanel over the whole root.
 */
using UnityEngine;

public static class CivilizationUnlockEffectSpawner
{
    public static CivilizationUnlockEffect Spawn()
    {
        Transform uiRoot = NGUIToolsAOE.GetUIRoot().transform;
        GameObject go = ResourceManager.Spawn(
                "Prefabs/Civilization/CivilizationUnlockEffect",
                uiRoot,
                Daughters.CategoryEnum.Civilization,
                true);
        UIPanel panel = go.GetComponent<UIPanel>();

        // Each of the four edges is anchored to the matching edge of the UI root with a zero
        // offset, so the panel follows the root's size rather than keeping the prefab's own size.
        NGUIToolsAOE.SetAnchors(panel, new System.Collections.Generic.List<NGUIToolsAOE.AnchorSetting> {
          new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
          new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
          new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, 0),
          new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 0),
        });
        return go.GetComponent<CivilizationUnlockEffect>();
    }
}
