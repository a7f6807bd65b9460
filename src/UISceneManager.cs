/*
 * Keeps the game's UI as a chain of UISceneNode screens linked by Prev and Next from a root, and
 * moves between them with Transition objects. Add links a new node above the current one, picks
 * its depth and starts its transition, or queues the node when a change is already running.
 * Transition and node status events then move the current pointer, sleep or wake the screen below,
 * toggle the shared header UI and release nodes that leave the chain. A flag state records node
 * changes, transitions and loading indicators, and each time it is set back to exactly Idle one
 * queued screen is replayed. The root must be set once before any screen is added, and ResetRoot
 * tears the chain down so that it can be set again.
 */
using UnityEngine;
using System.Collections;
using Daughters;
using System;
using Home;
using System.Collections.Generic;

public class UISceneManager
{
    /// <summary>
    /// Bits are combined with |= and removed with &amp;= ~, so several can be on at once. Worked
    /// example: Idle (0x01) plus Node (0x02) gives 0x03, which no longer equals Idle; clearing Node
    /// returns it to 0x01. The shown code never clears the Idle bit itself, so "idle" in this class
    /// means the value is exactly Idle.
    /// </summary>
    [System.Flags]
    public enum StateEnum
    {
        Idle        = 0x01,
        Node        = 0x02,
        Transition  = 0x04,
        KuruKuru    = 0x08,
    }
    public Action<StateEnum> onStateChanged;

    private static UISceneManager instance;

    /// <summary>
    /// Set by Add when the screen being covered must finish hiding first; OnNodeStatusChanged then
    /// plays the stored transition forward and clears the flag.
    /// </summary>
    private bool addRequest;
    private StateEnum state = StateEnum.Idle;
    private UISceneNode current = null;
    private ILoadingIndicatorCommand loadingIndicatorCmd;
    private NotificationBanner notification;
    private HeaderUI resourcesUI;
    private UISceneNode root;
    /// <summary>
    /// The transition Add has started, kept so that OnNodeStatusChanged can play it forward once
    /// the covered node reports Hidden. TransitionStatusChanged nulls it when a node is popped.
    /// </summary>
    private Transition transition;
    private Transform uiRoot;
    private bool addPanel;
    private bool changePanelDepth;
    private bool changeWidgetDepth;
    private int backUpDepth;
    private UIPanel[] backUpPanels;
    private List<int> backUpPanelDepthList = new List<int>();

    /// <summary>
    /// Everything needed to replay a deferred Add call later through OnStateChanged.
    /// </summary>
    class SceneQueueItem
    {
        public GameObject scene;
        public Action<GameObject> setupCallback;
        public Transition transition;
        public Daughters.CategoryEnum category;
    }
    /// <summary>
    /// Screens waiting for the manager to return to Idle, replayed one per return to Idle in the
    /// order they were added. A forced stop of the loading indicator empties it.
    /// </summary>
    Queue<SceneQueueItem> sceneQueue = new Queue<SceneQueueItem>();

    /// <summary>
    /// Queues the header prefabs as synchronous loads and the common prefabs as asynchronous loads,
    /// both with the OnLevelChange lifetime, then hooks OnStateChanged so the queue drains whenever
    /// State is set.
    /// </summary>
    private UISceneManager()
    {
        string[] headerUIs = new string[] {   "Prefabs/SceneHome/UI/HeaderUI",
                                              "Prefabs/Common/UI/windowBack",
                                              "Prefabs/Common/UI/HeaderUITitle" };
        
        string[] commons = new string[]    {   "Prefabs/Common/UI/frame",
                                               "Prefabs/Common/UI/NotificationBanner",
                                               "Prefabs/Common/UI/TransitionFade",
                                               "Prefabs/Common/UI/LoadingIndicator" };

        ResourceManager.EnsureCreation();

        ResourceManager.AddLoadRequest
            (headerUIs, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);

        ResourceManager.AddLoadRequest
            (commons, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange);

        this.onStateChanged += OnStateChanged;
    }

    /// <summary>
	///
    /// Sends UISceneManager requests of adding an UISceneNode to the scene
    ///
    /// <summary>
    ///

    public static UISceneManager Instance
	{
        // The instance is created lazily on first access. Destroy only drops the reference and
        // releases no nodes.
        get
		{
            if (instance == null) { instance = new UISceneManager(); }
        return instance;
        }
    }

	public UISceneNode Current { get{ return current; } private set{ current = value; } }

    public HeaderUI ResourcesUI { get{ return resourcesUI; } }

	public UISceneNode Root
	{
        get { return root; }

        // May be set only once; a second set throws until ResetRoot clears it. The order matters:
        // PrepareComponents creates resourcesUI, and ApplyRootAttributes reads it right after.
        // Setting State to Idle at the end fires onStateChanged, which lets any screens queued
        // before the root existed start.
        set
        {
            if (root == null)
			{
                root = value;
                current = root;

                root.PreloadChildren();
                uiRoot = NGUIToolsAOE.GetUIRoot().transform;

                PrepareComponents();
                ApplyRootAttributes();

                root.Status = BasicUIState.Active;
                this.State = StateEnum.Idle;
            }
			else
			{
                throw new UnityException("Root was already set");
            }
        }
    }

