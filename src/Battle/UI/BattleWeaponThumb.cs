using BattleModel;
using Sisters;

namespace Battle.UI
{
    /// <summary>
    /// The thumbnail of a siege weapon.
    /// </summary>
    public class BattleWeaponThumb : BattleUIThumbBase
    {
        /// <summary>
        /// Like the other thumbnails, this returns null when the model already has one.
        /// </summary>
        public static BattleWeaponThumb Open(UnityEngine.GameObject anchorObject, BattleWeaponModel model)
        {
            if (thumbnailDict.ContainsKey(model.ModelKey))
            {
                return null;
            }

            var go = BattleUIController.Instance.Spawn(
                "Prefabs/SceneBattle/UI/RingMenu/BattleWeaponThumb",
                BattleUIController.BattleUILayer.Thumbnail,
                true);

            var component = go.GetComponent<BattleWeaponThumb>();
            component.Init(model);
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

        public void Dead(BattleWeaponModel model)
        {
            if (isShowThumb)
            {
                ShowEffect(EffectType.Dead);
                Widget.alpha = 0;
                StartCoroutine(OnDead(() =>
                {
                    Close(model);
                }));
            }
            else
            {
                UI.UIAnimationUtil.FadeOut(Widget, 0.5f, 0, GoEaseType.Linear, () =>
                {
                    Close(model);
                });
            }
        }

        protected override void Init(BattleBasicModel model)
        {
            this.PanelLayer = model.IsPlayerGroup()
                ? BattleUIController.BattleUILayer.PlayerWeaponThumbnail
                : BattleUIController.BattleUILayer.EnemyWeaponThumbnail;

            base.Init(model);

            BattleWeaponModel weaponModel = model as BattleWeaponModel;
            SetThumbnail("Prefabs/Atlas/ui-BattleAtlas", DMUtility.GetBattleWeaponSpriteName(weaponModel.WeaponParam.WeaponType));

            if (Widget != null)
            {
                Widget.alpha = 1f;
            }
        }

        protected override void SetTypeIcon()
        {
            BattleWeaponModel weaponModel = battleModel as BattleWeaponModel;
            this.typeIcon.spriteName = weaponModel.WeaponParam.WeaponCategory.ToSpriteIconName(false);
        }

        protected override UnityEngine.Material GetMaterial()
        {
            return UnityEngine.Object.Instantiate(DoubleSpriteMat) as UnityEngine.Material;
        }
    }
}
