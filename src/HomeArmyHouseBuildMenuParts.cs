/// <summary>
/// Menu part of an army house: the resource building's menu, whose level raising and detail show the army house's
/// detail with its soldier capacity.
/// </summary>
public class HomeArmyHouseBuildMenuParts : HomeResourceBuildMenuParts
{
    //レベルアップ表示
    public override void OnLevelUpClick()
    {
        OnCommonLevelUpClick<HomeArmyHouseDetailParts>();
    }

    //詳細
    public override void OnDetailClick()
    {
        OpenDetailWindow<HomeArmyHouseDetailParts>(false);
    }
}
