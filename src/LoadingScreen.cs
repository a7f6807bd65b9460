/*
 * Loading screen with a progress bar and rotating hints. ShowWithRoot spawns it directly as the
 * new UI root, while Show pushes it with a fade and stores a callback that runs once on
 * activation. Setup resets the bar, picks the background (the static BackgroundImage when set) and
 * shows the first hint. Hints change every tipDuration seconds, on a screen tap or on the back
 * key. availableTap blocks a new change while the fade out and in is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sisters;

public class LoadingScreen : UISceneNode
{
	#region static.

	private const int QueueCapacity = 6;
	
	public static Texture2D BackgroundImage;


	public static LoadingScreen ShowWithRoot()
	{
		UISceneManager.Instance.ResetRoot();

		var root = NGUIToolsAOE.GetUIRoot();
		var go = ResourceManager.Spawn("Prefabs/Common/UI/LoadingScreen", root.transform, Daughters.CategoryEnum.Default);
		var k = go.GetComponent<LoadingScreen>();

		// ルート化.
		UISceneManager.Instance.Root = k;
		
		k.Setup();

		return k;
	}

	public static LoadingScreen Show(Action onActiveCallback)
	{
        LoadingScreen res = null;
        UISceneManager.Instance.AddScreen("Prefabs/Common/UI/LoadingScreen", new TransitionFade(), Daughters.CategoryEnum.Loading, go =>
        {
            res = go.GetComponent<LoadingScreen>();
            res.onActive = onActiveCallback;	// Active時にコールバック

            res.Setup();

        });
        // res is assigned only inside the spawn callback, so it is null here unless AddScreen runs
        // that callback before returning.
        return res;
	}

	#endregion

	#region public properties.

    public override string Name { get { return "LoadingScreen"; } }

	public override UISceneAttributes Attributes { get { return UISceneAttributes.None; } }

	#endregion

	public override void OnBackKey()
	{
		this.OnScreenTap();
	}

	public float ProgressMain
	{
		get
		{
			return this.progressbar.value; 
		}

		set
		{
			// Approximately skips assignments that would not visibly change the bar.
			if(Mathf.Approximately(value, this.progressbar.value) == false)
				this.progressbar.value = value;
		}
	}

	public void Setup()
	{
		this.tipCollider.enabled = false;
		availableTap = true;

		this.background.mainTexture = BackgroundImage ?? LoadTextureHelper.Get("ui-background.unity3d|bg-window-war",Category);

		this.ProgressMain = 0;
		this.timeTip = Time.time;
		this.tipDuration = Model.Instance.D.Constant.TIPS_DISPLAY_TIME;
		this.labelTip.text = Model.Instance.D.MiscServices.GetNextLoadingHint(); 
	}

	public void DebugAddTip(string str)
	{
	}

	public void DebugClickTip()
	{
	}

	/// <summary>
	/// ユーザーのタップFWからのハンドラ
	/// </summary>
	public void OnScreenTap()
	{
		this.UpdateTip();
	}
	#region UISceneNode implementation

	protected override void OnActive ()
	{
		if (this.onActive != null)
		{
			this.onActive();
			// Activeでコールバック呼ぶのは一回でいいしね。
			this.onActive = null;
		}
	}
	#endregion

	void OnEnable ()
	{
		NGUIToolsAOE.SetUnifiedAnchorsToZero(this.GetComponent<UIPanel>(), this.transform.root);
		this.timeTip = Time.time;
	}

	void OnDisable()
	{
		debugMode = false;
		// The static texture reference is dropped and unused assets are unloaded so the image can
		// be freed. This happens only when BackgroundImage was set.
		if (BackgroundImage != null)
		{
			this.background.mainTexture = null;
			BackgroundImage = null;
			Resources.UnloadUnusedAssets();
		}
	}

	void Update()
	{
		if ((Time.time - this.timeTip) > this.tipDuration)
		{
			this.UpdateTip();
		}
	}

	#region 内部メソッド

	void UpdateTip()
	{
		if (!availableTap) return;
		
		SoundManager.Instance.PlaySE("Play_UI_READ");
		// Resetting the timestamp restarts the automatic countdown after a tap. Calls from Update
		// during the fade return early at availableTap.
		this.timeTip = Time.time;
		availableTap = false;
		UIAnimationUtil.FadeOut(labelTip, 0.3f, 0, GoEaseType.Linear, () => {
			// tipsを更新
			labelTip.text = Model.Instance.D.MiscServices.GetNextLoadingHint (); 
			// フェードイン
			UIAnimationUtil.FadeIn(labelTip, 0.3f, 0, GoEaseType.Linear, () => {
				availableTap = true;
			});
		});
	}

	#endregion

	#region serialize

	[SerializeField] UITextureBackground background;
	[SerializeField] BoxCollider tipCollider;
	[SerializeField] UIProgressBar progressbar;
	[SerializeField] UILabel labelStatus;
	[SerializeField] UILabel labelTip;
	float timeTip;
	[SerializeField] private bool debugMode;

	#endregion

	Action onActive;
	bool availableTap;
    float tipDuration;
	readonly Queue<String> debugMessages = new Queue<string>(QueueCapacity);
}
