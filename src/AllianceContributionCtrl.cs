/*
 * Show fetches the contribution logs behind a loading indicator, then adds the screen, hands it a
 * LogContent built from those logs and records the tab to open on; InitializeSet then clears the
 * four amounts and applies that tab. The plus and minus buttons move each amount through Step, and
 * UpdateAmounts redraws the labels, the point preview and the button brightness after every
 * change. A contribution sends the four amounts to the alliance service. On success the amounts
 * return to zero and the log list is rebuilt from freshly fetched logs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Daughters;
using DataModel;

/// <summary>
/// The contribution screen of the player's alliance. The Contribute tab gives resources to the
/// alliance for alliance points, in steps of RESOURCE_CONTRIBUTION_AMOUNT; the Log tab lists what
/// the members gave.
/// </summary>
public class AllianceContributionCtrl : BasicAllianceListUI
{
    public enum Tabs
    {
        Contribute,
        Log
    }

    [SerializeField] private GameObject contributePanel;
    [SerializeField] private GameObject logPanel;
    [SerializeField] private UILabel foodLabel;
    [SerializeField] private UILabel woodLabel;
    [SerializeField] private UILabel stoneLabel;
    [SerializeField] private UILabel goldLabel;
    [SerializeField] private UILabel pointLabel;
    [SerializeField] private UIButtonAOE contributeButton;

    private Tabs tab;
    private int food;
    private int wood;
    private int stone;
    private int gold;

    public override UISceneAttributes Attributes
    {
        get { return UISceneAttributes.ButtonBack | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame; }
    }

    /// <summary>
    /// Both lambdas capture logs: the preload fetch writes it and the screen setup reads it, and
    /// done() is the action PreloadCommand counts as the rows being loaded.
    /// </summary>
    public static void Show(Tabs tab)
    {
        IList<IAllianceContributeLog> logs = null;
        var command = new AllianceListContent.PreloadCommand(done =>
        {
            Model.Instance.D.AllianceService.GetContributeLogs(list => { logs = list; done(); });
        });
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, delegate
        {
            UISceneManager.Instance.AddScreen(ResType.ALLIANCE_CONTRIBUTION, new TransitionBottom(), CategoryEnum.Alliance, go =>
            {
                var ui = go.GetComponent<AllianceContributionCtrl>();
                ui.listCtrl = new LogContent(ui.scrollArea.transform, ui.scrollArea, logs);
                ui.tab = tab;
            });
        });
    }

    /// <summary>
    /// The amounts are cleared each time the screen initializes, so a reopened screen starts with
    /// nothing chosen.
    /// </summary>
    public override void InitializeSet()
    {
        food = wood = stone = gold = 0;
        SetTab(tab);
    }

    public void OnContributeTabClick() { SetTab(Tabs.Contribute); }

    public void OnLogTabClick() { SetTab(Tabs.Log); }

    public void OnFoodPlusClick() { food = Step(food, 1, DataModelImplements.G.playerService.Resource.Food); UpdateAmounts(); }
    public void OnFoodMinusClick() { food = Step(food, -1, DataModelImplements.G.playerService.Resource.Food); UpdateAmounts(); }
    public void OnWoodPlusClick() { wood = Step(wood, 1, DataModelImplements.G.playerService.Resource.Wood); UpdateAmounts(); }
    public void OnWoodMinusClick() { wood = Step(wood, -1, DataModelImplements.G.playerService.Resource.Wood); UpdateAmounts(); }
    public void OnStonePlusClick() { stone = Step(stone, 1, DataModelImplements.G.playerService.Resource.Stone); UpdateAmounts(); }
    public void OnStoneMinusClick() { stone = Step(stone, -1, DataModelImplements.G.playerService.Resource.Stone); UpdateAmounts(); }
    public void OnGoldPlusClick() { gold = Step(gold, 1, DataModelImplements.G.playerService.Resource.Gold); UpdateAmounts(); }
    public void OnGoldMinusClick() { gold = Step(gold, -1, DataModelImplements.G.playerService.Resource.Gold); UpdateAmounts(); }

    /// <summary>
    /// Nothing is sent while all four amounts are zero, which is also when UpdateAmounts dims the
    /// button.
    /// </summary>
    public void OnContributeClick()
    {
        if (food + wood + stone + gold == 0)
        {
            return;
        }
        UISceneManager.StartIndicator();
        // The three callbacks handle success, the player no longer being in an alliance, and too
        // few resources, and each one stops the indicator first. The amounts go in food, wood,
        // gold, stone order, the same order UpdateAmounts passes to CalcAlliancePointFromResource.
        Model.Instance.D.AllianceService.ContributeToAlliance(
            (alliance, members) =>
            {
                UISceneManager.StopIndicator();
                food = wood = stone = gold = 0;
                UpdateAmounts();
                UISceneManager.Instance.ResourcesUI.RefreshLabels();
                // A new LogContent replaces the old one so the list includes this contribution. It
                // is shown at once only when the Log tab is open; otherwise SetTab shows it when
                // that tab is chosen.
                Model.Instance.D.AllianceService.GetContributeLogs(list =>
                {
                    listCtrl = new LogContent(scrollArea.transform, scrollArea, list);
                    if (tab == Tabs.Log)
                    {
                        listCtrl.SetupListView();
                    }
                });
            },
            () =>
            {
                UISceneManager.StopIndicator();
                AllianceProfileCtrl.OnNotInAlliance();
            },
            () =>
            {
                UISceneManager.StopIndicator();
                UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_CONTRIBUTION_NOT_ENOUGH_RESOURCE_DES"), UICommonDialog.ButtonType.Positive);
            },
            food, wood, gold, stone);
    }

    /// <summary>
    /// Moves the amount by one contribution step and keeps it between 0 and what the player holds.
    /// With a step of 100 and 250 held, 200 plus one step clamps to 250, and 250 minus one step
    /// gives 150. A negative held count caps the amount at 0.
    /// </summary>
    private static int Step(int amount, int sign, int held)
    {
        return Mathf.Clamp(amount + sign * Model.Instance.D.Constant.RESOURCE_CONTRIBUTION_AMOUNT, 0, Mathf.Max(held, 0));
    }

    /// <summary>
    /// Each panel is active only for its own tab. The log list is set up only when the Log tab is
    /// chosen and only if a LogContent has been assigned.
    /// </summary>
    private void SetTab(Tabs next)
    {
        tab = next;
        contributePanel.SetActive(tab == Tabs.Contribute);
        logPanel.SetActive(tab == Tabs.Log);
        if (tab == Tabs.Log && listCtrl != null)
        {
            listCtrl.SetupListView();
        }
        UpdateAmounts();
    }

    private void UpdateAmounts()
    {
        foodLabel.text = food.ToString();
        woodLabel.text = wood.ToString();
        stoneLabel.text = stone.ToString();
        goldLabel.text = gold.ToString();
        pointLabel.text = Model.Instance.D.AllianceService.CalcAlliancePointFromResource(food, wood, gold, stone).ToString();
        // The contribute button is bright only while at least one amount is above zero.
        contributeButton.SetBrightnessImmediate(food + wood + stone + gold > 0);
    }

    /// <summary>The rows of the contribution log.</summary>
    private class LogContent : AllianceContentProvide
    {
        private readonly IList<IAllianceContributeLog> logs;

        public LogContent(Transform root, UIJITContent listView, IList<IAllianceContributeLog> logs) : base(root, listView)
        {
            // A null log list becomes an empty one, so Len is 0 and the base class shows the
            // empty-list message.
            this.logs = logs ?? new List<IAllianceContributeLog>();
        }

        public override int Len
        {
            get { return logs.Count; }
        }

        public override string Name
        {
            get { return "ALLIANCE_CONTRIBUTION_TITLE"; }
        }

        public override string CellPrefabPath
        {
            get { return ResType.ALLIANCE_CONTRIBUTION_LOG_CELL; }
        }

        protected override string ListEmptyKey
        {
            get { return "ALLIANCE_CONTRIBUTION_LOG_NO_USER"; }
        }

        protected override void CellAt(int index, GameObject cell)
        {
            var log = logs[index];
            // The avatar atlas is fetched for this row's own person icon, so each row can get a
            // different atlas.
            cell.GetComponent<AllianceContributionLogCell>().Setup(log, LoadThumbnailHelper.Get(log.Person.IconGraphic, CategoryEnum.Alliance));
        }
    }
}