    public StateEnum State 
	{
        get 
		{
            // Throws when no flag is set, that is, when the value is 0.
            if (state < StateEnum.Idle)	{ throw new UnityException(string.Format("trying to get an invalid StateEnum: {0}", (int)state ) ); }
            return state;
        }
        private set
		{
            state = value;
            // Fires on every set, even when the value does not change, so OnStateChanged runs
            // after each flag change.
            if (onStateChanged != null) { onStateChanged(state); }
        }
    }

    private Transition DefaultNextTransition
	{
		get
		{
			// The home scene and the build menu get a bottom slide. Every other current node,
			// HomeMenuDialog included, gets a fade.
			if (Current is UIHomeScene || Current is HomeBuildMenuUI) { return new TransitionBottom(); }
			else if (Current is HomeMenuDialog) { return new TransitionFade(); }

			return new TransitionFade();
        }
    }

	public static void Destroy() { instance = null; }

    /// <summary>
	///
    /// Reset UISceneManager data
    ///
    /// <summary>
    ///

    public void ResetRoot()
	{
        // Clean up the HeaderUI
        if (resourcesUI != null)
		{
            resourcesUI.Status = BasicUIState.Undefined;
            Daughters.ResourceManager.Unspawn(resourcesUI.gameObject);
            resourcesUI = null;
        }

        // Clean up from the children to the root
		if (root != null)
		{
            // Nodes between root and current are released first, while current's Prev chain is
            // still intact. Current is released after them and the root last.
            if (current != root)
			{
                RemoveScreenBetweenRoot(true);

                if (current.InTransition != null)
				{
                    current.InTransition.Cleanup();
                    current.InTransition = null;
                }

                ReleaseTarget(current);
            }

            ReleaseTarget(root);
        }

        root = null;
        current = null;

		// Queued screens were already spawned when they were queued, so each one is released and
		// its unused transition is cleaned up.
		while (sceneQueue.Count > 0)
		{
            var elem = sceneQueue.Dequeue();
            elem.transition.Cleanup();
            var uiNode = elem.scene.GetComponent<UISceneNode>();
            uiNode.InTransition = null;
            ReleaseTarget(uiNode);
        }
    }

    /// <summary>
	///
    /// Adds a new UISceneNode to the scene
    ///
    /// <summary>
    ///

