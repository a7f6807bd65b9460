/*
 * Building menu for a soldier training building. It fills in the state hooks of
 * HomeBuildMenuPartsBase. In the normal state it shows the training limit. While soldiers are
 * still in training, it hides the normal buttons and shows the training panel. An update handler
 * then polls the building until training ends and calls SetupCore to rebuild the menu. The shorten
 * button shortens training in the AVAILABLE state, and shortens construction or level-up in the
 * other states.
 */
using Daughters;
using DataModel;

using Home;
using Sisters;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 兵士訓練所用の新・建物UI制御スクリプト
/// </summary>
public class HomeSoldierTrainBuildMenuParts : HomeBuildMenuPartsBase
{
    private readonly string SoldierTrainKey = "CITY_BUILDING_MENU_REMAINING_TRAINING";

    [SerializeField]
    private GameObject trainNode;

    //ボタンたち
    [SerializeField] UIButtonAOE levelUpButton;
    [SerializeField] UIButtonAOE shortenButton;

    //訓練中
    [SerializeField]
    private UISprite soldierThumbLight;
    [SerializeField]
    private UISprite soldierThumb;
    [SerializeField]
    private UILabel soldierNameLabel;
    [SerializeField]
    private UILabel countLabel;
    [SerializeField]
    private UILabel soldierTrainRemainTime;

    #region 悪意のテンプレート継承
    protected override string BuildingInfoTitleLocalizeKey { get { return "CITY_BUILDING_MENU_BUILD_TIME"; } }
    protected override string NormalInfoTitleLocalizeKey { get { return "CITY_BUILDING_MENU_SOLDIER_CONTENT_PRODUCE_SOLDIER_NUMBER"; } }
    protected override string RaisingLevelInfoTitleLocalizeKey { get { return "CITY_BUILDING_MENU_LV_UP_TIME"; } }
    #endregion

    //火攻め、兵士訓練を短縮
    public void OnShortenClick()
    {
        // 兵士訓練中の場合
        if (TargetObject.BuildData.Status == Sisters.BuildingStatus.AVAILABLE)
        {
            var city = Model.Instance.D.City;
            var building = city.GetProduceSoldierBuilding(TargetObject.BuildData.BuildingId);
            // If no soldiers are waiting, there is nothing to shorten and no dialog opens.
            if (building.NumberNotReady <= 0)
                return; //誰も訓練していない

            // Shortening is free until the tutorial is cleared; after that it costs the building's
            // CostShortenTime.
            int trainCost = Model.Instance.D.PlayerService.IsTutorialClear ? building.CostShortenTime : 0;

            UISceneManager.Instance.AddScreen(
                "Prefabs/SceneHome/UI/ShorteningConfirmDialog",
                new TransitionDialog(),
                CategoryEnum.Home,
                (GameObject go) => {
                    var bar = go.GetComponent<ShorteningConfirmDialog>();
                    bar.Init(trainCost, Model.Instance.D.PlayerService.VirtualMoney, () => {
                        // Checked again on confirm because training can finish while the dialog is
                        // open. In that case nothing is shortened or charged.
                        if(0 < building.NumberNotReady)
                        {
                            building.ShortenTime();
                            TargetObject.OnShortenTime(ShortenType.Train);
                            UISceneManager.Instance.ResourcesUI.RefreshLabels();
                        }
                    });
                }
            );
        }
        else
        {
            Sisters.BuildingStatus status = TargetObject.BuildData.Status;
            // Any status other than CONSTRUCTION is shortened as a level-up.
            ShortenType type = (status == Sisters.BuildingStatus.CONSTRUCTION) ? ShortenType.Construction : ShortenType.LevelUp;
            ExecShorten(type);
        }
    }

    //レベルアップ
    public void OnLevelUpClick()
    {
        OnCommonLevelUpClick<HomeSoldierTrainDetailParts>();
    }

    //兵士訓練
    public void OnTrainClick()
    {
        var city = Model.Instance.D.City;
        var soldierBuilding = city.GetProduceSoldierBuilding(TargetObject.BuildData.BuildingId);
        // The training list opens only when no soldiers are in progress. If training is running,
        // the click does nothing.
        if (soldierBuilding.NumberNotReady == 0)
        {
            UISceneManager.Instance.RemoveScreen(false);
            HomeHorizontalListUI.ShowTrainingSoldierList(soldierBuilding);
        }

    }

    //詳細
    public override void OnDetailClick()
    {
        OpenDetailWindow<HomeSoldierTrainDetailParts>(false);
    }

    public void OnSoldierThumbClick()
    {
        UISceneManager.Instance.RemoveScreen(false);
        UISceneManager.Instance.AddScreen("Prefabs/SceneHome/UI/DetailDialog/DetailDialog", new TransitionBottom(), CategoryEnum.Home, (GameObject go) =>
        {
            var detailDialog = go.GetComponent<DetailDialog>();
            var building = Model.Instance.D.City.GetProduceSoldierBuilding(TargetObject.BuildData.BuildingId);
            var item = detailDialog.Setup<SoldierViewDetailDialogItem>(true);
            // The building is fetched again inside the callback, so the dialog shows the soldier
            // type at the moment the prefab has loaded.
            item.Setup(building, building.SoldierTypeId, SoldierDetailDialogItem.Mode.Discontinue, false);
        });
    }

