/*
 * A strong dialog that lists the rewards of a retrieve result in a just-in-time list and, on
 * close, shows each hero limit-break notice in turn before removing itself. Setup must store the
 * result before the scene becomes active, because OnActive populates the list and the nested
 * protocol reads the result through Result for every cell. Closing walks the limit-break list with
 * one shared enumerator, then empties the list and removes the screen; OnHiding clears the stored
 * result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardReceiptDialog : UISceneNode
{
    public DataModel.IRewardRetrieveResult Result
    {
        get
        {
            return this.result;
        }
    }

    public override string Name
    {
        get
        {
            return "reward receipt dialog";
        }
    }

    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.StrongDialog;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // The protocol is attached once here, so each later Populate builds cells from whatever
        // result is stored at that time.
        this.contentsView.proto = new RewardReceiptDialog.RewardReceiptDialogProtocol(this, this.contentsView);
    }

    public void Setup(DataModel.IRewardRetrieveResult result)
    {
        this.result = result;
    }

    public void OnCloseButtonTap()
    {
        // MoveNext runs once before the chain starts, so an empty list goes straight to OnFinished
        // and ShowHeroLimitBreak receives an enumerator already on a valid item.
        IEnumerator<DataModel.IHeroLimitBreak> enumerator = this.result.HeroLimitBreakList.GetEnumerator();
        if (enumerator.MoveNext())
        {
            this.ShowHeroLimitBreak(enumerator, new Action(this.OnFinished));
        }
        else
        {
            this.OnFinished();
        }
    }

    public override void OnBackKey()
    {
        // The back key runs the same path as the close button, so the limit-break chain still
        // plays out.
        this.OnCloseButtonTap();
    }

    protected override void OnActive()
    {
        base.OnActive();
        this.Populate();
    }

    protected override void OnHiding()
    {
        base.OnHiding();
        this.result = null;
    }

    private void Populate()
    {
        // With no result no rows are built.
        if (this.result == null)
        {
            return;
        }

        this.contentsView.Populate(0, 0f, 0f);
    }

    /// <summary>
    /// Shows the current entry; its close callback advances the enumerator and recurses, so the
    /// dialogs appear one at a time in list order and onFinished runs once, after the last.
    /// </summary>
    private void ShowHeroLimitBreak(IEnumerator<DataModel.IHeroLimitBreak> i, Action onFinished)
    {
        HeroLimitBreakDialog.Show(
            i.Current,
            this.Category,
            () =>
            {
                if (i.MoveNext())
                {
                    this.ShowHeroLimitBreak(i, onFinished);
                }
                else
                {
                    onFinished();
                }
            }
        );
    }

    private void OnFinished()
    {
        // Emptying the list before removing the screen hands the spawned rows back through Retire.
        this.contentsView.Empty();
        UISceneManager.Instance.RemoveScreen(false);
    }

    [SerializeField]
    private UIJITContent contentsView;

    private DataModel.IRewardRetrieveResult result;

    private class RewardReceiptDialogProtocol : JITContentProtocol
    {
        public RewardReceiptDialogProtocol(RewardReceiptDialog parent, UIJITContent listView)
        {
            this.parent = parent;
            this.listView = listView;
        }

        public override int Len
        {
            get
            {
                // One extra row is reserved for a warning when FailedExistence is set; three
                // retrieved rewards plus a failure give Len 4.
                return this.parent.Result.Retrieved.Count + ((!this.parent.Result.FailedExistence) ? 0 : 1);
            }
        }

        public override UIWidget CellAt(int index)
        {
            if (this.parent.Result == null || this.Len <= index || index < 0)
            {
                return null;
            }

            GameObject gameObject = ResourceManager.Spawn(
                "Prefabs/Reward/RewardReceiptLine",
                this.listView.transform,
                Daughters.CategoryEnum.Reward,
                true);
            RewardReceiptLine component = gameObject.GetComponent<RewardReceiptLine>();

            // Shifts past the warning row: with FailedExistence, index 0 gives -1 and shows the
            // warning, and index 1 maps to Retrieved[0]; without it, indices map directly.
            int idx = index - ((!this.parent.Result.FailedExistence) ? 0 : 1);
            if (idx < 0)
            {
                component.SetupWarningText();
            }
            else
            {
                component.SetupRewardElement(this.parent.Result.Retrieved[idx]);
            }

            return gameObject.GetComponent<UIWidget>();
        }

        public override void Retire(UIWidget cell)
        {
            // Gives the row back to ResourceManager, the counterpart of the Spawn in CellAt.
            ResourceManager.Unspawn(cell.gameObject);
        }

        private RewardReceiptDialog parent;

        private UIJITContent listView;
    }
}
