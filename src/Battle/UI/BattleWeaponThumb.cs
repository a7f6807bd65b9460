/*
 * Opens, closes and plays out the death of a siege weapon's thumbnail. Open refuses a second thumb
 * for the same model key, spawns the prefab and runs Init, which sets the weapon sprite and makes
 * the widget opaque. Each thumb draws with its own copy of the shared material.
 */
using BattleModel;

namespace Battle.UI
{
    /// <summary>
    /// The thumbnail of a siege weapon on the battle UI.
    /// </summary>
    public class BattleWeaponThumb : BattleUIThumbBase
    {
        /// <summary>Null when the weapon already has a thumbnail.</summary>
        public static BattleWeaponThumb Open(UnityEngine.GameObject anchorObject, BattleWeaponModel model)
        {
            BattleUIThumbBase thumb;
            if (thumbnailDict.TryGetValue(model.ModelKey, out thumb))
            {
                return null;
            }

            var go = BattleUIController.Instance.Spawn(
                ResType.BATTLE_UI_WEAPON_THUMBNAIL,
                BattleUIController.BattleUILayer.Thumbnail,
                true);

            var component = go.GetComponent<BattleWeaponThumb>();
            component.Init(model);
            // Set after Init, so Init and the base setup run without the anchor.
            component.anchorObject = anchorObject;

            return component;
        }

        public static void Close(BattleWeaponModel model)
        {
            if (!thumbnailDict.ContainsKey(model.ModelKey))
            {
                return;
            }

            BattleUIThumbBase.Close(model);
        }

        /// <summary>A shown icon plays the death effect before it closes; a hidden one fades out.</summary>
        public void Dead(BattleWeaponModel model)
        {
            if (isShowThumb)
            {
                ShowEffect(EffectType.Dead);
                // The icon goes invisible at once so that only the death effect shows; the thumb
                // then closes after the effect's duration.
                Widget.alpha = 0;
                StartCoroutine(OnDead(() =>
                {
                    Close(model);
                }));
            }
            else
            {
                // A hidden icon fades out linearly over 0.5 seconds, then closes.
                UIAnimationUtil.FadeOut(Widget, 0.5f, 0, GoEaseType.Linear, () =>
                {
                    Close(model);
                });
            }
        }

        protected override void Init(BattleBasicModel model)
        {
            base.Init(model);

            var param = model.ParameterModel as BattleWeaponParameterModel;
            SetThumbnail("Prefabs/Atlas/ui-BattleAtlas", DMUtility.GetBattleWeaponSpriteName(param.WeaponType));

            if (Widget != null)
            {
                Widget.alpha = 1f;
            }
        }

        protected override void SetTypeIcon()
        {
            // Reads battleModel, which the base Init sets before calling this.
            var param = battleModel.ParameterModel as BattleWeaponParameterModel;
            this.typeIcon.spriteName = DMUtility.WeaponSiegeCategoryToSpriteName(param.WeaponCategory);
        }

        protected override UnityEngine.Material GetMaterial()
        {
            // A copy for each thumb, so a change made to one thumb's material leaves the others
            // alone.
            return UnityEngine.Object.Instantiate(DoubleSpriteMat) as UnityEngine.Material;
        }
    }
}
