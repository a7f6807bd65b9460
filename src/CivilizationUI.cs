/*
 * Scene node for the civilization list. Init records the launch trigger in CivilizationUIHelper
 * and loads either the startup list from PreDataModel or the player's sorted list. It then sets
 * the information bar for an evolution timer or a change cooldown timer. Each time the scene
 * starts showing, SetupJitContent gives the JIT list a CivilizationListProtocol, which spawns and
 * retires cells on demand and opens the detail screen when a cell's info button fires. The
 * protocol remembers that civilization, so the next showing scrolls back to it.
 */
using UnityEngine;
using DataModel;
using System.Collections.Generic;
using Daughters;

public class CivilizationUI : UISceneNode
{
    [SerializeField] private InformationBar infoBar;
    [SerializeField] private UIJITContent jitContent;
    [SerializeField] private GameObject listRoot;
    private UIScrollViewItemTween scrollTween;

    /// <summary>
    /// Feeds the JIT list: Len and CellAt expose the civilization list, and SelectedCiv records the
    /// last civilization whose detail screen was opened until Destroy or a replacement protocol
    /// clears it.
    /// </summary>
    public class CivilizationListProtocol : JITContentProtocol
    {
        private IList<ICivilization> civilizationList;
        private GameObject listRoot;

        public CivilizationListProtocol(IList<ICivilization> list, GameObject listRoot)
        {
            this.civilizationList = list;
            this.listRoot = listRoot;

            SelectedCiv = null;
        }

        public override int Len { get { return civilizationList.Count; } }

        public ICivilization SelectedCiv { get; private set; }

        public override UIWidget CellAt(int index)
        {
            // Out-of-range indices, including any index on an empty list, return null instead of
            // spawning a cell.
            if (index > civilizationList.Count - 1 || index < 0) { return null; }
            var go = ResourceManager.Spawn(
                "Prefabs/Civilization/CiviSelectCell", listRoot.transform, CategoryEnum.Civilization);
            var cell = go.GetComponent<CivilizationSelectCell>();
            cell.Setup(listRoot, civilizationList[index]);

            // 詳細ボタンを押されたイベントを待機する
            cell.OnDetailClick += OnDetailClick;

            return go.GetComponent<UIWidget>();
        }

        public override void Retire(UIWidget cell)
        {
            // 詳細ボタン押下のイベントを解除する
            cell.GetComponent<CivilizationSelectCell>().OnDetailClick -= OnDetailClick;

            // The handler added in CellAt is removed before the object goes back to
            // ResourceManager, so the cell object leaves with no handler from this protocol.
            ResourceManager.Unspawn(cell.gameObject);
        }

        public void Destroy()
        {
            SelectedCiv = null;
        }

        // 文明一覧の詳細ボタンが押されたタイミングで文明詳細画面へ遷移する。
        private void OnDetailClick(ICivilization civilization)
        {
            // Stored before the detail screen opens so that SetupJitContent can center the list on
            // this civilization the next time the list is shown.
            SelectedCiv = civilization;
            UISceneManager.Instance.AddScreen(
                "Prefabs/Civilization/CiviDetail",
                new TransitionBottom(), CategoryEnum.Civilization,
                go =>
                {
                    go.GetComponent<CivilizationDetail>().Init(civilization);
                }
            );
        }
    }

    /// <summary>
    /// Returns a dictionary key for the title, not display text; the startup trigger picks the main
    /// title.
    /// </summary>
    public override string Name
    {
        get
        {
            if (CivilizationUIHelper.IsStartup)
            {
                return "CIVILIZATION_SELECT_MAIN_TITLE";
            }

            return "CIVILIZATION_SELECT_LIST_TITLE";
        }
    }

    /// <summary>
    /// Startup and calls from other features get a back button. Any other trigger gets a close
    /// button plus RemoveUntilRoot, and only startup omits the resources UI.
    /// </summary>
    public override UISceneAttributes Attributes
    {
        get
        {
            // 初回設定時は戻る
            if (CivilizationUIHelper.IsStartup)
            {
                return UISceneAttributes.ButtonBack | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame;
            }

            // 他機能から呼び出された場合は戻るボタンを表示する
            if (CivilizationUIHelper.FromOtherFunctions)
            {
                return UISceneAttributes.ButtonBack | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame;
            }

            return UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame | UISceneAttributes.RemoveUntilRoot;
        }
    }

    private IList<ICivilization> civilizationList;
    public UISprite FadeBG;