	public bool Add(GameObject obj, Transition transition,
                    Action<GameObject> setup = null,
                    Daughters.CategoryEnum category = Daughters.CategoryEnum.Default)
	{
		// Flow: validate the pair, decide whether it can run now, prepare the object, fold the new
		// node into a small-menu or dialog stack if needed, set its depth, link it above current,
		// then start the transition either now or after current hides. The method returns true
		// only when the transition was started or scheduled; false means the call was refused or
		// queued.
		UISceneNode target = obj.GetComponent<UISceneNode>();

        // While an error dialog is on top, the request is dropped entirely, not queued.
        if (current.isErrorDialog) { return false; }

        Validate(target, transition);
        // The state must be exactly Idle; the one exception is a strong dialog, which may open
        // while the loading indicator bit is set. An Idle state with KuruKuru set (0x09) only
        // passes for a strong dialog.
        bool canRunNextScreen = (this.State == StateEnum.Idle) || (
            ((this.State & StateEnum.KuruKuru) == StateEnum.KuruKuru) && target.isStrongDialog);

        // check if the current UISceneNode is active, if not, add the action to the queue
        if (canRunNextScreen &&
            current.Status == BasicUIState.Active)
		{
            State |= StateEnum.Node;
            target.Category = category;
            
            if (transition is TransitionBottom)
            {
                // Starts the node far below view, presumably so the bottom slide begins off
                // screen.
                obj.transform.localPosition = new Vector3(0.0f, -10000.0f, 0.0f);
            }

            if (transition.ActiveTiming == TransitionActiveTiming.Immediate)
            {
                if (obj.activeSelf == false)
                {
                    obj.SetActive(true);
                }
            }

            if (setup != null) { setup(obj); }
            
            target.Initialize();

            if (!target.isAnimation && !target.isDialog)
            {
                SetWindowAnchors(target);
            }

            // A small menu replaces an open small menu instead of stacking on it. The old one is
            // released and the new one is linked to the node beneath it.
            if (current.isSmallMenu && target.isSmallMenu)
            {
                UISceneNode prev = current.Prev;
                ReleaseTarget(current);
                current = prev;
            }
            else if ((target.isDialog) && (current.isDialog))
            {
                // When a dialog replaces a dialog, the old dialog's in-transition is reused for
                // the new one and marked PreviousWasDialog. The requested transition is parked on
                // the old node only so that it is cleaned up with it. The handler is removed
                // because it is added again further down, which would otherwise subscribe it
                // twice.
                UISceneNode prev = current.Prev;
                Transition temp = transition;
                transition = current.InTransition;
                var trans = transition as TransitionDialog;
                trans.PreviousWasDialog = true;
				transition.onStatusChanged -= TransitionStatusChanged;
                current.InTransition = temp;
                current.InTransition.Cleanup();
                ReleaseTarget(current);
                current = prev;
            }
            else if(current.isDialog && !target.isDialog)
            {
                // A full screen cannot open over a dialog. It is queued, and the dialog starts to
                // hide; OnStateChanged adds the queued screen once the state is Idle again. The
                // setup callback has already run on the object here and is not stored.
                var newItem = new SceneQueueItem();
                newItem.scene = obj;
                newItem.transition = transition;
                newItem.category = category;
                sceneQueue.Enqueue(newItem);
                RemoveScreen(false);
                return false;
            }

            AtlasManager.ReplaceAtlasTextureService.Instance.LoadMaterials(category);
            target.InTransition = transition;
            // The new node starts Hidden. Its transition moves it to Showing when the transition
            // reaches state B.
            target.Status = BasicUIState.Hidden;

            // Adjust the depth so it avoids conflict with its neighbors
            if (!target.isSubMenu && !target.isOverlay && !target.isSmallMenu &&
                transition.ActiveTiming != TransitionActiveTiming.Forward &&
                !(transition is TransitionBottom))
            {
                // Regular full screens are placed just above everything in the current node. The
                // else branches only see nodes whose transition failed that test, and they put
                // dialogs, overlays and small menus into the fixed depth bands of
                // UIScenePanelDepth.
                AdjustDepthBasedOnCurrent(target);
            }
            else if (target.isDialog && transition is TransitionDialog)
            {
                if (target.isWeakDialog)
                {
                    AdjustDepthBasedOnValue(target, UIScenePanelDepth.WeakTransitionDialog);
                }
                else if (target.isStrongDialog)
                {
                    AdjustDepthBasedOnValue(target, UIScenePanelDepth.StrongTransitionDialog);
                }
                else if (target.isErrorDialog)
                {
                    AdjustDepthBasedOnValue(target, UIScenePanelDepth.ErrorTransitionDialog);
                }
            }
            else if (target.isOverlay)
            {
                AdjustDepthBasedOnValue(target, UIScenePanelDepth.LoadingScreen);
            }
            else if (target.isSmallMenu)
            {
                AdjustDepthBasedOnValue(target, UIScenePanelDepth.SmallMenu);
            }

            // The transition's A side is the node being covered and its B side is the new node.
            // TransitionStatusChanged uses these to move current forward or back.
            transition.A = current;
            transition.B = target;
            transition.onStatusChanged += TransitionStatusChanged;
            current.OutTransition = transition;
            current.Next = target;
            target.Prev = current;

            State |= StateEnum.Transition;

            if (transition.ActiveTiming != TransitionActiveTiming.Immediate)
            {
                obj.SetActive(false);
            }

            // When current is not the root, target.Prev is not the root either, so the deferred
            // branch below always finds this.transition set.
            if (current.isSmallMenu || current != root)
            {
                this.transition = transition;
            }

            // A full screen opened over anything other than the root waits for the covered node to
            // finish hiding; OnNodeStatusChanged then plays the transition. Dialogs, small menus,
            // overlays and screens opened directly over the root start at once.
            if ((target.Prev != root) &&
                (target.isDialog == false) && (target.isSmallMenu == false) && (target.isOverlay == false))
            {
                addRequest = true;
                current.Status = BasicUIState.Hiding;
            }
            else
            {
                transition.PlayForward();
            }

			return true;
        }
		else
		{
            // Busy or not yet active: the call is deferred with all of its arguments and replayed
            // by OnStateChanged.
            var newItem = new SceneQueueItem();
            newItem.scene = obj;
            newItem.transition = transition;
            newItem.setupCallback = setup;
            newItem.category = category;
            sceneQueue.Enqueue(newItem);
            return false;
        }
    }

    public bool AddAnimation(string prefabPath, Transition transition,
                             Action<GameObject> setup = null )
    {
        // The object is instantiated directly rather than spawned from the resource pool,
        // activated, and added with the Default category.
        GameObject obj = Utility.Instantiate(prefabPath, null);
        obj.SetActive(true);
        return Add(obj, transition, setup, Daughters.CategoryEnum.Default);
    }

    /// <summary>
    /// Every AddScreen overload forwards to the four-argument form below, passing null for anything
    /// left out.
    /// </summary>
    public bool AddScreen( string prefabPath, Daughters.CategoryEnum category ) { return AddScreen(prefabPath, null, category); }
    public bool AddScreen( string prefabPath, Transition transition, Daughters.CategoryEnum category )
    { return AddScreen(prefabPath, transition, category, null); }

    public bool AddScreen( string prefabPath, Action<GameObject> setup ) { return AddScreen(prefabPath, null, setup); }
    public bool AddScreen( string prefabPath, Transition transition, Action<GameObject> setup )
    { return AddScreen(prefabPath, transition, Daughters.CategoryEnum.Default, setup) ; }

    public bool AddScreen(string prefabPath, Daughters.CategoryEnum category, Action<GameObject> setup )
    { return AddScreen(prefabPath, null, category, setup); }

