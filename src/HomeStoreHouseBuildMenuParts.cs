/*
 * Building menu for a storehouse. It sets the title keys and state hooks of
 * HomeBuildMenuPartsBase. In the normal state it shows the four resource capacities. The shorten
 * button applies to construction or level-up.
 */
using Home;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 倉庫用の新・建物UI制御スクリプト
/// </summary>
public class HomeStoreHouseBuildMenuParts : HomeBuildMenuPartsBase
{
    //ボタンたち
    [SerializeField] UIButtonAOE levelUpButton;

    #region 悪意のテンプレート継承
    protected override string BuildingInfoTitleLocalizeKey { get { return "CITY_BUILDING_MENU_BUILD_TIME"; } }
    protected override string NormalInfoTitleLocalizeKey { get { return "CITY_BUILDING_MENU_STOREHOUSE_CONTENT_POOL_RESOURCE_CAPACITY"; } }
    protected override string RaisingLevelInfoTitleLocalizeKey { get { return "CITY_BUILDING_MENU_LV_UP_TIME"; } }
    #endregion

    //建設・レベルアップを短縮
    public void OnShortenClick()
    {
        // Any status other than CONSTRUCTION is shortened as a level-up.
        ShortenType type = (TargetObject.BuildData.Status == Sisters.BuildingStatus.CONSTRUCTION) ? ShortenType.Construction : ShortenType.LevelUp;
        ExecShorten(type);
    }

    //レベルアップ表示
    public void OnLevelUpClick()
    {
        OnCommonLevelUpClick<HomeStoreHouseDetailParts>();
    }

    //詳細
    public override void OnDetailClick()
    {
        OpenDetailWindow<HomeStoreHouseDetailParts>(false);
    }

    // 初期化
    protected override void InitializeCommon()
    {
        // 特に他のステータスに依存しない情報の表示がないため初期化が無し
    }

    // 建設中
    protected override void InitializeBuilding()
    {
        UpdateHandler = CreateUpdateTimeLabelHandler(Sisters.BuildingStatus.UNDER_CONSTRUCTION);
        base.InitializeBuilding();
    }

    // 通常
    protected override void InitializeNormal()
    {
        base.InitializeNormal();
        // If no capacity is set, the default value of the capacity type is used.
        var capacity = TargetObject.BuildData.StockerCapacity.GetValueOrDefault();
        // The capacities appear in a fixed order, food / wood / stone / gold. For example, 1000,
        // 800, 500 and 200 show as "1000 / 800 / 500 / 200".
        infoValueLabel.text = string.Format("{0} / {1} / {2} / {3}", capacity.Food, capacity.Wood, capacity.Stone, capacity.Gold);
        CtrlLevelUpButton(levelUpButton);
    }

    // レベルアップ中
    protected override void InitializeRaisingLevel()
    {
        UpdateHandler = CreateUpdateTimeLabelHandler(Sisters.BuildingStatus.RAISING_LEVEL);
        base.InitializeRaisingLevel();
    }

    #region GetGuideTarget
    public override object GetGuideTarget()
    {
        // Only the first normal button serves as a guide target; the second slot is null.
        return new List<object> {
            NormalButtons.Count >= 1 ? NormalButtons[0] : null,
            null
        };
    }
    #endregion

    #region GetTarget
    public override object GetTarget()
    {
        // Same five-slot order as the other building menus. The storehouse has no common buttons,
        // so the last two slots are null.
        return new List<object> {
            // > 建設中/解体中/兵士訓練中
            BuildingButtons.Count >= 1 ? BuildingButtons[0] : null,

            // > 通常
            NormalButtons.Count >= 1 ? NormalButtons[0] : null,

            // > レベルアップ中
            RaisingLevelButtons.Count >= 1 ? RaisingLevelButtons[0] : null,

            // > 共通
            null,
            null,
        };
    }
    #endregion

}
