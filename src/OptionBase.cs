/*
 * Options screen that ties toggles for music, sound effects, voice and the platform game-service
 * link to stored device and social-service state. Each time the screen shows, Setup copies stored
 * values into the toggles and snaps their tweens to match. Toggle handlers write back to
 * DeviceInfo and SoundManager only while the node is Active, so change events fired in any other
 * state are ignored. The game-service toggle starts an asynchronous link or unlink, guarded by a
 * busy flag, and its callback resyncs the toggle, the tween and the achievement button from the
 * service's real state.
 */
using Jackpot;
using Jackpot.Social.GameService;
using UnityEngine;

public class OptionBase : UISceneNode
{
	[SerializeField]
	private UIToggle bgmToggle;
	[SerializeField]
	private UIPlayTween bgmTween;

	[SerializeField]
	private UIToggle seToggle;
	[SerializeField]
	private UIPlayTween seTween;

	[SerializeField]
	private UIToggle voiceToggle;
	[SerializeField]
	private UIPlayTween voiceTween;

	[SerializeField]
	private UIToggle facebookToggle;
	[SerializeField]
	private UIPlayTween facebookTween;

	[SerializeField]
	private GameObject googlePlayArea;

	[SerializeField]
	private UIToggle googlePlayToggle;

	[SerializeField]
	private UIPlayTween googlePlayTween;

	[SerializeField]
	private UIButtonAOE googlePlayAchievementBtn;

	/// <summary>
	/// Set while a link or unlink request is in flight, so further toggle events are ignored until
	/// the callback clears it.
	/// </summary>
	private bool isGooglePlayChanging = false;

	/// <summary>
	/// Marks that the achievements window was opened, so the sign-in state is checked again when
	/// the app resumes.
	/// </summary>
	private bool openGpgsWindow;

	public override string Name
	{
		get
		{
			return "OPTION_MAIN_TITLE";
		}
	}

	public override UISceneAttributes Attributes
	{
		get
		{
			return UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame | UISceneAttributes.SubRoot;
		}
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		Setup();
	}

	private void Setup()
	{
		SetupToggle(bgmToggle, bgmTween, DeviceInfo.Instance.CanPlayBgm);
		SetupToggle(seToggle, seTween, DeviceInfo.Instance.CanPlaySe);
		SetupToggle(voiceToggle, voiceTween, DeviceInfo.Instance.CanPlayVoice);
		googlePlayArea.SetActive(true);
		var isGameServiceLinked = SocialServiceManager.PlatformGameService.IsPersonDataLinked;
		SetupToggle(googlePlayToggle, googlePlayTween, isGameServiceLinked);
		googlePlayAchievementBtn.isEnabled = isGameServiceLinked;
		googlePlayAchievementBtn.SetBrightnessImmediate(isGameServiceLinked);
	}

	/// <summary>
	/// The tween is played in the direction matching the value, then set to Toggle so later taps
	/// flip it back and forth.
	/// </summary>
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

	public void OnBgmChange()
	{
		if (Status == BasicUIState.Active)
		{
			SoundManager.Instance.PlaySE("Play_UI_TOGGLE");
			DeviceInfo.Instance.CanPlayBgm = bgmToggle.value;
			if (bgmToggle.value)
			{
				// Volume is all-or-nothing: 100 when on and 0 when off.
				SoundManager.Instance.SetBGMVolume(100f);
			} 
			else 
			{
				SoundManager.Instance.SetBGMVolume(0f);
			}
		}
	}

	public void OnSeChange()
	{
		if (Status == BasicUIState.Active)
		{
			SoundManager.Instance.PlaySE("Play_UI_TOGGLE");
			DeviceInfo.Instance.CanPlaySe = seToggle.value;
			if (seToggle.value)
			{
				SoundManager.Instance.SetSEVolume(100f);
			} 
			else 
			{
				SoundManager.Instance.SetSEVolume(0f);
			}
		}
	}

	public void OnVoiceChange()
	{
		if (Status == BasicUIState.Active)
		{
			SoundManager.Instance.PlaySE("Play_UI_TOGGLE");
			DeviceInfo.Instance.CanPlayVoice = voiceToggle.value;
			if (voiceToggle.value)
			{
				SoundManager.Instance.SetVoiceVolume(100f);
			} 
			else 
			{
				SoundManager.Instance.SetVoiceVolume(0f);
			}
		}
	}

	public void OnFacebookChange()
	{
		if (Status == BasicUIState.Active)
		{
			SoundManager.Instance.PlaySE ("Play_UI_TOGGLE");
			Model.Instance.D.OptionService.SetConnectFacebook(facebookToggle.value);
		}
	}

	public void OnGooglePlayChange()
	{
		if (Status == BasicUIState.Active && !isGooglePlayChanging)
		{
			isGooglePlayChanging = true;
			SoundManager.Instance.PlaySE ("Play_UI_TOGGLE");
			// The action follows the service's current link state, not the toggle value.
			if (SocialServiceManager.PlatformGameService.IsPersonDataLinked)
			{
				SocialServiceManager.PlatformGameService.Unlink(OnGooglePlayChangeCallback);
			}
			else
			{
				SocialServiceManager.PlatformGameService.Authenticate(OnGooglePlayChangeCallback, null, true);
			}
		}
	}

	private void OnGooglePlayChangeCallback()
	{
		Jackpot.Logger.Get<OptionBase>().Debug($"### {SocialServiceManager.PlatformGameService.IsPersonDataLinked}");
		var isLink = SocialServiceManager.PlatformGameService.IsPersonDataLinked;
		// The toggle is forced to the real link state, so a failed Authenticate leaves it off.
		googlePlayToggle.value = isLink;
		googlePlayTween.playDirection = isLink ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;
		googlePlayTween.Play(true);
		googlePlayAchievementBtn.isEnabled = isLink;
		googlePlayAchievementBtn.bright = isLink;
		isGooglePlayChanging = false;
	}

	public void OnGooglePlayAchievement()
	{
		// Achievements only open on Android; on other platforms the tap does nothing.
		if (Jackpot.Platform.IsAndroid())
		{
			openGpgsWindow = true;
			PlatformGameService.Instance.ShowAchievements();
		}
	}

	/// <summary>
	/// On resume after the achievements window, if the player is no longer signed in,
	/// OnGooglePlayChange runs. While still linked, that unlinks, but only if the screen is Active
	/// and no change is already pending.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			if (openGpgsWindow)
			{
				openGpgsWindow = false;
				if (!SocialServiceManager.PlatformGameService.IsSignedIn)
				{
					OnGooglePlayChange();
				}
			}
		}
	}

	public void OnPushNotificationClick()
	{
		PushNotificationSettingDialog.Show();
	}

	public void OnChangeLanguageClick()
	{
		LanguageSelectDialog.Show();
	}

	public void OnGraphicsQualitySettingClick()
	{
		GraphicsQualitySettingDialog.Show(false);
	}
}
