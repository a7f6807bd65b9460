/*
 * Drives the battle screen's bottom bar. It spawns a name window and a hero window on the SubUI
 * layer through BattleUIController. It then enables or disables the build, focus, all-AI and auto
 * buttons as the battle moves through its phases. Initialize must run first: it sets Instance if
 * none exists, spawns each window once, and leaves the buttons disabled until BattleStart.
 * Clicking the auto button toggles the player battalion's auto mode and flips the other buttons
 * with it. OnDisable returns the pooled windows, so the next Initialize spawns fresh ones.
 */
using UnityEngine;
using BattleModel;

namespace Battle.UI
{
	public class BattleUIFooter : MonoBehaviour
	{
		public static BattleUIFooter Instance { get; private set; }

		BattleUINameWindow NameWindow;
		BattleUIHeroWindow HeroWindow;

		[SerializeField] private UIButtonAOE buildButton			= null;
		[SerializeField] private UIButtonAOE changeFocusButton		= null;
		[SerializeField] private UIButtonAOE allChangeAIButton		= null;
		[SerializeField] private UIButtonAOE autoChangeButton		= null;
		[SerializeField] private UILabel autoButtonLabel			= null;
		[SerializeField] private UISprite[] autoButtonImgs			= null;
		[SerializeField] private	GameObject	speedUpButtonRoot	= null;
		[SerializeField]	private UILabel speedLabel				= null;

		private static readonly string autoOnUIKey	= "BATTLE_AI_AUTO_ON";
		private static readonly string autoOffUIKey	= "BATTLE_AI_AUTO_OFF";


		private Battalion playerBattalion;
		private int speedUpCount = 0;

		public UIButtonAOE BuildButton {
			get { return buildButton; }
		}

		public void Initialize()
		{
			// Only the first footer to initialize becomes Instance; later footers leave it
			// pointing at the first.
			if (Instance == null) {
				Instance = this;
			}

			if (NameWindow == null) {
				GameObject go = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/BattleUINameWindow", BattleUIController.BattleUILayer.SubUI);
				NameWindow = go.GetComponent<BattleUINameWindow>();

				NameWindow.Initialize(transform);
			}
			if (HeroWindow == null) {
				GameObject go = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/BattleUIHeroWindow", BattleUIController.BattleUILayer.SubUI);
				HeroWindow = go.GetComponent<BattleUIHeroWindow>();

				HeroWindow.Initialize(transform);
			}

			buildButton.isEnabled = false;
			buildButton.SetBrightnessImmediate(true);
			changeFocusButton.isEnabled = false;
			allChangeAIButton.isEnabled = false;

			// Clearing removes whatever click handlers the prefab carried, so a click on this
			// button runs only OnClickAllChangeAIButton.
			UIButtonEvent allChangeAIButtonEvent = allChangeAIButton.GetComponent<UIButtonEvent>();
			if (allChangeAIButtonEvent != null) {
				if (allChangeAIButtonEvent.onClick != null) {
					allChangeAIButtonEvent.onClick.Clear();
				}
				EventDelegate.Add(allChangeAIButtonEvent.onClick, OnClickAllChangeAIButton);
			}

			autoChangeButton.isEnabled = false;
			// Index 0 is the image shown while auto is on and index 1 while it is off, matching
			// OnClickAutoButton, so the array needs at least two entries.
			autoButtonImgs[0].cachedGameObject.SetActive(false);
			autoButtonImgs[1].cachedGameObject.SetActive(true);
			autoButtonLabel.text = DMUtility.GetDicMappedString(autoOffUIKey);
			// The auto button is visible only when the battle condition allows auto mode;
			// BattleStart enables it either way.
			autoChangeButton.gameObject.SetActive(DataModel.BattleCondition.EnableAutoMode);

			// Cleared so OnClickAutoButton looks the battalion up again for this battle.
			playerBattalion = null;

			speedUpButtonRoot.SetActive(false);
		}

		public void ShowNameWindow(BattleBasicModel model)
		{
			// Player-group heroes get the hero window; every other model goes to the name window,
			// including non-hero models, for which the cast yields null.
			BattleHeroModel m = model as BattleHeroModel;
			if (m != null && m.IsPlayerGroup()) {
				HeroWindow.Show(m);
			}
			else {
				NameWindow.Show(model);
			}
		}

		public void HideFooterWindow()
		{
			HideNameWindow();
			HideSkillWindow();
		}

		public void BattleStart()
		{
			var buildableBuildingDict = DataModel.BattleCondition.MyArmy.BuildableBuildingDict;
			// Build is usable only if the army has at least one buildable building; an empty
			// dictionary leaves the button disabled and dimmed.
			var isEnableBuild = buildableBuildingDict.Count > 0;
			buildButton.isEnabled = isEnableBuild;
			buildButton.SetBrightnessImmediate(isEnableBuild);
			changeFocusButton.isEnabled = true;
			autoChangeButton.isEnabled = true;
			allChangeAIButton.isEnabled = true;
		}

