using DataModel.BuildingClasses;
using UnityEngine;

namespace Home
{
    /// <summary>
    /// The effects of a building's yield: the harvested amount rising over the building, and the
    /// civilization experience handed to the header, which plays it and, once all gains have
    /// played, gives input back.
    /// </summary>
    public class ResourceEffectCtrl : ObjectCtrl
    {
        private const float HarvestFadeTime = 1.0f;

        /// <summary>Shows "+value" over the building, then fades it out; the header shows what the player holds now.</summary>
        public void ResourcePlay(int value)
        {
            UISceneManager.Instance.ResourcesUI.RefreshLabels();
            GameObject go = ResourceManager.Spawn(ResType.HOME_RESOURCE_HARVEST_EFFECT_PREFAB, NGUIToolsAOE.GetUIRoot().transform);
            UILabel label = go.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = "+" + value;
            }
            UIWidget widget = go.GetComponent<UIWidget>();
            if (widget == null)
            {
                widget = label;
            }
            if (widget == null)
            {
                ResourceManager.Unspawn(go);
                return;
            }
            NGUIToolsAOE.SetWidgetAnchorsToGameObject(widget, gameObject);
            UIAnimationUtil.FadeOut(widget, HarvestFadeTime, () =>
            {
                ResourceManager.Unspawn(go);
            });
        }

        /// <summary>Queues the gain on the header's civilization experience bar.</summary>
        public void CivExpPlay(ResultCivilzationExp result)
        {
            UISceneManager.Instance.ResourcesUI.RequestUpdateCivExpLabels(result);
        }
    }
}
