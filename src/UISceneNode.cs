using System;
using System.Collections;
using Daughters;
using UnityEngine;

/// <summary>
/// A screen that UISceneManager stacks: its attributes say what kind of screen it is, and its Status goes from
/// Hidden through Showing to Active and through Hiding back to Hidden. Overrides of OnShowing and OnHiding that
/// do not call the base one finish those states themselves.
/// </summary>
public class UISceneNode : MonoBehaviour, IStateBase, IState<BasicUIState, UISceneNode>
{
    public const string WindowButtonPrefab = "Prefabs/Common/UI/windowBack";
    public const string BackKeyDisabledKey = "COMMON_BACK_KEY_TEXT";
    public const string QuitApplicationKey = "COMMON_QUIT_APPLICATION_TEXT";

    public event Action<UISceneNode> onStatusChanged;

    /// <summary>Replaces what the close or back button does.</summary>
    public Action buttonCloseOverride;

    private BasicUIState status = BasicUIState.Undefined;
    private UISceneAttributes attributes = UISceneAttributes.None;
    private string nodeName;
    private WindowBackCtrl windowButton;
    private Transition inTransition;

    public virtual string Name
    {
        get { return nodeName ?? GetType().Name; }
        set { nodeName = value; }
    }

    public virtual UISceneAttributes Attributes
    {
        get { return attributes; }
        set { attributes = value; }
    }

    public CategoryEnum Category { get; set; }

    /// <summary>
    /// The transition that brought the node over Prev: the one given, or else Prev's out-transition, which
    /// UISceneManager points at the node when it removes the nodes between them.
    /// </summary>
    public Transition InTransition
    {
        get { return inTransition ?? (Prev != null ? Prev.OutTransition : null); }
        set { inTransition = value; }
    }

    public Transition OutTransition { get; set; }

    public UISceneNode Prev { get; set; }

    public UISceneNode Next { get; set; }

    /// <summary>The close or back button of the screen, once Initialize has put it there.</summary>
    public Transform WindowButtonParent
    {
        get { return windowButton == null ? null : windowButton.transform; }
    }

    /// <summary>The close or back button of the screen, once Initialize has put it there.</summary>
    protected WindowBackCtrl BackButton
    {
        get { return windowButton; }
    }

    public BasicUIState Status
    {
        get { return status; }
        set
        {
            // Setting the state the node is in already does nothing: a node's OnHiding may ask the manager to
            // remove it, which sets Hiding again. Active is entered again: the manager sets it on the screen
            // under a closing dialog, which stayed Active, so that it refreshes.
            if (status == value && value != BasicUIState.Active)
            {
                return;
            }
            // A node just spawned is put in place Hidden; it was never shown, so it is not hidden from view.
            bool placed = status == BasicUIState.Undefined;
            status = value;
            if (onStatusChanged != null)
            {
                onStatusChanged(this);
            }
            // The state may have moved on inside a handler; only the state still current is entered.
            if (status != value)
            {
                return;
            }
            switch (value)
            {
                case BasicUIState.Showing:
                    OnShowing();
                    break;
                case BasicUIState.Active:
                    OnActive();
                    break;
                case BasicUIState.Hiding:
                    OnHiding();
                    break;
                case BasicUIState.Hidden:
                    if (!placed)
                    {
                        OnHidden();
                    }
                    break;
            }
        }
    }

    public bool isAnimation { get { return Has(UISceneAttributes.Animation); } }
    public bool isDialog { get { return isStrongDialog || isWeakDialog || isErrorDialog; } }
    public bool isStrongDialog { get { return Has(UISceneAttributes.StrongDialog); } }
    public bool isWeakDialog { get { return Has(UISceneAttributes.WeakDialog); } }
    public bool isErrorDialog { get { return Has(UISceneAttributes.ErrorDialog); } }
    public bool isSmallMenu { get { return Has(UISceneAttributes.SmallMenu); } }
    public bool isSubMenu { get { return Has(UISceneAttributes.SubMenu); } }
    public bool isSubRoot { get { return Has(UISceneAttributes.SubRoot); } }
    public bool isOverlay { get { return Has(UISceneAttributes.Overlay); } }
    public bool isRemoveUntilRoot { get { return Has(UISceneAttributes.RemoveUntilRoot); } }
    public bool hasResourceUI { get { return Has(UISceneAttributes.ResourcesUI); } }
    public bool hasButton { get { return Has(UISceneAttributes.ButtonClose) || Has(UISceneAttributes.ButtonBack); } }