    public void Init(CivilizationUIHelper.Trigger trigger)
    {
        // 選択画面の起動方法をStatic変数に保存し、現在の文明を取得する。
        // Staticに持たせて、文明一覧から詳細に遷移するなど画面が遷移した先で起動方法を判定する
        CivilizationUIHelper.Init(trigger);

        // 起動方法が初期選択時であった場合はPreDataModelから文明情報を取得する
        if (CivilizationUIHelper.IsStartup)
        {
            civilizationList = Model.Instance.PreDataModel.GetInitCivilizationList(false);

            infoBar.Show(InformationBar.DisplayType.Startup, 0);
        }
        // ゲーム内起動であった場合はゲームデータを参照して情報を取得する
        else
        {
            // Locked civilizations are sorted to the back of the in-game list.
            civilizationList = Model.Instance.D.City.PlayerCivilization.GetPlayerCivilizationList(CivilizationSortType.PUT_LOCKED_BACK);
            // 現在ゲーム中の文明の情報を取得
            var currentCiv = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
            var status = currentCiv.GetIncreaseAgeStatus();

            long timer;
            // 現在ゲーム中の文明が時代進化中
            if (status == IncreaseAgeStatus.AGE_INCREASING)
            {
                // The evolution countdown takes precedence over the change cooldown, so only one
                // timer is ever shown.
                timer = currentCiv.RemainingTimeIncreaseAge;
                infoBar.Show(InformationBar.DisplayType.EvolveTime, timer);
                // The evolving and cooldown branches return here, so the close override and the
                // protocol reset at the end run only on startup or when neither timer applies.
                return;
            }
            // 進化中ではない
            else
            {
                var civilization = Model.Instance.D.City.PlayerCivilization;
                timer = civilization.RemainingTimeCivilization;
                // 文明変更クールタイム中である
                if (timer > 0)
                {
                    infoBar.Show(InformationBar.DisplayType.ChangeTime, timer);
                    return;
                }
                else
                {
                    // With no evolution and no remaining cooldown (a timer of 0 or below), the bar
                    // is hidden.
                    infoBar.Hide();
                }
            }
        }

        // 一覧作成処理
        buttonCloseOverride = () =>
        {
            (jitContent.proto as CivilizationListProtocol).Destroy();
            // The protocol's remembered selection is cleared before the screen is removed, so it
            // holds no selection afterwards.
            UISceneManager.Instance.RemoveScreen(false);
        };
        // Dropping the protocol means the next OnShowing builds a fresh one from index 0 instead
        // of restoring a selection.
        jitContent.proto = null;
    }

    public override void OnUnspawn()
    {
        // Cells are emptied before the base unspawn, and the close override is cleared so it is
        // not kept from this instance.
        jitContent.Empty();
        base.OnUnspawn();
        buttonCloseOverride = null;
    }

    private void OnDisable()
    {
        // Cells are cleared on every disable, not only on unspawn.
        jitContent.Empty();
    }

    /// <summary>文明一覧をJITContentを通して表示する。</summary>
    private void SetupJitContent()
    {
        // The index stays 0 when there is no earlier protocol, when it has no selection, or when
        // the selected ID is not found in the list.
        var index = 0;
        if (jitContent.proto != null)
        {
            var proto = jitContent.proto as CivilizationListProtocol;
            if (proto.SelectedCiv != null)
            {
                // Matches by CivilizationID rather than by reference.
                for (int i = 0, max = civilizationList.Count; i < max; i++)
                {
                    if (proto.SelectedCiv.CivilizationID == civilizationList[i].CivilizationID)
                    {
                        index = i;
                        break;
                    }
                }
            }
        }

        // The new protocol starts with SelectedCiv null, so a remembered selection is used only
        // once.
        jitContent.proto = new CivilizationListProtocol(civilizationList, listRoot);
        // Index 0 uses offset 1.0, while any other index uses CenterOnStartIndexOffset. For
        // example, a selection at position 3 populates from 3, centered, while a selection at
        // position 0 is treated the same as no selection.
        jitContent.Populate(index, index == 0 ? 1.0f : jitContent.CenterOnStartIndexOffset);
    }

    /// <summary>文明一覧表示をリポジションする</summary>
    private void Reposition()
    {
        var index = 0;
        var proto = jitContent.proto as CivilizationListProtocol;
        if (proto.SelectedCiv != null)
        {
            for (int i = 0, max = civilizationList.Count; i < max; i++)
            {
                if (civilizationList[i].CivilizationID == proto.SelectedCiv.CivilizationID)
                {
                    index = i;
                    break;
                }
            }
        }
        proto.Destroy();
        jitContent.Populate(index, jitContent.CenterOnStartIndexOffset);
    }
    
    protected override void OnShowing()
    {
        base.OnShowing();
        // The list is rebuilt each time the scene starts showing, using any selection the old
        // protocol kept.
        SetupJitContent();
    }

    private void OnTweenStateChange(UIScrollViewItemTween obj)
    {
        if (obj.Status == UIScrollViewItemTween.TweenState.Inactive)
        {
            scrollTween.onStatusChanged -= OnTweenStateChange;
            if (Status == BasicUIState.Showing)
            {
                Status = BasicUIState.Active;
            }
            else if (Status == BasicUIState.Hiding)
            {
                Status = BasicUIState.Hidden;
            }
        }
    }
}