    public bool AddScreen(string path, Transition transition, Daughters.CategoryEnum categoryEnum, Action<GameObject> created)
    {
        // A null transition is replaced by the one DefaultNextTransition picks for the current
        // node.
        if (transition == null) { transition = DefaultNextTransition; }

        // The prefab is reserved when the resource manager already holds it, and loaded
        // synchronously otherwise, so the spawn that follows always has it.
        if ( !ResourceManager.ReserveIfContains(path) )
        { ResourceManager.AddLoadRequest(path, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange); }

        GameObject obj = Daughters.ResourceManager.Spawn(path, uiRoot, categoryEnum, false);

        return Add(obj, transition, created, categoryEnum);
    }

    /// <summary>
    ///
    /// Unloads all scenes until it gets back to Root, preparing for a level change
    ///
    /// <summary>
    /// 

    public void PrepareForLevelChange()
	{
        {
            // Walks down from current through Prev, calling OnLevelChange on each node until it
            // reaches the root, which is not notified. No links are changed.
            UISceneNode target = current;
            UISceneNode prev;

            while (target != Root && target != null)
			{
                prev = target.Prev;
                target.OnLevelChange();
                target = prev;
            }
        }
    }

    public IEnumerator WaitForLoadingFinish(Action callback)
	{
        // Polls once per frame until the loading-indicator bit clears, then runs the callback. The
        // callback also runs when the bit was never set.
        while ((State & StateEnum.KuruKuru) == StateEnum.KuruKuru)
		{
            yield return null;
        }
        
        if (callback != null) { callback(); }
    }

    public IEnumerator ForceCloseLoadingIndicatorScreen(Action AfterClosed)
	{
        while ((State & StateEnum.KuruKuru) == StateEnum.KuruKuru)
		{
            // Dropping the shared command makes WaitForLoadingIndicatorCommand take its forced
            // exit: it clears the scene queue, hides the indicator, clears the bit and skips that
            // command's completion callback.
            if (loadingIndicatorCmd != null) { loadingIndicatorCmd = null; }
            yield return null;
        }

        if (AfterClosed != null)
        {
            AfterClosed();
        }
    }
    
    public void ProcessLoadingIndicatorCommand(ILoadingIndicatorCommand command,
                                               Action completedCallback = null, bool showIndicator = true, bool hideTutorial = false)
	{
        if (command == null )
            throw new Exception("LoadingIndicatorCommand shouldn't be null");

        // The tutorial's guide is put away so that it does not stand over what the command opens.
        if (hideTutorial && TutorialUI.IsShow && TutorialUI.Instance != null)
        {
            TutorialUI.Instance.gameObject.SetActive(false);
        }

        // The command is stored in a shared field, so a newer call replaces the one an earlier
        // waiting coroutine is watching.
        loadingIndicatorCmd = command;
        State |= StateEnum.KuruKuru;

        if ( !ResourceManager.ReserveIfContains("Prefabs/Common/UI/LoadingIndicator") )
        { ResourceManager.AddLoadRequest("Prefabs/Common/UI/LoadingIndicator", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange); }

        // The spawned indicator is remembered in kurukuru so that the waiting coroutine can tell
        // whether a newer indicator has replaced it.
        kurukuru = LoadingIndicator.Show(showIndicator);
        command.Process();

        Game.Instance.Launcher.Launch(WaitForLoadingIndicatorCommand(completedCallback));
    }

    /// <summary>
    /// A command whose Process does nothing; it counts as done as soon as IsLoading is false.
    /// StartIndicator and StopIndicator toggle it.
    /// </summary>
    private class ApiIndicatorCommand : ILoadingIndicatorCommand
	{
        private bool isLoading;
        public ApiIndicatorCommand(){}
        public bool IsLoading { get	{ return isLoading; } set { isLoading = value; } }
        public bool isDone { get { return !isLoading; } }
        public void Process(){}
    }

    private static ApiIndicatorCommand apiCmd;

    public static void StartIndicator(bool isShowSheep = true)
    {
        // A single shared instance is reused, so StopIndicator ends whichever StartIndicator call
        // is running.
        if (apiCmd == null)
        {
            apiCmd = new ApiIndicatorCommand();
        }

        apiCmd.IsLoading = true;
        instance.ProcessLoadingIndicatorCommand(apiCmd, null, isShowSheep);
    }

    public static void StopIndicator()
    {
        if (apiCmd == null)
        {
            return;
        }

        // Only marks the command done; the waiting coroutine notices it at the next end of frame
        // and then hides the indicator.
        apiCmd.IsLoading = false;
    }

    /// <summary>
    ///
    /// Removes UISceneNodes. if called multiple times, will remove all scenes until the Root
    ///
    /// <summary>
    ///

    public void RemoveScreen(bool is_instant = false)
	{
        // Only starts the removal. The node's status change drives OnNodeStatusChanged and the
        // transitions that pop it.
        if (current == root) { throw new UnityException("there is nothing to remove :)"); }
        
        State |= StateEnum.Node;
        
        // An instant removal (a scene change) skips the hiding animation. The node is marked Hidden at once and its
        // in-transition is dropped.
        if(is_instant == true)
        {
            current.Status = BasicUIState.Hidden;
            current.InTransition.Cleanup();
            current.InTransition = null;
        }
        else
        {
            current.Status = BasicUIState.Hiding;
        }
    }

