/*
 * A small menu that lets the player pick a count between a minimum and a maximum with plus and
 * minus buttons. Setup stores the listener and the limits, raises the starting count to the
 * minimum, sets the texts, shows one main button and calls UpdateNumLabels. Each plus or minus
 * click moves the count by one within the limits, then calls UpdateNumLabels again. That call asks
 * the listener for its flags, adds the resource flag when asked to, and refreshes the number, the
 * cost labels and the minus button. Main and close clicks are passed on to the listener.
 */
using DataModel;
using UnityEngine;

/// <summary>
/// The screen that picks a number of soldiers with plus and minus buttons, for training or dismissal.
/// Its listener (ISpinner) limits the number, and acts when the main button is clicked.
/// </summary>
public class NodeSpinner : UISceneNode
{
    public enum ModeEnum
    {
        Resources,
        Dismiss,
    }

    public enum ButtonType
    {
        Positive,
        Negative,
    }

    [SerializeField]
    private UISprite iconSprite;
    [SerializeField]
    private UILabel buttonLabel;
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel currentTitleLabel;
    [SerializeField]
    private UILabel currentValueLabel;
    [SerializeField]
    private UILabel numLabel;
    [SerializeField]
    private UILabel[] costLabels;
    [SerializeField]
    private GameObject costObject;
    [SerializeField]
    private UIButton positiveButton;
    [SerializeField]
    private UIButton negativeButton;
    [SerializeField]
    private UIButton plusButton;
    [SerializeField]
    private UIButton minusButton;

    private ISpinner listener;
    private int minNum;
    private int maxNum;
    private bool checkResources;

    public override UISceneAttributes Attributes
    {
        get { return UISceneAttributes.SmallMenu; }
    }

    public int currentNum { get; set; }

    public ResourceSet CostRes { get; set; }

    public bool IsPlusButtonEnable
    {
        // A missing plus button counts as enabled.
        get { return this.plusButton == null || this.plusButton.isEnabled; }
        set
        {
            if (this.plusButton != null)
            {
                this.plusButton.isEnabled = value;
            }
        }
    }

    public bool ButtonEventEnable
    {
        set
        {
            // Enables or disables all four buttons at once, skipping any that are missing.
            foreach (UIButton button in new[] { this.positiveButton, this.negativeButton, this.plusButton, this.minusButton })
            {
                if (button != null)
                {
                    button.isEnabled = value;
                }
            }
        }
    }

    /// <param name="hideCost">true: the cost is not shown (nothing is paid).</param>
    /// <param name="checkResources">true: a cost above the player's resources sets NumChecker.Flag.ResourceNotEnough.</param>
    public void Setup(ModeEnum mode, ButtonType buttonType, string iconName, string buttonText, string title,
        string currentTitle, string currentValue, ISpinner listener, int initialNum, int minNum, int maxNum,
        bool hideCost, bool checkResources)
    {
        this.listener = listener;
        this.minNum = minNum;
        this.maxNum = maxNum;
        this.checkResources = checkResources;
        // Only the minimum is applied here: an initial 0 with a minimum of 1 gives 1, while an
        // initial value above maxNum is kept.
        this.currentNum = Mathf.Max(initialNum, minNum);

        if (this.iconSprite != null) { this.iconSprite.spriteName = iconName; }
        if (this.buttonLabel != null) { this.buttonLabel.text = buttonText; }
        if (this.titleLabel != null) { this.titleLabel.text = title; }
        if (this.currentTitleLabel != null) { this.currentTitleLabel.text = currentTitle; }
        if (this.currentValueLabel != null) { this.currentValueLabel.text = currentValue; }
        if (this.costObject != null) { this.costObject.SetActive(!hideCost); }
        if (this.positiveButton != null) { this.positiveButton.gameObject.SetActive(buttonType == ButtonType.Positive); }
        if (this.negativeButton != null) { this.negativeButton.gameObject.SetActive(buttonType == ButtonType.Negative); }

        this.UpdateNumLabels();
    }

    /// <summary>
    /// True when any bit of flag is set in state.
    /// </summary>
    public bool CheckFlag(int state, int flag)
    {
        return (state & flag) != 0;
    }

    /// <summary>
    /// Lets the listener limit the number, shows it with its cost, and returns the NumChecker flags.
    /// </summary>
    public int UpdateNumLabels()
    {
        // The listener runs first, so it can change currentNum or CostRes before they are checked
        // and shown.
        int state = this.listener != null ? this.listener.UpdateNumCallback(this) : 0;
        if (this.checkResources)
        {
            IPlayerService player = Model.Instance.D.PlayerService;
            // The flag is set when any one of the four resources is below its cost.
            if (player.Food < this.CostRes.Food || player.Wood < this.CostRes.Wood
                || player.Stone < this.CostRes.Stone || player.Gold < this.CostRes.Gold)
            {
                state |= (int)NumChecker.Flag.ResourceNotEnough;
            }
        }

        if (this.numLabel != null) { this.numLabel.text = this.currentNum.ToString(); }
        if (this.costLabels != null)
        {
            // Labels are filled in the order food, wood, stone, gold; labels or costs beyond the
            // shorter of the two are left alone.
            int[] costs = { this.CostRes.Food, this.CostRes.Wood, this.CostRes.Stone, this.CostRes.Gold };
            for (int i = 0; i < this.costLabels.Length && i < costs.Length; i++)
            {
                this.costLabels[i].text = costs[i].ToString();
            }
        }
        // Minus is disabled at the minimum; the plus button isn't touched here, and its state is
        // left to IsPlusButtonEnable.
        if (this.minusButton != null) { this.minusButton.isEnabled = this.currentNum > this.minNum; }
        return state;
    }

    public void OnPlusClick()
    {
        // At maxNum the count stays the same, but the labels are still refreshed.
        if (this.currentNum < this.maxNum)
        {
            this.currentNum++;
        }
        this.UpdateNumLabels();
    }

    public void OnMinusClick()
    {
        if (this.currentNum > this.minNum)
        {
            this.currentNum--;
        }
        this.UpdateNumLabels();
    }

    public void OnSpinnerClick()
    {
        // No null check here, so Setup must have been given a listener.
        this.listener.OnSpinnerClick(this);
    }

    public void OnCloseClick()
    {
        this.listener.OnClosedClick();
        // The listener hears of the close before the screen is removed.
        UISceneManager.Instance.RemoveScreen();
    }

    protected override void OnActive()
    {
        base.OnActive();
        // The listener is told after the base handling has run.
        if (this.listener != null)
        {
            this.listener.OnActiveCallback();
        }
    }
}