    private bool Has(UISceneAttributes flag)
    {
        return (Attributes & flag) == flag;
    }

    protected virtual void Awake()
    {
    }

    /// <summary>
    /// Called by UISceneManager once the node is set up and about to be shown: a screen with a close or back
    /// button gets it.
    /// </summary>
    public void Initialize()
    {
        if (!hasButton || windowButton != null)
        {
            return;
        }
        if (!ResourceManager.ReserveIfContains(WindowButtonPrefab))
        {
            ResourceManager.AddLoadRequest(WindowButtonPrefab, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
        }
        GameObject button = ResourceManager.Spawn(WindowButtonPrefab, transform, Category, true);
        windowButton = button.GetComponent<WindowBackCtrl>();
        windowButton.SetButtonEvent(OnWindowButton);
        windowButton.Initialize(this);
        windowButton.ChangeIcon(Has(UISceneAttributes.ButtonClose));
    }

    /// <summary>What the close or back button does: the override, or leaving the screen.</summary>
    private void OnWindowButton()
    {
        if (Status != BasicUIState.Active)
        {
            return;
        }
        if (buttonCloseOverride != null)
        {
            buttonCloseOverride();
        }
        else if (UISceneManager.Instance.Current == this)
        {
            UISceneManager.Instance.RemoveScreen(false);
        }
    }

    /// <summary>The back key does what the close or back button does; other screens ignore it.</summary>
    public virtual void OnBackKey()
    {
        if (hasButton)
        {
            OnWindowButton();
        }
    }

    /// <summary>Tells the player, in a banner, that the back key does nothing here.</summary>
    protected void ShowDisabledBackKeyBanner()
    {
        UISceneManager.Instance.ShowNotificationText(DMUtility.GetDicMappedString(BackKeyDisabledKey));
    }

    /// <summary>Asks the player whether to leave the game, and leaves it on yes.</summary>
    protected void ShowQuitApplicationDialog()
    {
        UICommonDialog.Show(DMUtility.GetDicMappedString(QuitApplicationKey), UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative, type =>
        {
            if (type == UICommonDialog.ButtonType.Positive)
            {
                Application.Quit();
            }
        });
    }

    protected virtual void OnShowing()
    {
        StartSwitchState();
    }

    protected virtual void OnActive()
    {
    }

    protected virtual void OnHiding()
    {
        StartSwitchState();
    }

    protected virtual void OnHidden()
    {
    }

    private void StartSwitchState()
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(FakeTweenSwitchState());
        }
        else
        {
            SwitchState();
        }
    }

    /// <summary>Ends Showing or Hiding a frame later, as a tween of no length would.</summary>
    protected IEnumerator FakeTweenSwitchState()
    {
        BasicUIState from = Status;
        yield return null;
        if (Status == from)
        {
            SwitchState();
        }
    }

    private void SwitchState()
    {
        if (Status == BasicUIState.Showing)
        {
            Status = BasicUIState.Active;
        }
        else if (Status == BasicUIState.Hiding)
        {
            Status = BasicUIState.Hidden;
        }
    }

    /// <summary>Loads what the screen shows next; by default nothing.</summary>
    public virtual void PreloadChildren()
    {
    }

    /// <summary>What the screen is about, for the screens that point at one object.</summary>
    public virtual object GetTarget()
    {
        return null;
    }

    /// <summary>Called by UISceneManager on every node above the root when the scene changes.</summary>
    public void OnLevelChange()
    {
        StopAllCoroutines();
    }

    /// <summary>Called when the resource manager takes the object back into its pool.</summary>
    public virtual void OnUnspawn()
    {
        status = BasicUIState.Undefined;
        onStatusChanged = null;
        InTransition = null;
        OutTransition = null;
        Prev = null;
        Next = null;
    }
}