    public void RemoveUntilRoot(bool ignoreSubRoot = false, bool sceneChange = false)
	{
        // Drops every node between current and the root (or the nearest sub-root unless
        // ignoreSubRoot) without animation, then removes current with an instant or animated
        // removal.
        if (current == root) { throw new UnityException("there is nothing to remove :)"); }
        
        RemoveScreenBetweenRoot(ignoreSubRoot);

        RemoveScreen(sceneChange);
    }

    public void ShowNotificationText(string text, Action callback = null, bool showIcon=true, bool withoutClosing = false)
    {
        // Without closing, the banner stands over the current screen outside the stack, so an open dialog stays
        // open; the banner runs by itself and is given back once hidden.
        if (withoutClosing)
        {
            if (!ResourceManager.ReserveIfContains("Prefabs/Common/UI/NotificationBanner"))
            { ResourceManager.AddLoadRequest("Prefabs/Common/UI/NotificationBanner", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange); }

            GameObject obj = Daughters.ResourceManager.Spawn("Prefabs/Common/UI/NotificationBanner", uiRoot, Daughters.CategoryEnum.Common, true);
            var banner = obj.GetComponent<NotificationBanner>();
            // Only the latest banner is kept in the field; the close callback clears it only when
            // it still points at this banner, so an older banner closing leaves a newer one in
            // place.
            notification = banner;
            AdjustDepthBasedOnCurrent(banner);
            banner.Setup(text, () =>
            {
                Daughters.ResourceManager.Unspawn(obj);
                if (notification == banner) { notification = null; }
                if (callback != null) { callback(); }
            }, showIcon, false);
            banner.Status = BasicUIState.Showing;
            return;
        }

        // Without the flag, the banner is pushed as a normal dialog screen with a transparent
        // dialog transition.
        AddScreen("Prefabs/Common/UI/NotificationBanner", 
            new TransitionDialog(new Color(0,0,0,0)), Daughters.CategoryEnum.Common, 
            (go) => { go.GetComponent<NotificationBanner>().Setup(text, callback, showIcon,true); });
    }

    public void SetEnableMenuButton(bool isEnabled)
    { 
        // Assumes the header exists, which it does only after Root has been set.
        ResourcesUI.MenuButton.isEnabled = isEnabled;
        ResourcesUI.MenuButton.SetBrightnessImmediate(isEnabled);
    }
    
    public void SetEnableCiviButton(bool isEnabled)
    { 
        ResourcesUI.CivButton.isEnabled = isEnabled;
        ResourcesUI.CivButton.SetBrightnessImmediate(isEnabled);
    }

    public void OnBackKey()
    {
        // Back key presses are ignored while any change is running, while nothing is current, and
        // while current is not fully active.
        if (state != StateEnum.Idle) { return; }
        if (Current == null || Current.Status != BasicUIState.Active) { return; }

        // A visible tutorial takes the back key first, and the screen does not see it.
        if (TutorialUI.IsShow && TutorialUI.Instance != null && TutorialUI.Instance.gameObject.activeSelf == true)
        {
            TutorialUI.Instance.OnBackKey();
            return;
        }
        else
        {
            this.Current.OnBackKey();
        }
    }

    private void AdjustDepthBasedOnCurrent(UISceneNode target)
    {
        // Finds the highest depth in the current node and shifts the target so that its lowest
        // depth sits just above it. Worked example: current's widgets and panels top out at 12 and
        // the target's depth reads 3, so the shift is 1 + 12 - 3 = 10 and the target starts at 13.
        int currentDepth = current.gameObject.GetDepth();
        int currentPanelDepth = NGUITools.CalculateNextDepth(current.gameObject);

        // deal with the exception that the Current Screen does not have UIResource object
        if (!target.isSubMenu && !target.isSmallMenu && current.hasResourceUI && !target.hasResourceUI)
        {
            // When current shows the header and the target does not, the target is raised to at
            // least 69 plus one.
            currentDepth = Mathf.Max(currentDepth, 69);
        }

        // Use the depth to look for something to avoid a panel conflict
        UIWidget[] widgetList = current.gameObject.GetComponentsInChildren<UIWidget>();
        UIPanel[] panelList = current.gameObject.GetComponentsInChildren<UIPanel>();

        foreach(UIWidget widget in widgetList)
        {
            currentDepth = Mathf.Max(currentDepth, widget.depth);
        }
        foreach(UIPanel panel in panelList)
        {
            currentDepth = Mathf.Max(currentDepth, panel.depth);
        }

        // NGUI's AdjustDepth shifts every widget and panel under the target by this amount.
        int targetDepth = target.gameObject.GetDepth();

        int newTargetPanelDepth = 1 + currentDepth - targetDepth;

        target.gameObject.AdjustDepth(newTargetPanelDepth);
    }