		public void BattleEnd()
		{
			buildButton.isEnabled = false;
			changeFocusButton.isEnabled = false;
			autoChangeButton.isEnabled = false;
			allChangeAIButton.isEnabled = false;
			speedUpButtonRoot.SetActive(false);
			speedUpCount = 0;
		}

		public void OnClickAutoButton()
		{
			// The battalion is fetched on the first click; if the lookup still fails, the click
			// does nothing.
			if (playerBattalion == null) {
				playerBattalion = Battalion.Get(DataModel.BattleCondition.MyArmy.GroupID);
			}
			if (playerBattalion == null) {
				return;
			}

			// IsAutoMode still holds the old state here, so each branch draws the state after the
			// toggle below: currently on shows the off image and label, and currently off shows
			// the on ones.
			if (Battalion.IsAutoMode) {
				autoButtonImgs[0].cachedGameObject.SetActive(false);
				autoButtonImgs[1].cachedGameObject.SetActive(true);
				autoButtonLabel.text = DMUtility.GetDicMappedString(autoOffUIKey);
			}
			else {
				autoButtonImgs[0].cachedGameObject.SetActive(true);
				autoButtonImgs[1].cachedGameObject.SetActive(false);
				autoButtonLabel.text = DMUtility.GetDicMappedString(autoOnUIKey);
			}

			if (RingMenuBase.Current != null) {
				RingMenuBase.Current.Close();
			}

			// Manual buttons follow the old state: leaving auto (IsAutoMode true) enables them,
			// while entering auto (false) disables and dims them. The toggle must come after these
			// lines, or this would invert.
			var isEnable = Battalion.IsAutoMode;
			changeFocusButton.SetBrightnessImmediate(isEnable);
			changeFocusButton.isEnabled = isEnable;
			buildButton.SetBrightnessImmediate(isEnable);
			buildButton.isEnabled = isEnable;
			allChangeAIButton.SetBrightnessImmediate(isEnable);
			allChangeAIButton.isEnabled = isEnable;

			// After flipping auto mode, the all-AI popup is closed because its button may just
			// have been disabled.
			playerBattalion.ChangeAutoMode(!Battalion.IsAutoMode);
			BattleUIAllChangelAI.Hide();

			this.speedUpCount = 0;
		}

		public void OnClickAllChangeAIButton()
		{
			if (BattleUIAllChangelAI.IsShow) {
				BattleUIAllChangelAI.Hide();
			}
			else {
				BattleUIAllChangelAI.Show(allChangeAIButton.gameObject);
			}
		}

		/// <summary>
		/// Cycles speedUpCount through 0, 1, 2, so a third click returns it to 0.
		/// </summary>
		public void OnClickSpeedUp()
		{
			speedUpCount++;
			if (speedUpCount == 3) {
				speedUpCount = 0;
			}
		}
		void HideNameWindow()
		{
			NameWindow.Hide();
		}

		void HideSkillWindow()
		{
			HeroWindow.Hide();
		}

		/// <summary>
		/// Count 0 gives x1 with sound at 100; count 1 gives x2 and count 2 gives x3, with sound at
		/// 0. SE and voice volumes change only where the device allows that sound.
		/// </summary>
		void ChangeTimeScale()
		{
			speedLabel.text = "x" + (this.speedUpCount + 1);
			Time.timeScale = this.speedUpCount + 1;

			float volume = this.speedUpCount == 0 ? 100f : 0f;

			if (DeviceInfo.Instance.CanPlaySe) {
				SoundManager.Instance.SetSEVolume(volume);
			}
			if (DeviceInfo.Instance.CanPlayVoice) {
				SoundManager.Instance.SetVoiceVolume(volume);
			}
		}

		void OnDisable()
		{
			// A null NameWindow means Initialize never ran or OnDisable already cleared it.
			if (NameWindow == null) {
				return;
			}

			// Only pooled, still-active windows are unspawned, but the field is nulled either way
			// so the next Initialize spawns a new one.
			if (ResourceManager.IsPoolManaged(NameWindow.gameObject) && NameWindow.gameObject.activeSelf) {
				ResourceManager.Unspawn(NameWindow.gameObject);
			}
			NameWindow = null;

			if (HeroWindow == null) {
				return;
			}

			if (ResourceManager.IsPoolManaged(HeroWindow.gameObject) && HeroWindow.gameObject.activeSelf) {
				ResourceManager.Unspawn(HeroWindow.gameObject);
			}
			HeroWindow = null;
		}
	}
}