    // 初期化
    protected override void InitializeCommon()
    {
        // The training panel starts hidden in every state and is shown only by SetSoldierTrainInfo
        // when training is running.
        trainNode.SetActive(false);
    }

    // 建設/訓練中
    protected override void InitializeBuilding()
    {
        UpdateHandler = CreateUpdateTimeLabelHandler(Sisters.BuildingStatus.UNDER_CONSTRUCTION);
        base.InitializeBuilding();
    }

    // 通常
    protected override void InitializeNormal()
    {
        base.InitializeNormal();
        // Shows the building's training limit before SetSoldierTrainInfo may replace the normal
        // buttons with the training view.
        infoValueLabel.text = Model.Instance.D.City.GetProduceSoldierBuilding(TargetObject.BuildData.BuildingId).LimitTraining.ToString();
        SetSoldierTrainInfo();
        CtrlLevelUpButton(levelUpButton);
    }

    // レベルアップ中
    protected override void InitializeRaisingLevel()
    {
        UpdateHandler = CreateUpdateTimeLabelHandler(Sisters.BuildingStatus.RAISING_LEVEL);
        base.InitializeRaisingLevel();
    }

    //兵士訓練情報をセット
    private void SetSoldierTrainInfo()
    {
        DataModel.IProduceSoldierBuilding building = Model.Instance.D.City.GetProduceSoldierBuilding(TargetObject.BuildData.BuildingId);

        //短縮ボタンの表示切りわけ
        if (building.NumberNotReady == 0)
        {
            // 訓練が完了しているので「短縮」ボタンを非表示する
            shortenButton.gameObject.SetActive(false);
            // With no training running, the normal button set stays, minus the shorten button, and
            // the remaining buttons are repositioned.
            ButtonReposition();
            return;
        }

        //> 訓練中の兵士画像設定などしてあげる
        OnSoldierTrainUpdate();
        Sisters.BattleSoldierMaster soldier = Model.Instance.D.DeckService.GetSoldierMaster(building.SoldierTypeId);
        var tech = Model.Instance.D.City.TechnologyTree.GetTechnology(soldier.required_technology_m_id);
        // The backlight comes from the required technology's category and level for the soldier
        // being trained.
        soldierThumbLight.spriteName = tech.Category.GetTechnologyBacklightName(tech.Level);

        // The unit atlas is taken from a bundle already held by the resource manager. The sprite
        // name is the soldier's 2D graphic.
        UIAtlas atlas = ResourceManager.Get<GameObject>(Utility.ConvAssetBundleName("ui-units", "units", true), CategoryEnum.Default).GetComponent<UIAtlas>();
        soldierThumb.atlas = atlas;
        soldierThumb.spriteName = Model.Instance.D.DeckService.GetSoldierGraphicMaster(building.SoldierTypeId).Graphic2D;

        soldierNameLabel.text = soldier.Name;

        //更新ハンドラ
        UpdateHandler = OnSoldierTrainUpdate;

        // 訓練中なので他のボタンが非表示になる
        foreach (var btn in NormalButtons)
        {
            // While training, every normal button is hidden except shorten, which is turned back
            // on below.
            btn.gameObject.SetActive(false);
        }
        // ただし短縮は表示する
        shortenButton.gameObject.SetActive(true);
        trainNode.SetActive(true);

        ButtonReposition();
    }

    private void OnSoldierTrainUpdate()
    {
        DataModel.IProduceSoldierBuilding building = Model.Instance.D.City.GetProduceSoldierBuilding(TargetObject.BuildData.BuildingId);
        if(building.NumberNotReady > 0)
        {
            // Shows how many of this batch are finished. For example, Number 10 with
            // NumberNotReady 4 shows "6".
            countLabel.text = (building.Number - building.NumberNotReady).ToString();

            soldierTrainRemainTime.text = TimeFormat.BuildingTime(building.RemainingTimeTotal);
        } else
        {
            // Training has ended, so polling stops and SetupCore rebuilds the menu. This time
            // InitializeNormal finds nothing in progress and shows the normal buttons.
            UpdateHandler = null;
            SetupCore();
        }
    }

    #region GetGuideTarget
    public override object GetGuideTarget()
    {
        // Returns two guide entries, both taken from the normal button list.
        return new List<object> {
            NormalButtons.Count >= 1 ? NormalButtons[1] : null,
            NormalButtons.Count >= 2 ? NormalButtons[2] : null,
        };
    }
    #endregion

    #region GetTarget
    public override object GetTarget()
    {
        // Five entries in a fixed order: building state, normal state, level-up state, then two
        // common entries. The second common entry reuses the building-state button.
        return new List<object> {
            // > 建設中/解体中/兵士訓練中
            BuildingButtons.Count >= 1 ? BuildingButtons[0] : null,

            // > 通常
            NormalButtons.Count >= 1 ? NormalButtons[1] : null,

            // > レベルアップ中
            RaisingLevelButtons.Count >= 1 ? RaisingLevelButtons[0] : null,

            // > 共通
            NormalButtons.Count >= 2 ? NormalButtons[2] : null,
            BuildingButtons.Count >= 1 ? BuildingButtons[0] : null,
        };
    }
    #endregion

}