    private void AdjustDepthBasedOnValue(UISceneNode target, UIScenePanelDepth value)
    {
        int targetDepth = target.gameObject.GetDepth();
        // Same shift as AdjustDepthBasedOnCurrent, but against a fixed band: a target reading 3
        // under a band value of 40 moves by 38 and starts at 41.
        int newTargetPanelDepth = 1 + (int)value - targetDepth;
        target.gameObject.AdjustDepth(newTargetPanelDepth);
    }

    private void ApplyRootAttributes()
    {
        // Shows the header again only when the node now current uses it and the header is not
        // already active.
        if (current.hasResourceUI && resourcesUI.Status != BasicUIState.Active)
        {
            resourcesUI.Status = BasicUIState.Showing;
        }
    }

    private void OnMenuClicked()
    {
        // When the root is the home scene, the menu is ignored until the home controller exists
        // and has passed its loading and start statuses.
        if ( this.root.GetType() == (typeof(UIHomeScene)))
        {
            if (Home.HomeCtrl.Instance == null || Home.HomeCtrl.Instance.CurrentStatus == HomeCtrl.Status.LoadFiles ||
                Home.HomeCtrl.Instance.CurrentStatus == HomeCtrl.Status.PreStart ||
                Home.HomeCtrl.Instance.CurrentStatus == HomeCtrl.Status.StartHomeEvent)
            {
                return;
            }
        }

        // Acts as a toggle: the menu dialog opens when it is not on top, closing the build menu
        // first if that is current, and closes again when it is on top and nothing else is
        // running.
        if (!(current is HomeMenuDialog))
        {
            if (Utility.IsCurrentScreen<HomeBuildMenuUI>())
                RemoveScreen(false);
            HomeMenuDialog.Show();
        }
        else if (this.State == StateEnum.Idle)
        {
            RemoveScreen(false);
        }
    }

    private void OnNodeStatusChanged(UISceneNode obj)
    {
        // A node reaching Active ends the node step. A node reaching Hidden either lets a pending
        // Add play its transition forward, or, for any node but the root, plays its own
        // in-transition in reverse to pop it and unlinks it from the node below.
        switch (obj.Status)
        {
            case BasicUIState.Active:
                State &= ~StateEnum.Node;
                break;
            case BasicUIState.Hidden:
                if (addRequest)
                {
                    State |= StateEnum.Transition;
                    transition.PlayForward();
                    addRequest = false;
                }
                else if (obj != root)
                {
                    State |= StateEnum.Transition;
                    obj.InTransition.PlayReverse();
                    obj.Prev.Next = null;
                }
                State &= ~StateEnum.Node;
                break;
        }
    }

	private void OnStateChanged(StateEnum state)
	{
		var currentName = (Current == null) ? "null" : Current.Name;

		// Runs after every State set but replays a queued screen only when the state is exactly
		// Idle. Add sets the Node bit at once, so a single call drains one item; the next one
		// waits for the following return to Idle.
		if( state == StateEnum.Idle && sceneQueue.Count > 0)
		{
			var scene = sceneQueue.Dequeue();
			Add(scene.scene, scene.transition, scene.setupCallback, scene.category);
		}
    }

    private void PrepareComponents()
    {
        // The header prefab is loaded here with the Never lifetime when it is not already held.
        if (!ResourceManager.ReserveIfContains("Prefabs/SceneHome/UI/HeaderUI"))
        {
            ResourceManager.AddLoadRequest("Prefabs/SceneHome/UI/HeaderUI", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.Never);
        }

        GameObject obj = Daughters.ResourceManager.Spawn("Prefabs/SceneHome/UI/HeaderUI", uiRoot, Daughters.CategoryEnum.Common, true);
        resourcesUI = obj.GetComponent<HeaderUI>();

        EventDelegate.Add(ResourcesUI.MenuButton.buttonEvent.onClick, OnMenuClicked);

        // The header starts Hidden; ApplyRootAttributes shows it when the root uses it.
        resourcesUI.Status = BasicUIState.Hidden;
    }

    private void ReleaseTarget(UISceneNode target)
	{
        // Animation nodes are destroyed outright. Other nodes give back their category's atlas
        // materials and return to the pool only when the pool manages them.
        if (target.isAnimation == true)
        {
            target.onStatusChanged -= OnNodeStatusChanged;
            UnityEngine.Object.Destroy(target.gameObject);
        }
        else
        {
            target.onStatusChanged -= OnNodeStatusChanged;
            var categoryService = AtlasManager.ReplaceAtlasTextureService.Instance;
            categoryService.UnloadMaterials(target.Category);

            if (Daughters.ResourceManager.IsPoolManaged(target.gameObject))
            {
                Daughters.ResourceManager.Unspawn(target.gameObject);
            }
        }
    }

