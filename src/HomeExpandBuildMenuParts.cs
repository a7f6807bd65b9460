using DataModel;
using DataModel.BuildingClasses;
using Home;
using UnityEngine;

/// <summary>
/// Menu part of an expand object: its removal's cost in gold and in money, and a button for each. The object
/// removed leaves the town and its ground is free to build on.
/// </summary>
public class HomeExpandBuildMenuParts : HomeBuildMenuPartsBase
{
    [SerializeField] UILabel goldCostLabel;
    [SerializeField] UILabel moneyCostLabel;

    //資源で撤去
    public void OnRemoveClick()
    {
        Remove(false);
    }

    //お金で撤去
    public void OnRemoveMoneyClick()
    {
        Remove(true);
    }

    /// <summary>
    /// Removes the object; too few resources or too little money open the buying dialog, as a level raising does.
    /// </summary>
    private void Remove(bool removeByMoney)
    {
        var data = TargetObject.BuildData;
        switch (data.GetStatusRemoveExpand(removeByMoney))
        {
            case RemoveExpandStatus.AVAILABLE:
                data.RemoveExpand(removeByMoney);
                HomeCtrl.Instance.ReleaseBuliding();
                UISceneManager.Instance.ResourcesUI.RefreshLabels();
                break;
            case RemoveExpandStatus.NOT_ENOUGH_MONEY:
                SimpleBuyingDialog.ShowVirtualMoney(data.RemoveMoneyCost);
                break;
            case RemoveExpandStatus.NOT_ENOUGH_RESOURCE:
                Util.OpenSimpleBuyingResourceDialog(Util.ResourceBuyingMode.Building, new ResourceSet(ResourceType.GOLD, data.RemoveGoldCost), () => Remove(false));
                break;
        }
    }

    // An expand object has no detail.
    public override void OnDetailClick()
    {
    }

    // 初期化
    protected override void InitializeCommon()
    {
        goldCostLabel.text = TargetObject.BuildData.RemoveGoldCost.ToString();
        moneyCostLabel.text = TargetObject.BuildData.RemoveMoneyCost.ToString();
    }
}
