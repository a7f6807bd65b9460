/*
 * Dialog with a single toggle for remote push notifications. SetUp and OnShowing both read the
 * value from the player service, and OnShowing also snaps the tween to match. Nothing is saved
 * until OK or back, which sends the value to the option service, mirrors it onto the client object
 * column in a callback, and closes the dialog.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class PushNotificationSettingDialog : UISceneNode
{
	[SerializeField]
	private UIToggle remotePushToggle;

	[SerializeField]
	private UIPlayTween remotePushTween;

	public override UISceneAttributes Attributes
	{
		get
		{
			return UISceneAttributes.StrongDialog;
		}
	}

	public static void Show()
	{
		UISceneManager.Instance.AddScreen("Prefabs/Option/PushNoticeSettingDialog", new TransitionDialog(), Daughters.CategoryEnum.Option, go =>
		{
			var dialog = go.GetComponent<PushNotificationSettingDialog>();
			dialog.SetUp();
		});
	}

	void SetUp()
	{
		remotePushToggle.value = Model.Instance.D.PlayerService.RemotePushOn;
	}

	public override void OnBackKey()
	{
		// Back saves the current toggle value just like OK, rather than discarding it.
		OKButtonClick();
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		SetupToggle(remotePushToggle, remotePushTween, Model.Instance.D.PlayerService.RemotePushOn);
	}

	private void SetupToggle(UIToggle toggle, UIPlayTween tween, bool flg)
	{
		toggle.value = flg;
		if (toggle.value) 
		{
			tween.playDirection = AnimationOrTween.Direction.Forward;
		} 
		else 
		{
			tween.playDirection = AnimationOrTween.Direction.Reverse;
		}
		tween.Play(true);
		tween.playDirection = AnimationOrTween.Direction.Toggle;
	}

	public void OnChangeToggle()
	{
		// A toggle change only plays a sound; the value is read when OK is pressed.
		SoundManager.Instance.PlaySE("Play_UI_TOGGLE");
	}

	public void OKButtonClick()
	{
		var isRemotePush = remotePushToggle.value;
		// The screen is removed at once, without waiting for the save; the captured isRemotePush
		// keeps the callback's value fixed.
		Model.Instance.D.OptionService.SetRemotePushNotification(isRemotePush, null, null, () =>
		{
			Game.Instance.AoeClientObject.UpdateParseColumn(ClientObject.ParseColumn.isPushNotificationEnabled, isRemotePush);
		});
		UISceneManager.Instance.RemoveScreen();
	}
}