    public void RemoveScreenBetweenRoot(bool ignoreSub)
	{
        // Releases every node strictly between current and the root, or the nearest sub-root when
        // ignoreSub is false, then links current straight to that node. Worked example: root <- A
        // <- B <- C (current) releases B, then A, and leaves root <- C. With A a sub-root and
        // ignoreSub false, only B goes and the result is A <- C.
        UISceneNode target = current.Prev;

        // Returns without change when current already sits directly on the root or, unless
        // ignoreSub, on a sub-root.
        if (target == root || (!ignoreSub && target.isSubRoot)) { return; }

        while (target != null)
		{
            UISceneNode prev = target;
            if (target.Prev == root ||
                (!ignoreSub && target.Prev.isSubRoot)) { current.Prev = target.Prev; target = null; }
            else { target = target.Prev; }

            // The in-transition is let go while the node still knows the one below it, whose out-transition a node
            // directly above root comes in by.
            prev.Next = null;
            prev.InTransition.Cleanup();
            prev.InTransition = null;
            prev.Prev = null;
            prev.OutTransition = null;

            // Released nodes are reactivated first, because sleeping nodes may have been
            // deactivated by SetSleep.
            if(prev.gameObject.activeSelf == false)
            {
                prev.gameObject.SetActive(true);
            }

            ReleaseTarget(prev);
        }

		if(current.InTransition != null)
		{
	        current.InTransition.Cleanup();
	        current.InTransition = null;
		}

        // The kept node's out-transition is pointed at current, since the node that transition
        // used to lead to has been released.
        current.Prev.OutTransition.B = current;
    }

    private void SetSleep(UISceneNode target)
    {
        // Sleepers handle sleep themselves; other nodes are deactivated, except the root, which
        // stays active.
        if ( target is ISleeper )
        {
            ISleeper sleeper = target as ISleeper;
            sleeper.Sleep();
        }
        else if( target != root )
        {
            target.gameObject.SetActive( false );
        }

        // A small menu covers only part of the screen, so sleeping it also sleeps the node it sits
        // on. SetWakeUp does not recurse, so callers wake that node separately.
        if ( target.isSmallMenu ) { SetSleep(target.Prev as UISceneNode); }
    }

    private void SetWakeUp(UISceneNode target)
    {
        if( target is ISleeper )
        {
            ISleeper sleeper = target as ISleeper;
            sleeper.WakeUp();
        }
        else if ( target != root )
        {
            target.gameObject.SetActive( true );
        }
    }

