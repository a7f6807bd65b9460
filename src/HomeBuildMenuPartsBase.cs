/*
 * Base for a building's menu part. Setup stores the selected building and builds the menu from its
 * BuildData status, showing one of three button lists and an info title while hiding the others.
 * Subclasses fill InitializeCommon and may set UpdateHandler, which Update calls every frame. The
 * handler made by CreateUpdateTimeLabelHandler refreshes a countdown, and when the status changes
 * it clears itself and rebuilds the menu through SetupCore. Shared helpers open the speed-up
 * confirmation and the detail window, and tint the level-up button.
 */
using System;
using System.Collections.Generic;
using Daughters;
using Home;
using Sisters;
using UnityEngine;

/// <summary>
/// Shared part of a building's menu: picks the button set and the info line for the building's
/// status (building, normal, raising level) and runs the per-frame UpdateHandler.
/// </summary>
public abstract class HomeBuildMenuPartsBase : MonoBehaviour
{
    protected const string PositiveButtonImage = "btn-positive";
    protected const string NormalButtonImage = "btn-normal";

    /// <summary>
    /// These lists are assigned in the inspector, and only the list matching the current status is
    /// active at a time.
    /// </summary>
    [SerializeField] protected List<UIButtonAOE> BuildingButtons = new List<UIButtonAOE>();
    [SerializeField] protected List<UIButtonAOE> NormalButtons = new List<UIButtonAOE>();
    [SerializeField] protected List<UIButtonAOE> RaisingLevelButtons = new List<UIButtonAOE>();
    [SerializeField] private UILabel infoTitleLabel;
    [SerializeField] protected UILabel infoValueLabel;
    [SerializeField] private UIGrid buttonGrid;

    /// <summary>
    /// Set only by Setup, and every initializer and handler reads its BuildData, so Setup must run
    /// before any of them.
    /// </summary>
    protected BuildingObject TargetObject { get; private set; }
    protected Action UpdateHandler;

    protected virtual string BuildingInfoTitleLocalizeKey { get { return string.Empty; } }
    protected virtual string NormalInfoTitleLocalizeKey { get { return string.Empty; } }
    protected virtual string RaisingLevelInfoTitleLocalizeKey { get { return string.Empty; } }

    public void Setup(BuildingObject targetObject)
    {
        TargetObject = targetObject;
        SetupCore();
    }

    void Update()
    {
        if (UpdateHandler != null)
        {
            UpdateHandler();
        }
    }

    /// <summary>
    /// Rebuilds the menu for the building's current status.
    /// </summary>
    protected void SetupCore()
    {
        InitializeCommon();
        // Any status other than under construction or raising level, available included, gets the
        // normal buttons.
        switch (TargetObject.BuildData.Status)
        {
            case BuildingStatus.UNDER_CONSTRUCTION:
                InitializeBuilding();
                break;
            case BuildingStatus.RAISING_LEVEL:
                InitializeRaisingLevel();
                break;
            default:
                InitializeNormal();
                break;
        }
    }

    protected abstract void InitializeCommon();

    protected virtual void InitializeBuilding()
    {
        SetInfoTitleLabel(BuildingStatus.UNDER_CONSTRUCTION);
        ShowButtons(BuildingButtons);
    }

    protected virtual void InitializeNormal()
    {
        SetInfoTitleLabel(BuildingStatus.AVAILABLE);
        ShowButtons(NormalButtons);
    }

    protected virtual void InitializeRaisingLevel()
    {
        SetInfoTitleLabel(BuildingStatus.RAISING_LEVEL);
        ShowButtons(RaisingLevelButtons);
    }

    private void ShowButtons(List<UIButtonAOE> shown)
    {
        // Every button in all three lists is switched, so a button left active from an earlier
        // status is hidden. Lists are matched by reference, not by content.
        foreach (var buttons in new[] { BuildingButtons, NormalButtons, RaisingLevelButtons })
        {
            foreach (var button in buttons)
            {
                button.gameObject.SetActive(buttons == shown);
            }
        }
        ButtonReposition();
    }

