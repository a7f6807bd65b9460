using Home;
using UnityEngine;

/// <summary>
/// Menu part of a resource building (farm and the other producers): the construction's and the level raising's
/// speed-up, the level raising and the detail, whose demolish removes it.
/// </summary>
public class HomeResourceBuildMenuParts : HomeBuildMenuPartsBase
{
    //ボタンたち
    [SerializeField] UIButtonAOE levelUpButton;

    protected override string BuildingInfoTitleLocalizeKey { get { return "CITY_BUILDING_MENU_BUILD_TIME"; } }
    protected override string RaisingLevelInfoTitleLocalizeKey { get { return "CITY_BUILDING_MENU_LV_UP_TIME"; } }

    //建設・レベルアップを短縮
    public void OnShortenClick()
    {
        ExecShorten(TargetObject.BuildData.Status == Sisters.BuildingStatus.CONSTRUCTION ? ShortenType.Construction : ShortenType.LevelUp);
    }

    //レベルアップ表示
    public virtual void OnLevelUpClick()
    {
        OnCommonLevelUpClick<HomeResourceDetailParts>();
    }

    //詳細
    public override void OnDetailClick()
    {
        OpenDetailWindow<HomeResourceDetailParts>(false);
    }

    // 初期化
    protected override void InitializeCommon()
    {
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
        CtrlLevelUpButton(levelUpButton);
    }

    // レベルアップ中
    protected override void InitializeRaisingLevel()
    {
        UpdateHandler = CreateUpdateTimeLabelHandler(Sisters.BuildingStatus.RAISING_LEVEL);
        base.InitializeRaisingLevel();
    }
}