    private void SetWindowAnchors(UISceneNode target)
    {
        UIRect uirect = target.gameObject.GetComponent<UIRect>();
        // A small menu stretches across the bottom of the root, and its top is anchored to the
        // root's bottom plus its own height, so it keeps that height.
        if ( target.isSmallMenu )
        {
            List<NGUIToolsAOE.AnchorSetting> AnchorLikes = new List<NGUIToolsAOE.AnchorSetting>() {
                new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left),
                new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right),
                new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom),
                new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, NGUIToolsAOE.GetHeight(uirect) )
            };

            NGUIToolsAOE.SetAnchors(uirect, AnchorLikes);
        }
        else if (target.hasResourceUI)
        {
            List<NGUIToolsAOE.AnchorSetting> AnchorLikes = new List<NGUIToolsAOE.AnchorSetting>() {
                new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left),
                new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right),
                new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom),
                new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, -40)
            };

            NGUIToolsAOE.SetAnchors(uirect, AnchorLikes);
        }
        else
        {
            // Other full screens are anchored flush to all sides of the UI root.
            NGUIToolsAOE.SetUnifiedAnchorsToZero(uirect, uiRoot);
        }
    }

    private void TransitionStatusChanged(Transition obj)
	{
        switch (obj.Status)
        {
            // Forward transition finished: B becomes current and is hooked for status events. A
            // full screen then sleeps A and, if B removes back to the root or has no button, drops
            // everything between. The Transition bit is cleared last, which can fire the queue
            // replay.
            case TransitionState.B:
                current.onStatusChanged -= OnNodeStatusChanged;
                current = obj.B;
                current.onStatusChanged += OnNodeStatusChanged;
                current.Status = BasicUIState.Showing;
                current.PreloadChildren();

                if (current.isSubRoot) { RemoveScreenBetweenRoot(true); }

                if (!obj.B.isDialog && !obj.B.isSmallMenu && !obj.B.isOverlay )
				{
                    SetSleep(obj.A);

                    // remove all UISceneNodes until it gets back to the root
                    if ( (current.isRemoveUntilRoot && obj.A != root) ||
                        !current.hasButton )
                    {
                        RemoveScreenBetweenRoot(false);
                    }
                }

                State &= ~StateEnum.Transition;
                break;
              
            case TransitionState.A:
                // Reverse transition finished: the popped node B is released and A becomes current
                // again. A is only set Showing when it was hidden by a full screen; under a
                // dialog, small menu or overlay it never stopped showing and goes straight to
                // Active.
                if (current.Prev == root) { current.InTransition.Cleanup(); current.InTransition = null; }
                
                current.onStatusChanged -= OnNodeStatusChanged;
                ReleaseTarget(current);
                transition = null;
                current = obj.A;
                current.onStatusChanged += OnNodeStatusChanged;
                current.PreloadChildren();

                if (!obj.B.isDialog && !obj.B.isSmallMenu && !obj.B.isOverlay)
				{
                    current.Status = BasicUIState.Showing;
                }
                else
				{
                    current.Status = BasicUIState.Active;
                }

                current.OutTransition.Cleanup();
                current.OutTransition = null;

                if (current == root || current.isSubRoot) { ApplyRootAttributes(); }

                State &= ~StateEnum.Transition;
                break;

            case TransitionState.Forward:
                // Forward-timed transitions keep B inactive until they actually start, and the
                // covered screen sleeps at that moment instead of later at state B.
                if (obj.ActiveTiming == TransitionActiveTiming.Forward)
				{
                    obj.B.gameObject.SetActive(true);
                    if (!obj.B.isDialog && !obj.B.isSmallMenu) { SetSleep(obj.A); }
                }

                // The header is hidden when a full screen without it starts to enter, and shown
                // when a screen that uses it starts to enter.
                if (!obj.B.hasResourceUI && !obj.B.isDialog &&
                     !obj.B.isSmallMenu && !obj.B.isOverlay &&
                    (resourcesUI.Status == BasicUIState.Active ||
                     resourcesUI.Status == BasicUIState.Showing))
                {
                    resourcesUI.Status = BasicUIState.Hiding;
                }
                else if (obj.B.hasResourceUI && resourcesUI.Status == BasicUIState.Hidden)
                {
                    resourcesUI.Status = BasicUIState.Showing;
                }
                break;

            case TransitionState.Reverse:
                if (obj.ActiveTiming == TransitionActiveTiming.Forward)
				{
                    obj.B.gameObject.SetActive(false);
                }

                // The covered node is woken as soon as the reverse starts, so it is visible under
                // the screen that is leaving; for a small menu, the node under it is woken too.
                SetWakeUp(obj.A);
                if (obj.A.isSmallMenu) { SetWakeUp(obj.A.Prev as UISceneNode); }

                // deal with UIResourceUI
                if (obj.A.isSmallMenu)
                {
                    if (resourcesUI.Status == BasicUIState.Hidden)
                    {
                        resourcesUI.Status = BasicUIState.Showing;
                    }
                }
                else
                {
                    if (obj.A.hasResourceUI && resourcesUI.Status == BasicUIState.Hidden)
                    {
                        resourcesUI.Status = BasicUIState.Showing;
                    }

                    if (!obj.A.hasResourceUI && resourcesUI.Status == BasicUIState.Active)
                    {
                        resourcesUI.Status = BasicUIState.Hiding;
                    }
                }
                break;
        }
    }

    /// <summary>
	///
    /// Validate transition types according to current UISceneNode states
    ///
    /// <summary>
    ///

    private void Validate(UISceneNode target, Transition transition)
	{
        // Dialogs need a TransitionDialog, small menus a TransitionBottom, and overlays either
        // overlay transition; any other pairing throws before anything has changed.
        if (target == null )
        {
            throw new UnityException("Cannot add object, it is not an UISceneNode");
        }

        if(target.isDialog && !(transition is TransitionDialog) )
        {
            throw new UnityException("Dialog used without Transition Dialog");
        }
        
        if(target.isSmallMenu && !(transition is TransitionBottom ) )
        {
            throw new UnityException("Small menu used without Transition Bottom");
        }

        if(target.isOverlay && !(transition is TransitionOverlay) && !(transition is TransitionOverlayFade))
        {
            throw new UnityException("Overlay used without Transition Overlay");
        }
    }

    /// <summary>
    /// The indicator shown by the latest ProcessLoadingIndicatorCommand call.
    /// </summary>
    GameObject kurukuru = null;
    private IEnumerator WaitForLoadingIndicatorCommand(Action onDone)
	{
        // Polls the shared command at each end of frame. A null command means a forced stop, which
        // clears the scene queue and skips onDone. The coroutine reads the field anew each time,
        // so an older coroutine also waits on a newer command.
        bool isForcedExit = false;
        WaitForEndOfFrame weof = new WaitForEndOfFrame();
        GameObject indicator = kurukuru;

        while( true )
        {
            if (loadingIndicatorCmd == null)
            {
                isForcedExit = true;
                break;
            }
            if (!loadingIndicatorCmd.isDone)
            {
                yield return weof;
            }
            else
            {
                break;
            }
        }

        if (isForcedExit)
        {
            sceneQueue.Clear();
        }

        // The indicator this coroutine started with is always hidden, but the shared state is
        // cleared only when no newer indicator has replaced it, so a newer wait keeps its bit and
        // command.
        indicator.GetComponent<LoadingIndicator>().Hide();
        if (kurukuru == indicator)
        {
            kurukuru = null;
            loadingIndicatorCmd = null;
            State &= ~StateEnum.KuruKuru;
        }

        if( !isForcedExit && onDone != null ) { onDone(); }
    }
    
    private IEnumerator WaitDestoryPanel()
    {
        // Waits frame by frame until current no longer has a UIPanel, then enables its UIWidget.
        while (current.GetComponent<UIPanel>() != null)
        {
            yield return new WaitForEndOfFrame();
        }

        UIWidget widget = current.GetComponent<UIWidget>();
        widget.enabled = true;
    }
}
