/*
 * Shows a building unit's thumbnail in the battle UI's Thumbnail layer and removes it when the
 * building dies. Open spawns the prefab only when thumbnailDict has no entry under the model's
 * ModelKey, then runs Init and attaches the anchor. Close checks the same dictionary before
 * handing off to the base Close. Dead either plays the dead effect and closes from the OnDead
 * callback, or fades the widget out and closes when the fade ends.
 */
using BattleModel;
using DataModel;
using NGTools;
using Sisters;

namespace Battle.UI
{
    /// <summary>
	/// if[Buildingのサムネイル]
	/// </summary>
	public class BattleBuildingThumb : BattleUIThumbBase
    {
        public static BattleBuildingThumb Open(UnityEngine.GameObject anchorObject, BattleBasicModel model)
        {
            BattleUIThumbBase thumb;

            // If a thumbnail is already registered for this ModelKey, Open returns null and spawns
            // nothing, so callers must accept null when they open the same model twice.
            if (thumbnailDict.TryGetValue(model.ModelKey, out thumb))
            {
                return null;
            }

            var go = BattleUIController.Instance.Spawn(
                "Prefabs/SceneBattle/UI/RingMenu/BattleBuildingThumb",
                BattleUIController.BattleUILayer.Thumbnail,
                true);

            var component = go.GetComponent<BattleBuildingThumb>();
            // Init runs before anchorObject is assigned, so nothing inside Init can read the
            // anchor.
            component.Init(model);
            component.anchorObject = anchorObject;

            return component;
        }

        public static void Close(BattleBasicModel model)
        {
            if (!thumbnailDict.ContainsKey(model.ModelKey))
            {
                return;
            }

            BattleUIThumbBase.Close(model);
        }

        public void Dead(BattleBasicModel model)
        {
            // A visible thumbnail hides its widget at once and waits on OnDead. A hidden one fades
            // to alpha 0 over 0.5 seconds. Both paths end in Close(model).
            if (isShowThumb)
            {
                ShowEffect(EffectType.Dead);

                //Widgetを非表示に
                Widget.alpha = 0;

                StartCoroutine(OnDead(() =>
                {
                    Close(model);
                }));
            }
            else
            {
                UIAnimationUtil.FadeOut(Widget, 0.5f, 0, GoEaseType.Linear, () =>
                {
                    Close(model);
                });
            }
        }

        /// <summary>
        /// サムネイルのセットアップ
        /// </summary>
        protected override void Init(BattleBasicModel model)
        {
            base.Init(model);

            // The cast yields null for any parameter model that is not a building's, and param is
            // used without a check, so only building models belong here.
            BattleBuildingParameterModel param = model.ParameterModel as BattleBuildingParameterModel;

            // サムネイル画像
            SetThumbnail("Prefabs/Atlas/ui-BattleAtlas", DMUtility.GetBattleBuildingSpriteName(param.buildingType));

            if (Widget != null)
            {
                Widget.alpha = 1f;
            }
        }

        /// <summary>
        /// タイプアイコン
        /// </summary>
        protected override void SetTypeIcon()
        {
            BattleBuildingParameterModel param = battleModel.ParameterModel as BattleBuildingParameterModel;
            this.typeIcon.spriteName = param.buildingType.ToSpriteIconName(false);
        }

        /// <summary>
        /// 使用するMaterialを選別
        /// </summary>
        /// <returns>使用するMaterial</returns>
        protected override UnityEngine.Material GetMaterial()
        {
            return UnityEngine.Object.Instantiate(DoubleSpriteMat) as UnityEngine.Material;
        }

        /// <summary>
        /// アトラス名を取得
        /// </summary>
        /// <returns>アトラス名</returns>
        private string GetAtlasName(bool atlasCommon)
        {
            // Builds "bundleFile|atlasName" from the civilization of the owning battalion's active
            // army. With atlasCommon true the atlas part is always buildings-common; otherwise it
            // is that civilization's building atlas.
            int civ = BattleBattalionModel.Get(battleModel.GroupId).activeArmy.Civ;
            string assetBundleFile = DMUtility.GetBattleAssetBundleName(civ, atlasCommon);
            string assetBundleName;
            if (atlasCommon)
            {
                assetBundleName = "buildings-common";
            }
            else
            {
                assetBundleName = DMUtility.GetBuildingAtlasName(civ);
            }
            return string.Format("{0}|{1}", assetBundleFile, assetBundleName);
        }
    }
}
