/*
 * Shows the async battle tutorial overlay, which has a title effect, an unlock background and a
 * tap-to-close button. Show first runs PreloadCommand behind the loading indicator so the
 * background texture can be loaded. It then adds the screen prefab and calls Setup, which spawns
 * and prepares the title effect and applies the texture. OnActive wraps the spawned effect and
 * plays it, and Update and LateUpdate drive it each frame. A tap or the back key skips the effect,
 * removes the screen and runs the stored callback once. OnUnspawn releases the effect object and
 * calls ClearAsyncBattleTutorialDisplay on the battle service.
 */
using UnityEngine;

using Sisters;

public class AsyncBattleTutorialUI : UISceneNode
{
	public override UISceneAttributes Attributes { get { return UISceneAttributes.Overlay; } }

	[SerializeField]
	private UIButtonAOE tapButton;

	[SerializeField]
	private UILabel tapButtonLabel;	// タップキーの表示

	[SerializeField]
	private UITexture unlockBackground;

	// 文字列情報
	[SerializeField]
	private UILabel textAreaLabel;

	[SerializeField]
	private Transform windowTitleParent;

	private GameObject titleEffectGO;

	private EffectBase titleEffect = null;

	private System.Action endCallback = null;

	public static void Show(System.Action callback)
	{
		PreloadCommand cmd = new PreloadCommand();
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(cmd, () =>
				{
					UISceneManager.Instance.AddScreen("Prefabs/WorldMap/AsyncBattleTutorialUI", new TransitionOverlayFade(), Daughters.CategoryEnum.PreBattle, (go) =>
						{
							go.GetComponent<AsyncBattleTutorialUI>().Setup(callback);
						});
				}, true);
	}

	private void Update()
	{
		// titleEffect stays null until OnActive creates it, so frames before activation do nothing
		// here.
		if (this.titleEffect == null)
			return;

		this.titleEffect.Update();
	}

	private void LateUpdate()
	{
		if (this.titleEffect == null)
			return;

		this.titleEffect.LateUpdate();
	}

	public void OnScreenTapped()
	{
		// Expects OnActive to have already created titleEffect before a tap arrives.
		this.titleEffect.Skip();
		UISceneManager.Instance.RemoveScreen(false);
		if (this.endCallback != null)
		{
			this.endCallback();
			// The callback is cleared after it runs, so a later tap or back key does not call it a
			// second time.
			this.endCallback = null;
		}
	}

	public override void OnBackKey()
	{
		this.OnScreenTapped();
	}

	public override void OnUnspawn()
	{
		ResourceManager.Unspawn(titleEffectGO);

		Model.Instance.D.BattleService.ClearAsyncBattleTutorialDisplay();
		base.OnUnspawn();
	}

	protected override void OnActive()
	{
		base.OnActive();
		this.titleEffect = new AlreadyExistEffect(this.titleEffectGO);
		this.titleEffect.Play("bt009_anim");
	}

	private class PreloadCommand : ILoadingIndicatorCommand
	{
		const string ResourcePath = "ui-bg-conquest-unlock.unity3d|ui-bg-conquest-unlock";
		int required = 0;
		int done = 0;

		public bool isDone
		{
			get
			{
				// Both counters start at zero, so when Process queues nothing, isDone is true
				// right away.
				return this.required == this.done;
			}
		}

		public void Process()
		{
			// When ReserveIfContains returns true, nothing is queued and required stays 0.
			if (ResourceManager.ReserveIfContains(ResourcePath))
				return;

			this.required++;
			ResourceManager.AddLoadRequest<Texture2D>(ResourcePath, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, (type, name) =>
				{
					this.done++;
				});
		}
	}

	private void Setup(System.Action callback)
	{
		this.endCallback = callback;

		this.titleEffectGO = null;
		this.titleEffectGO = ResourceManager.Spawn("Effects/Battle/bt009/bt009_prefab", this.windowTitleParent, Daughters.CategoryEnum.PreBattle, false);
		// Passing true also collects labels on inactive children, so every label in the effect
		// gets the font and localization key.
		UILabel[] uiLabels = this.titleEffectGO.GetComponentsInChildren<UILabel>(true);
		foreach (var label in uiLabels)
		{
			UILabelAOE uILabel = label.GetComponent<UILabelAOE>();
			if (uILabel == null)
				uILabel = label.gameObject.AddComponent<UILabelAOE>();
			uILabel.useDLFont = true;
			uILabel.FontSize = UILabelAOE.FontSizeType.BattleLarge;

			UILocalizeAOE uiLocalizeAOE = label.GetComponent<UILocalizeAOE>();
			if (uiLocalizeAOE == null)
				uiLocalizeAOE = label.gameObject.AddComponent<UILocalizeAOE>();
			uiLocalizeAOE.Key = "CONQUEST_UNLOCK_TITLE";
		}

		UISprite[] uiSprites = this.titleEffectGO.GetComponentsInChildren<UISprite>(true);
		foreach (var sprite in uiSprites)
		{
			sprite.ResetAnchors();
		}
		// The effect is left inactive here, and OnActive later hands this object to
		// AlreadyExistEffect to play "bt009_anim".
		this.titleEffectGO.SetActive(false);

		titleEffectGO.transform.localPosition = Vector3.zero;

		this.tapButton.isEnabled = true;
		this.tapButton.enabled = true;
		// This is the same path that PreloadCommand requested, so Show has run the load step
		// before this lookup.
		Texture2D tex = ResourceManager.Get<Texture2D>("ui-bg-conquest-unlock.unity3d|ui-bg-conquest-unlock", Daughters.CategoryEnum.PreBattle);
		this.unlockBackground.mainTexture = tex;

		SoundManager.Instance.PlaySE("Play_UI_OPEN_ASYNCHRONOUS");
	}
}
