/*
 * Hosts a detail popup whose body is one of several mode prefabs. Each static Show method first
 * runs Preload for its mode type, then calls SetupDetailItem, which asks the scene manager to add
 * the shared dialog prefab with a bottom transition. Once the dialog has spawned, Setup<T> finds
 * the mode's prefab path in modeMaps, spawns it inside InfoArea, hides the optional widgets and
 * passes the shared widgets to the item through SetupBase. Only after that does the caller's
 * lambda fill the item with its data. From then on, Attributes, OnActive, GetTarget and OnUnspawn
 * delegate to the spawned item, which calls back into the dialog for the technology level and
 * category icons.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using SceneCity;
using Daughters;

/// <summary>
/// 詳細情報を表示するダイアログのScript
/// </summary>
public class DetailDialog : UISceneNode {
    // HeadNameはInspectorで編集可能にしておく
    public string HeadName = "GACHA_LIST_MAIN_TITLE";
    // 属性はAttributeではInspector上の編集ができないので、
    // 別に編集してある
    private UISceneAttributes attr =
        UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI |
        UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame |
        UISceneAttributes.SubRoot;

    /// <summary>
    /// Returns HeadName, which a mode overwrites through its HeadTitle setter, so the title is
    /// whatever the mode last set, or the Inspector value until then.
    /// </summary>
    public override string Name {
        get { return HeadName; }
    }

    /// <summary>
    /// 属性を取得する
    /// </summary>
    public override UISceneAttributes Attributes {
        // Before Setup has spawned an item, this returns the fixed attr set, which includes
        // SubRoot and ResourcesUI. Afterwards the item's own set is used; the base item's set
        // leaves out SubRoot and adds ResourcesUI only when showResourceUI was true.
        get {
            if (item == null) {
                return attr;
            }

            return item.Attributes;
        }
    }

    /// <summary>
    /// 詳細ダイアログ。モードを変更してください
    /// </summary>
    private DetailDialogItem item;

    /// <summary>
    /// The spawned mode prefab instance, kept so that OnUnspawn can hand it back to
    /// ResourceManager.
    /// </summary>
    private GameObject itemObject;

    [SerializeField]
    private GameObject headArea;
    [SerializeField]
    private UISprite headCivIcon;

    [SerializeField]
    private UILabel headBuildNameLabel;

    [SerializeField]
    private GameObject headLevelArea;

    [SerializeField]
    private UILabel headLevelLabel;

    [SerializeField]
    private GameObject infoBarArea;

    [SerializeField]
    private UILabel infoBarLabel;

    [SerializeField]
    private UILabel infoBarValueLabel;

    [SerializeField]
    private UISprite thumbnailSprite;

    [SerializeField]
    private UISprite thumbnailBgSprite;

    [SerializeField]
    private UISprite thumbnailLightSprite;

    /// <summary>
    /// Parent transform and anchor target for the spawned mode prefab.
    /// </summary>
    public UIWidget InfoArea;

    [SerializeField]
    private GameObject countInfoArea;

    [SerializeField]
    private UISprite countIcon;

    [SerializeField]
    private UILabel countLabel;

    [SerializeField]
    private UILabel maxCountLabel;

    [SerializeField]
    private UISprite siteAreaIcon;

    [SerializeField]
    private GameObject technologyLevelArea;

    [SerializeField]
    private List<GameObject> technologyLevelIcons;

    [SerializeField]
    private UISprite typeIcon;

    /// <summary>
    /// Read by DetailDialogItem.SetupBase to anchor the item's buttonArea against this dialog's
    /// transform.
    /// </summary>
    public ButtonAnchors ButtonAnchor;

    [Serializable]
    public class ButtonAnchors {
        [Serializable]
        public class ButtonAnchor {
            public NGUIToolsAOE.AnchorValue AnchorTarget;
            public int Mergin;
        }

        /// <summary>
        /// Left keeps the enum's default AnchorTarget and a margin of 0.
        /// </summary>
        public ButtonAnchor Left = new ButtonAnchor();
        public ButtonAnchor Right = new ButtonAnchor {
            AnchorTarget = NGUIToolsAOE.AnchorValue.Right,
            Mergin = -24,
        };
        public ButtonAnchor Bottom = new ButtonAnchor {
            AnchorTarget = NGUIToolsAOE.AnchorValue.Bottom,
            Mergin = 24,
        };
        /// <summary>
        /// Top is anchored to the Bottom edge on purpose: with Bottom at margin 24 and Top at 74,
        /// both measured from the dialog's bottom, the button strip is a 50 pixel high band.
        /// </summary>
        public ButtonAnchor Top = new ButtonAnchor {
            AnchorTarget = NGUIToolsAOE.AnchorValue.Bottom,
            Mergin = 74,
        };
    }

    /// <summary>
    /// 詳細情報Modeに対応するModeのmap
    /// </summary>
    static private IDictionary<Type, string> modeMaps = new Dictionary<Type, string> {
        { typeof(BattleBuildingDetailDialogItem), "Prefabs/SceneHome/UI/DetailDialog/BattleBuilding" },
        { typeof(WeaponDetailDialogItem), "Prefabs/SceneHome/UI/DetailDialog/Weapon" },
        { typeof(SoldierViewDetailDialogItem), "Prefabs/SceneHome/UI/DetailDialog/Soldier" },

        { typeof(ItemDetailItem), "Prefabs/SceneHome/UI/DetailDialog/ItemDetail" },
        { typeof(HomeTownCenterDetailParts), "Prefabs/SceneHome/UI/DetailDialog/Building/TownCenterDetail" },
        { typeof(HomeArmyHouseDetailParts), "Prefabs/SceneHome/UI/DetailDialog/Building/ArmyHouseDetail" },
        { typeof(HomeResourceDetailParts), "Prefabs/SceneHome/UI/DetailDialog/Building/ResourceDetail" },
        { typeof(HomeStoreHouseDetailParts), "Prefabs/SceneHome/UI/DetailDialog/Building/StoreHouseDetail" },
        { typeof(HomeSoldierTrainDetailParts), "Prefabs/SceneHome/UI/DetailDialog/Building/SoldierTrainDetail" },
        { typeof(HomeDecorationDetailParts), "Prefabs/SceneHome/UI/DetailDialog/Building/DecorationDetail" },
        { typeof(ShopDetailItem), "Prefabs/SceneHome/UI/DetailDialog/ShopDetail" },
    };

    /// <summary>
    /// UIの事前ロードを管理する
    /// </summary>
    static private IDictionary<Type,Action<Action>> preloadFuncs = new Dictionary<Type,Action<Action>> {
    };

    /// <summary>
    /// 建物タップで出す詳細画面
    /// </summary>
    public static void ShowBuilding<T>(DataModel.IBuildingClassData building, Action<DataModel.IBuildingClassData, bool, Action> onExecute)
        where T : HomeBuildingDetailPartsBase
    {
        // Every Show method uses the same two steps: Preload for the mode type, then
        // SetupDetailItem from its callback, so the screen is requested only after any registered
        // preload has finished. T must be a key of modeMaps, or the lookup in Setup throws.
        Preload<T>(() => {
            SetupDetailItem<T>((parts) => parts.Setup(building, onExecute), new TransitionBottom(), CategoryEnum.Home);
        });
    }
    /// <summary>
    /// Same flow for a placed building object; isLevelUp is passed straight to the parts' Setup.
    /// </summary>
    public static void ShowBuilding<T>(Home.BuildingObject building, bool isLevelUp)
        where T : HomeBuildingDetailPartsBase
    {
        Preload<T>(() => {
            SetupDetailItem<T>((parts) => parts.Setup(building, isLevelUp), new TransitionBottom(), CategoryEnum.Home);
        });
    }

    /// <summary>
    /// アイテムタップで出す詳細画面
    /// </summary>
    public static void ShowItem(DataModel.IMyItemBase item)
    {
        // Item details open under CategoryEnum.Item instead of Home.
        Preload<ItemDetailItem>(() => {
            SetupDetailItem<ItemDetailItem>((parts) => parts.Setup(item), new TransitionBottom(), CategoryEnum.Item);
        });
    }

    /// <summary>
    /// ショップアイテムで出す詳細画面
    /// </summary>
    public static void ShowShop(VirtualMerchandise param, Int32 previewCost)
    {
        // Opens under CategoryEnum.Shop; param and previewCost go through ShopDetailItem.Setup
        // into its ShopBuyingProtcol.
        Preload<ShopDetailItem>(() => {
            SetupDetailItem<ShopDetailItem>((parts) => parts.Setup(param, previewCost), new TransitionBottom(), CategoryEnum.Shop);
        });
    }

    /// <summary>
    /// Both soldier overloads open the same Soldier prefab; mode and showBasicParam are passed
    /// unchanged to the parts' Setup.
    /// </summary>
    public static void ShowSoldier(int soldierTypeId, SoldierDetailDialogItem.Mode mode, bool showBasicParam = false)
    {
        Preload<SoldierViewDetailDialogItem>(() => {
            SetupDetailItem<SoldierViewDetailDialogItem>((parts) => parts.Setup(soldierTypeId, mode, showBasicParam), new TransitionBottom(), CategoryEnum.Home);
        });
    }

    public static void ShowSoldier(DataModel.IProduceSoldierBuilding building, int soldierId, SoldierDetailDialogItem.Mode mode, bool showBasicParam = false)
    {
        Preload<SoldierViewDetailDialogItem>(() => {
            SetupDetailItem<SoldierViewDetailDialogItem>((parts) => parts.Setup(building, soldierId, mode, showBasicParam), new TransitionBottom(), CategoryEnum.Home);
        });
    }

    /// <summary>
    /// バトル建物詳細情報ダイアログ
    /// </summary>
    public static void ShowBattleBuilding(DataModel.BattleBuildingBasic battleBuilding)
    {
        Preload<BattleBuildingDetailDialogItem>(() => {
            SetupDetailItem<BattleBuildingDetailDialogItem>((parts) => parts.Setup(battleBuilding), new TransitionBottom(), CategoryEnum.Home);
        });
    }

    /// <summary>
    /// 兵器詳細情報ダイアログ
    /// </summary>
    public static void ShowWeapon(DataModel.WeaponSiegeBasic weaponSiege)
    {
        Preload<WeaponDetailDialogItem>(() => {
            SetupDetailItem<WeaponDetailDialogItem>((parts) => parts.Setup(weaponSiege), new TransitionBottom(), CategoryEnum.Home);
        });
    }

    /// <summary>
    /// Copies every prefab path in modeMaps into a new list, so callers cannot change the map
    /// through it; the order follows the dictionary's enumeration.
    /// </summary>
    public static List<string> GetPartsPrefabPathList()
    {
        var keys = new string[modeMaps.Values.Count];
        modeMaps.Values.CopyTo(keys, 0);
        return new List<string>(keys);
    }

    /// <summary>
    /// PreLoadを行う
    /// </summary>
    public static void Preload<T>(Action callback)
        where T : DetailDialogItem
    {
        // With no function registered for T, the callback runs at once and synchronously;
        // otherwise the registered function receives the callback and decides when to run it. As
        // initialised, preloadFuncs is empty, so the first branch is taken.
        Type modelType = typeof(T);
        if (preloadFuncs.ContainsKey(modelType) == false) {
            callback();
            return;
        }
        preloadFuncs[modelType](callback);
    }

    /// <summary>
    /// In SetupDetailItem this runs right after the dialog prefab spawns, and the returned item is
    /// filled by the caller's lambda afterwards, so SetupBase runs before the mode's own Setup.
    /// </summary>
    public T Setup<T>(bool showResourceUI = true)
        where T : DetailDialogItem
    {
        // The dictionary indexer throws KeyNotFoundException for a type with no entry.
        string modePath = modeMaps[typeof(T)];
        // If the path is not already held, a load request is queued before Spawn uses it.
        if (ResourceManager.ReserveIfContains(modePath) == false) {
            ResourceManager.AddLoadRequest(modePath);
        }

        itemObject = ResourceManager.Spawn(modePath, InfoArea.transform);
        itemObject.GetComponent<UIWidget>().SetAnchor(InfoArea.gameObject);
        item = itemObject.GetComponent<T>();
        // These four areas are hidden before SetupBase, so a mode shows only what it turns back on
        // through SetCountLabel, DisplayTechnologyLevelIcon or SetCategoryIconSpriteName.
        countInfoArea.SetActive(false);
        siteAreaIcon.gameObject.SetActive(false);
        technologyLevelArea.SetActive(false);
        typeIcon.gameObject.SetActive(false);

        item.SetupBase(this, headArea, headCivIcon, headBuildNameLabel, headLevelArea, headLevelLabel, thumbnailSprite,
            thumbnailBgSprite, thumbnailLightSprite, infoBarArea, infoBarLabel, infoBarValueLabel, countInfoArea, countIcon, countLabel, maxCountLabel, siteAreaIcon, showResourceUI);

        //z位置の自動調整
        gameObject.AddComponent<UIAutoAdjustDepth>();

        // item was obtained with GetComponent<T>, so the cast back to T matches.
        return (T)item;
    }

    public override void OnUnspawn()
    {
        // Order of teardown: first the base scene node, then the item, then the item prefab is
        // returned to ResourceManager. Last, the UIAutoAdjustDepth added in Setup is destroyed, so
        // the next Setup adds only one.
        base.OnUnspawn();
        item.OnUnspawn();
        ResourceManager.Unspawn(itemObject);

        Destroy(GetComponent<UIAutoAdjustDepth>());
    }

    public void DisplayTechnologyLevelIcon(int technologyLevel)
    {
        // Levels below 1 leave the area hidden, as Setup left it. Otherwise the first
        // technologyLevel icons show and the rest hide: with 5 icons and level 3, icons 0 to 2
        // show and 3 and 4 hide. A level above the icon count shows them all.
        if (technologyLevel < 1) {
            return;
        }

        technologyLevelArea.SetActive(true);
        for (int i = 0, iMax = this.technologyLevelIcons.Count; i < iMax; ++i) {
            bool display = i < technologyLevel;
            this.technologyLevelIcons[i].SetActive(display);
        }
    }

    public void SetCategoryIconSpriteName(string spriteName)
    {
        // typeIcon is hidden by every Setup, so setting a sprite here also has to reveal it.
        this.typeIcon.spriteName = spriteName;
        this.typeIcon.gameObject.SetActive(true);
    }

    protected override void OnActive()
    {
        base.OnActive();
        // Relies on Setup having assigned item; the item uses ActiveScreen for work it defers
        // until the screen is shown again.
        item.ActiveScreen();
    }

    private static void SetupDetailItem<T>(Action<T> executeSetup, Transition transition, CategoryEnum category)
        where T : DetailDialogItem
    {
        // The callback runs once the dialog prefab has spawned. Setup uses its default of showing
        // the resource UI, then executeSetup fills the typed item with the caller's data.
        UISceneManager.Instance.AddScreen("Prefabs/SceneHome/UI/DetailDialog/DetailDialog", transition, category, (GameObject go) => {
            T dialog = go.GetComponent<DetailDialog>().Setup<T>();
            executeSetup(dialog);
        });
    }

    public override object GetTarget()
    {
        // Delegates to the item; the base DetailDialogItem returns null.
        return this.item.GetTarget();
    }
}
