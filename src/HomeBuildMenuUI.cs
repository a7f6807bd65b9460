/*
 * Menu screen for the selected building. Setup picks a prefab path and a component type from the
 * building's category, spawns the prefab under this screen and hands the building to the
 * HomeBuildMenuPartsBase it finds there. Guide and target queries are forwarded to that part.
 * OnUnspawn returns the spawned part to the resource manager and forgets it, so the screen can be
 * reused for another building. Preload can be called earlier with the same category so the spawn
 * in Setup finds its prefab already loaded.
 */
using System;
using Daughters;
using Home;
using Sisters;
using UnityEngine;

/// <summary>
/// Small menu over the selected building: it holds the menu part made for the building's
/// category, which shows that building's buttons and state.
/// </summary>
public class HomeBuildMenuUI : UISceneNode, IGuideObjectiveNode
{
    /// <summary>
    /// The spawned prefab instance, kept so OnUnspawn can return it. It is null before Setup and
    /// after unspawning.
    /// </summary>
    private GameObject partsObject;

    /// <summary>
    /// Null when the prefab lacks the expected component, in which case guide and target queries
    /// return null.
    /// </summary>
    private HomeBuildMenuPartsBase parts;

    public override UISceneAttributes Attributes
    {
        get { return UISceneAttributes.ResourcesUI | UISceneAttributes.SmallMenu; }
    }

    public static bool IsShow()
    {
        return Utility.IsCurrentScreen<HomeBuildMenuUI>();
    }

    public static void Hide()
    {
        if (IsShow())
        {
            UISceneManager.Instance.RemoveScreen(false);
        }
    }

    /// <summary>
    /// Loads the menu part of the category, so Setup finds it at hand.
    /// </summary>
    public static void Preload(BuildingCategory category)
    {
        string path = GetPartsPrefabPath(category);
        // A path already held is only reserved. Otherwise it is queued as a synchronous load that
        // lives until the level changes.
        if (!ResourceManager.ReserveIfContains(path))
        {
            ResourceManager.AddLoadRequest(path, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
        }
    }

    public void Setup(BuildingObject targetObject)
    {
        BuildingCategory category = targetObject.BuildData.BuildingCategory;
        // Spawned under this screen's transform and with this screen's Category.
        partsObject = ResourceManager.Spawn(GetPartsPrefabPath(category), transform, Category);
        Type partsType = GetPartsType(category);
        // Categories without a part type, such as marketplace, use whichever
        // HomeBuildMenuPartsBase the prefab holds. An embassy spawns its own prefab but looks up
        // the decoration part class on it.
        parts = partsType == null ? partsObject.GetComponent<HomeBuildMenuPartsBase>() : (HomeBuildMenuPartsBase)partsObject.GetComponent(partsType);
        if (parts != null)
        {
            parts.Setup(targetObject);
        }
    }

    /// <summary>The back key drops the selected building, which closes its menu.</summary>
    public override void OnBackKey()
    {
        HomeCtrl.Instance.ReleaseBuliding();
    }

    public object GetGuideTarget()
    {
        return parts == null ? null : parts.GetGuideTarget();
    }

    public override object GetTarget()
    {
        return parts == null ? null : parts.GetTarget();
    }

    public override void OnUnspawn()
    {
        base.OnUnspawn();
        // The part object is unspawned before both references are dropped, so a repeated unspawn
        // finds nothing left to return.
        if (partsObject != null)
        {
            ResourceManager.Unspawn(partsObject);
        }
        partsObject = null;
        parts = null;
    }

    /// <summary>
    /// Soldier producers share one prefab and resource producers share another. Decoration and any
    /// category not listed fall to the decoration prefab.
    /// </summary>
    private static string GetPartsPrefabPath(BuildingCategory category)
    {
        switch (category)
        {
            case BuildingCategory.town_center:
                return ResType.HOME_BUILD_MENU_TOWNCENTER_PREFAB;
            case BuildingCategory.pool_resource:
                return ResType.HOME_BUILD_MENU_STOREHOUSE_PREFAB;
            case BuildingCategory.pool_soldier:
                return ResType.HOME_BUILD_MENU_ARMYHOUSE_PREFAB;
            case BuildingCategory.produce_soldier_militia:
            case BuildingCategory.produce_soldier_spearman:
            case BuildingCategory.produce_soldier_archer:
            case BuildingCategory.produce_soldier_cavalry:
                return ResType.HOME_BUILD_MENU_SOLDIERTRAIN_PREFAB;
            case BuildingCategory.produce_resource_food:
            case BuildingCategory.produce_resource_wood:
            case BuildingCategory.produce_resource_stone:
            case BuildingCategory.produce_resource_gold:
                return ResType.HOME_BUILD_MENU_RESOURCE_PREFAB;
            case BuildingCategory.embassy:
                return ResType.HOME_BUILD_MENU_EMBASSY_PREFAB;
            case BuildingCategory.marketplace:
                return ResType.HOME_BUILD_MENU_MARKETPLACE_PREFAB;
            case BuildingCategory.expand_object:
                return ResType.HOME_BUILD_MENU_EXPAND_PREFAB;
            default:
                return ResType.HOME_BUILD_MENU_DECORATION_PREFAB;
        }
    }

    /// <summary>
    /// The part class of the categories that have one; the others use the part their prefab holds.
    /// </summary>
    private static Type GetPartsType(BuildingCategory category)
    {
        // Must agree with GetPartsPrefabPath: the type returned has to exist on the prefab spawned
        // for the same category, or parts is null and Setup of the part is skipped.
        switch (category)
        {
            case BuildingCategory.town_center:
                return typeof(HomeTownCenterBuildMenuParts);
            case BuildingCategory.pool_resource:
                return typeof(HomeStoreHouseBuildMenuParts);
            case BuildingCategory.pool_soldier:
                return typeof(HomeArmyHouseBuildMenuParts);
            case BuildingCategory.produce_soldier_militia:
            case BuildingCategory.produce_soldier_spearman:
            case BuildingCategory.produce_soldier_archer:
            case BuildingCategory.produce_soldier_cavalry:
                return typeof(HomeSoldierTrainBuildMenuParts);
            case BuildingCategory.produce_resource_food:
            case BuildingCategory.produce_resource_wood:
            case BuildingCategory.produce_resource_stone:
            case BuildingCategory.produce_resource_gold:
                return typeof(HomeResourceBuildMenuParts);
            case BuildingCategory.embassy:
            case BuildingCategory.decoration:
                return typeof(HomeDecorationBuildMenuParts);
            case BuildingCategory.expand_object:
                return typeof(HomeExpandBuildMenuParts);
            default:
                return null;
        }
    }
}
