/*
 * Builds the home sub-menu dialog, which shows badges for unlockable technology, new heroes,
 * alliance posts, sales, secret boxes and unfinished tutorials, and opens other screens from its
 * buttons. Show first runs PreloadCommand behind a loading indicator, then adds the prefab screen,
 * passes it the effect loader that the command gathered, and calls Setup. Setup reads the model's
 * services once to set each badge, and spawns the sale belt effect from that loader. The click
 * handlers each open one screen or dialog, and the two target methods expose buttons for guidance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataModel;
using Sisters;
using Daughters;

public class HomeMenuDialog : UISceneNode, IGuideObjectiveNode
{
	public override string Name
	{
		get
		{
			return "CITY_SUB_MENU_TITLE_MENU";
		}
	}

	public override UISceneAttributes Attributes
	{
		get
		{
			return UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | UISceneAttributes.SubMenu;
		}
	}

	/// <summary>
	/// Assigned by Show from the finished PreloadCommand before Setup runs; Setup needs it to fetch
	/// the sale belt effect.
	/// </summary>
	public UIEffectLoader EfLoader { get; private set; }

	[SerializeField]
	private UITexture background;

	[SerializeField]
	private GameObject technologyUnlockableIcon;

	[SerializeField]
	private GameObject heroNewIcon;

	[SerializeField]
	private GameObject allianceNewIcon;

	[SerializeField]
	private UISprite secretBoxEventIcon;

	[SerializeField]
	private GameObject secretBoxPlayableIcon;

	[SerializeField]
	private UISprite compositionEventIcon;
    
	[SerializeField]
	private UISprite tutorialBadgeTechnology;

	[SerializeField]
	private UISprite tutorialBadgeGacha;

	[SerializeField]
	private UISprite tutorialBadgeDeck;

	[SerializeField]
	private UISprite tutorialBadgeEnchant;

	[SerializeField]
	private Transform ShopButtonTransform;

	[SerializeField]
	UIButtonAOE civilizationButton;

	[SerializeField]
	UIButtonAOE technologyButton;

	[SerializeField]
	UIButtonAOE gachaButton;

	[SerializeField]
	UIButtonAOE deckButton;

	[SerializeField]
	UIButtonAOE compositionButton;

	private EffectBase campaignBadge;

	private UILabel campaignLabel;

	public static void Show()
	{
		var comm = new PreloadCommand();

		// The callback adds the screen only after the loading indicator has processed the command,
		// so the loader is ready by the time Setup reads it.
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(comm, () =>
		{
			UISceneManager.Instance.AddScreen(
				"Prefabs/SceneHome/UI/HomeMenuDialog",
				new TransitionBottom(),
				Daughters.CategoryEnum.Common,
				go =>
				{
					var screen = go.GetComponent<HomeMenuDialog>();
					screen.EfLoader = comm.EfLoader;
					screen.Setup();
				});
		}, true);
	}

	private void Setup()
	{
		var fullName = Utility.GetAssetBundleName("ui-background.unity3d|bg-window-submenu");
		// A load request is queued only when the reservation fails and the bundle is known, so the
		// Get below can read the texture at once.
		if (!ResourceManager.ReserveIfContains("ui-background.unity3d|bg-window-submenu", null)
			&& ResourceManager.Contains(fullName))
		{
			ResourceManager.AddLoadRequest("ui-background.unity3d|bg-window-submenu", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
		}
		background.mainTexture = ResourceManager.Get<Texture2D>("ui-background.unity3d|bg-window-submenu", CategoryEnum.Default);

		technologyUnlockableIcon.SetActive(Model.Instance.D.City.TechnologyTree.HasAnyUnlockableTechnology());

		heroNewIcon.SetActive(Model.Instance.D.DeckService.HasNewHero());

		IAllianceService service = Model.Instance.D.AllianceService;
		var allianceNew = service.NewBbsPostCount;
		// Any positive count of new board posts shows the icon; zero hides it.
		allianceNewIcon.SetActive(0 < allianceNew);

		bool isSale = Model.Instance.D.ShopService.ExistsSaleShopCommodity();
		// The belt is spawned at most once per dialog; on later calls the null check skips this
		// block and the code below only toggles it on or off.
		if (isSale && campaignBadge == null)
		{
			campaignBadge = EfLoader.GetResource("Tmp/effect/ValueAnim/CampaignBelt");
			// The bottom anchor is tied to the button's top edge: the top sits at +6 and the
			// bottom at -26, giving a strip 32 units tall across the top of the button, widened 8
			// units to the left.
			campaignBadge.Spawn(
				transform,
				new List<NGUIToolsAOE.AnchorSetting>()
				{
					new NGUIToolsAOE.AnchorSetting(ShopButtonTransform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
					new NGUIToolsAOE.AnchorSetting(ShopButtonTransform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, -8),
					new NGUIToolsAOE.AnchorSetting(ShopButtonTransform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 6),
					new NGUIToolsAOE.AnchorSetting(ShopButtonTransform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Top, -26)
				});
			campaignBadge.SetDepth(12);

			campaignLabel = campaignBadge.Target.GetComponentInChildren<UILabel>();
			campaignLabel.text = DMUtility.GetDicMappedString("UI_SHOP_SUB_SALE");

			campaignBadge.Play("Highlight");
		}
		// Hides a belt spawned earlier when the sale has ended.
		if (campaignBadge != null)
		{
			campaignBadge.SetActive(isSale);
		}

		var isNotClearSecretBox = Model.Instance.D.TutorialService.IsNotClearSecretBox;
		var isNotClearEnchant = Model.Instance.D.TutorialService.IsNotClearEnchant;

		// While a tutorial is not cleared, its event icon stays off and the matching tutorial
		// badge below shows instead. For example, an uncleared secret box tutorial hides both
		// secret box icons and turns on the gacha badge.
		secretBoxEventIcon.enabled = !isNotClearSecretBox && Model.Instance.D.SecretBoxService.ExistsSpecialSecretBox();
		secretBoxPlayableIcon.SetActive(!isNotClearSecretBox && Model.Instance.D.SecretBoxService.ExistsPlayableSecretBox());
		compositionEventIcon.enabled = !isNotClearEnchant && Model.Instance.D.DeckService.IsEventOpen;

		tutorialBadgeTechnology.enabled = Model.Instance.D.TutorialService.IsNotClearTechnology;
		tutorialBadgeGacha.enabled = isNotClearSecretBox;
		tutorialBadgeDeck.enabled = Model.Instance.D.TutorialService.IsNotClearDeck;
		tutorialBadgeEnchant.enabled = isNotClearEnchant;

		// Removes the resources header after the badges are set.
		UISceneManager.Instance.ResourcesUI.RemoveHeader(false);
	}

	public void OnProfileClick()
	{
		Profile.Show(Model.Instance.D.PlayerService.ID, true, Profile.Mode.NORMAL, null, null);
	}

	public void OnHeroListClick()
	{
		HeroListScreen.ShowHeroList();
	}

	public void OnItemClick()
	{
		HomeHorizontalListUI.ShowItemList(false);
	}

	public void OnCivilizationClick()
	{
		UISceneManager.Instance.AddScreen("Prefabs/Civilization/CiviSelectUI", Daughters.CategoryEnum.Civilization, obj =>
		{
			var screen = obj.GetComponent<CivilizationUI>();
			screen.Init(CivilizationUIHelper.Trigger.InGame);
		});
	}

	public void OnTechnologyClick()
	{
		TechnologyTreeScreen.Show(new TransitionFade());
	}

	public void OnFacebookClick()
	{
		UISceneManager.Instance.AddScreen("Prefabs/Friend/FacebookFriendBase", Daughters.CategoryEnum.Friend, go =>
		{
			FacebookFriendBase screen = go.GetComponent<FacebookFriendBase>();

			bool isFacebook = Model.Instance.D.PlayerService.SnsType == SnsType.facebook;
			screen.Initialize(isFacebook);
		});
	}

	public void OnAllianceClick()
	{
		AllianceProfileCtrl.Show(null, true, true);
	}

	public void OnOfficialSiteClick()
	{
		UICommonDialog.Show(DMUtility.GetDicMappedString("HELP_DIALOG_OFFICIAL_WEB_CONFIRM_DES"), UICommonDialog.ButtonStyle.Negative, DMUtility.GetDicMappedString("HELP_DIALOG_OFFICIAL_WEB_CONFIRM_NO"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("HELP_DIALOG_OFFICIAL_WEB_CONFIRM_OK"), index =>
		{
			// Any result other than index 1 closes the dialog without opening the site.
			if (index != 1) return;
			Application.OpenURL("http://www.gamesite.example/");
		}, true, null);
	}

	public void OnCityClick()
	{
		// Pops screens back to the root, which leaves this menu and returns to the city.
		UISceneManager.Instance.RemoveUntilRoot(true, false);
	}
    
	private GameObject LoadResource(string name)
	{
		// Instantiates the prefab from Resources under the scene root, not under this dialog, then
		// zeroes its anchors against that root.
		var obj = NGUITools.AddChild(transform.root.gameObject, (GameObject)Resources.Load(name));
		NGUIToolsAOE.SetUnifiedAnchorsToZero(obj.GetComponent<UIWidget>(), this.transform.root);
		return obj;
	}

	public void OnHelpClick()
	{
		HelpMenuScreen.Show();
	}

	public void OnOptionClick()
	{
		UISceneManager.Instance.AddScreen("Prefabs/Option/OptionBase", Daughters.CategoryEnum.Option, null);
	}

	public void OnShopClick()
	{
		ShopBase.Show(new TransitionFade(), ShopBase.CategoryType.Sale, true, null);
	}

	public void OnSecretBoxClick()
	{
		SecretBoxScreen.Show();
	}

	public void OnDeckClick()
	{
		DeckScreen.Show(new TransitionFade(), DeckScreen.DeckScenarioType.Orgnize, null);
	}

	public void OnCompositionClick()
	{
		HeroListScreen.ShowEnchantHeroList();
	}

	/// <summary>
	/// The guide points only at the composition button, while GetTarget below returns the
	/// technology, gacha and deck buttons.
	/// </summary>
	public object GetGuideTarget()
	{
		return compositionButton;
	}

	public override object GetTarget()
	{
		return new List<object>()
		{
			technologyButton,
			gachaButton,
			deckButton,
		};
	}

	/// <summary>
	/// Preload step for the loading indicator: it reserves or requests the sale belt and loads the
	/// shop effects, and its isDone stays false until the loader callback has run.
	/// </summary>
	private class PreloadCommand : ILoadingIndicatorCommand
	{
		public UIEffectLoader EfLoader { get; private set; }

		/// <summary>
		/// Ready only when the two counters match and the loader set by the EffectManager callback
		/// reports that it is loaded.
		/// </summary>
		public bool isDone { get { return this.required == done && EfLoader != null && EfLoader.IsLoaded; } }

		private int required;
		private int done = 0;

		public void Process()
		{
			// Reserves the belt if it is already present and otherwise queues a synchronous load,
			// so the belt is available when Setup spawns it.
			if (!ResourceManager.ReserveIfContains("Tmp/effect/ValueAnim/CampaignBelt", null))
			{
				ResourceManager.AddLoadRequest("Tmp/effect/ValueAnim/CampaignBelt", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
			}

			// Loads the shop's effect paths; the callback stores the loader that isDone polls and
			// that Show later hands to the screen.
			EffectManager.Instance.Load(ShopBase.EfPaths, CategoryEnum.Common, loader =>
			{
				this.EfLoader = loader;
			});
		}
	}
}