    protected void SetInfoTitleLabel(BuildingStatus status)
    {
        string key;
        switch (status)
        {
            case BuildingStatus.UNDER_CONSTRUCTION: key = BuildingInfoTitleLocalizeKey; break;
            case BuildingStatus.RAISING_LEVEL: key = RaisingLevelInfoTitleLocalizeKey; break;
            default: key = NormalInfoTitleLocalizeKey; break;
        }
        // An empty key leaves the title blank instead of looking it up. The value label is cleared
        // too, for an update handler to fill later.
        infoTitleLabel.text = string.IsNullOrEmpty(key) ? string.Empty : DMUtility.GetDicMappedString(key);
        infoValueLabel.text = string.Empty;
    }

    protected void ButtonReposition()
    {
        buttonGrid.Reposition();
    }

    /// <summary>
    /// Shows the time left for the given status each frame; once the building leaves that status
    /// the handler stops and the menu is rebuilt.
    /// </summary>
    protected Action CreateUpdateTimeLabelHandler(BuildingStatus status)
    {
        return () =>
        {
            var data = TargetObject.BuildData;
            // The handler is cleared before SetupCore, so the new status's initializer can install
            // its own handler or leave none. For example, when raising level ends, the normal
            // buttons appear and no countdown keeps running.
            if (data.Status != status)
            {
                UpdateHandler = null;
                SetupCore();
                return;
            }
            // Only raising level reads the level timer; any other watched status reads the build
            // timer.
            long remaining = status == BuildingStatus.RAISING_LEVEL ? data.RemainingTimeRaiseLevel : data.RemainingTimeBuild;
            infoValueLabel.text = TimeFormat.BuildingTime(remaining);
        };
    }

    protected void CtrlLevelUpButton(UIButtonAOE levelUpButton)
    {
        // The brightness reflects whether the level can be raised at this moment.
        levelUpButton.SetBrightnessImmediate(TargetObject.BuildData.CanRaiseLevel());
    }

    protected void ExecShorten(ShortenType type)
    {
        // An age evolution's time is the civilization's, priced and shortened as the header's speed-up does.
        if (type == ShortenType.AgeEvolve)
        {
            CivilizationUIHelper.ShowShorteningConfirmDialog();
            return;
        }
        var data = TargetObject.BuildData;
        var player = Model.Instance.D.PlayerService;
        // data and player are captured when the dialog is requested, and the cost and money are
        // read when the dialog prefab is ready.
        UISceneManager.Instance.AddScreen(
            "Prefabs/SceneHome/UI/ShorteningConfirmDialog",
            new TransitionDialog(),
            CategoryEnum.Home,
            (GameObject go) => {
                go.GetComponent<ShorteningConfirmDialog>().Init(data.CostShortenTime, player.VirtualMoney, () => {
                    // The status can change while the dialog is open; only a still-running timer is
                    // shortened.
                    if (data.Status == BuildingStatus.UNDER_CONSTRUCTION || data.Status == BuildingStatus.RAISING_LEVEL)
                    {
                        data.ShortenTime();
                        TargetObject.OnShortenTime(type);
                        UISceneManager.Instance.ResourcesUI.RefreshLabels();
                    }
                });
            }
        );
    }

    protected void OnCommonLevelUpClick<T>() where T : HomeBuildingDetailPartsBase
    {
        OpenDetailWindow<T>(true);
    }

    protected void OpenDetailWindow<T>(bool isLevelUp) where T : HomeBuildingDetailPartsBase
    {
        // The menu screen is removed before the detail dialog opens.
        UISceneManager.Instance.RemoveScreen(false);
        DetailDialog.ShowBuilding<T>(TargetObject, isLevelUp);
    }

    public abstract void OnDetailClick();

    public virtual object GetGuideTarget()
    {
        return null;
    }

    public virtual object GetTarget()
    {
        return null;
    }
}
