using Home;

/// <summary>
/// Menu part of an embassy or a decoration, which are not levelled up: the construction's speed-up and the
/// detail.
/// </summary>
public class HomeDecorationBuildMenuParts : HomeBuildMenuPartsBase
{
    protected override string BuildingInfoTitleLocalizeKey { get { return "CITY_BUILDING_MENU_BUILD_TIME"; } }

    //建設を短縮
    public void OnShortenClick()
    {
        ExecShorten(ShortenType.Construction);
    }

    //詳細
    public override void OnDetailClick()
    {
        OpenDetailWindow<HomeDecorationDetailParts>(false);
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
}
