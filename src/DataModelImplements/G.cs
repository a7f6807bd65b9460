/*
 * Holds the application's shared instances in public static fields: model services, master-data
 * repositories, remote service clients, social and purchase remotes, and the API connection. Other
 * code reads and writes these slots directly. SqliteMasterLoader fills the repository slots, and
 * the event classes call services such as city, playerCivilization and battleRobService. Clear
 * nulls the slots it lists, and CallAPI forwards a web API request through connection, so
 * connection must be set before CallAPI runs.
 */
using System.Collections.Generic;

using DataStorage;
using DataModelRemote;
using Sisters;
using System;

namespace DataModelImplements
{
	/// <summary>
	/// Static container.
	/// </summary>
    public class G
    {
		// PUBLIC -------------
		// IClock
		public static IClock Clock;
		// Model Classes
		public static DataModel.DataModelComposition composition;
		/// <summary>
		/// Model services: the event classes read and save through several of these, and each call
		/// uses whatever instance is stored at that moment.
		/// </summary>
		public static PlayerService playerService;
		/// <summary>
		/// AgeEvolveEvent reads the current civilization ID, the player civilization and the
		/// building list from here.
		/// </summary>
		public static City city;
		/// <summary>
		/// Save target for AgeEvolveEvent, CivilizationEvent and SnsEvent, each of which passes
		/// itself to Save.
		/// </summary>
		public static PlayerCivilization playerCivilization;
		public static TechnologyTree technologyTree;
		public static DeckService deckService;
		public static ItemService itemService;
		public static ShopService shopService;
		public static FriendService friendService;
		/// <summary>
		/// BattleResultEvent saves itself here.
		/// </summary>
		public static BattleService battleSrvc;
		public static PersonDataService personDataService;
		/// <summary>
		/// RewardCountEvent compares this service's LastFetchTime with its own timestamp.
		/// </summary>
		public static RewardService rewardService;
		public static HelpService helpService;
		/// <summary>
		/// DataTransferEvent saves itself here.
		/// </summary>
		public static AccountService accountService;
		public static AllianceService allianceService;
		public static PurchaseService purchaseService;
		/// <summary>
		/// InformationCountEvent compares LastFetchInformationTime with its own timestamp.
		/// </summary>
		public static NewsService newsService;
		public static CampaignService campaignService;
		/// <summary>
		/// NavigationEvent saves itself here.
		/// </summary>
		public static NavigationService navigationService;
		public static SecretBoxService secretBoxService;
		public static OtherPlayerService otherPlayerService;
		/// <summary>
		/// ObjectiveCountEvent reads LastFetchTime here and saves itself.
		/// </summary>
		public static ObjectiveService objectiveService;
		public static LevelUpService levelUpService;
		public static OptionService optionService;
		public static CommandQueue commandQueue;
		/// <summary>
		/// Both LoginBonusEvent and LoginNewsEvent save themselves here.
		/// </summary>
		public static LoginBonusService loginBonusService;
		public static SnsPostService snsPostService;
		public static ReviewRequest reviewRequest;
		public static DataModel.MiscServices miscServices;
		/// <summary>
		/// Save target for the information count, reward count, maintenance and review events.
		/// </summary>
		public static NotificationService notificationService;
		public static TireService tireServices;
		public static TextService textService;
		public static InquiryService inquiryService;
		/// <summary>
		/// ObjectiveCountEvent skips its badge update while an objective easy tutorial list exists
		/// here.
		/// </summary>
		public static TutorialService tutorialService;
		public static DataLinkService dataLinkService;
		/// <summary>
		/// Shared by the battle-rob cut-in, time-up and result events, which set and read its
		/// encounter and lose-event flags.
		/// </summary>
		public static BattleRobService battleRobService;

		// Platform depended modules
		public static DataModel.IPlatformAchievementService platformAchievementService;
		/// <summary>
		/// Master-data repositories, which SqliteMasterLoader.Load assigns to SQLite
		/// implementations over a single connection.
		/// </summary>
		public static IUnitMasterRepository unitMRepos;
		/// <summary>
		/// AgeEvolveEvent looks up building graphics by class ID and age here.
		/// </summary>
		public static IBuildingMasterRepository buildingMRepos;
		public static ITechnologyMasterRepository technologyMRepos;
		public static IDeckServiceMasterRepository deckMRepos;
		public static IItemMasterRepository itemMRepos;
		public static IShopMasterRepository shopMRepos;
		public static IHelpMasterRepository helpMRepos;
		public static IAsyncBattleMasterData battleMRepos;
		public static IBattleRobMasterData battleRobMRepos;
		public static IPurchaseMasterRepository purchaseMRepos;
		public static ICampaignMasterRepository campaignMRepos;
		public static IAllianceMasterRepository allianceMRepos;
		public static ICountryMasterRepository countryMRepos;
		public static IGameElementDictionary gameElementDictionary;
		public static IConstantMasterRepository constant;
		public static IParameterMasterRepository parameter;
		public static IParameterOverrideMasterRepository parameterOverride;
		/// <summary>
		/// Assigned in SqliteMasterLoader.Preload instead of Load.
		/// </summary>
		public static IUIDicMapping uiDicMapping;
		public static IMessageLoadingScreenMasterRepository messageLoadingScreen;
		public static ITopMessageMasterRepository topMessageMRepos;
		public static IPlayerMasterRepository playerMRepos;
		public static IObjectiveMasterRepository objectiveMRepos;
		public static ISecretBoxMasterRepository secretboxMRepos;
		public static ISnsShareWordMasterRepository snsShareWordMRepos;
		public static INgWordMasterRepository ngWordMRepos;
		public static ITireMasterRepository tireMRepos;
		/// <summary>
		/// Built with a platform code in Load; SqliteMasterLoader.GetTemporarySoundMasterConnector
		/// returns a separate instance that is not stored here.
		/// </summary>
		public static ISoundMasterRepository soundMRepos;
		public static ITutorialMasterRepository tutorialMRepos;
		/// <summary>
		/// Assigned in Preload together with uiDicMapping.
		/// </summary>
		public static IAssetBundleRepository assetbundleMRepos;
		public static IMotionMasterRepository motionEventMRepos;
		public static IAchievementMasterRepository achievementMRepos;

		/// <summary>
		/// Remote service clients, typed by interface.
		/// </summary>
		public static IDeckServiceRemote deckServiceRemote;
		public static IAllianceServiceRemote allianceServiceRemote;
		public static IAccountServiceRemote accountServiceRemote;
		/// <summary>
		/// AgeEvolveEvent calls Save on this and continues its sequence from the completion
		/// callback.
		/// </summary>
		public static IInteriorServiceRemote interiorServiceRemote;
		public static IRewardServiceRemote rewardServiceRemote;
		public static IPlayerServiceRemote playerServiceRemote;
		public static IFriendServiceRemote friendServiceRemote;
		public static IBattleServiceRemote battleServiceRemote;
		public static IBattleRobServiceRemote battleRobServiceRemote;
		public static IShopServiceRemote shopServiceRemote;

		/// <summary>
		/// Three social API remotes sharing one interface type.
		/// </summary>
		public static ISnsApiRemote facebookApiRemote;
		public static ISnsApiRemote googlePlusApiRemote;
		public static ISnsApiRemote twitterApiRemote;
		public static IApplePurchaseServiceRemote applePurchaseServiceRemote;

		public static IGooglePurchaseServiceRemote googlePurchaseServiceRemote;

		public static INewsServiceRemote newsServiceRemote;
		public static ICampaignServiceRemote campaignServiceRemote;
		public static ISecretBoxServiceRemote secretBoxServiceRemote;
		public static IObjectiveServiceRemote objectiveServiceRemote;
		public static ILoginBonusServiceRemote loginBonusServiceRemote;
		public static ITireServiceRemote tireServiceRemote;
		public static IDataLinkServiceRemote dataLinkServiceRemote;

		/// <summary>
		/// The connection CallAPI forwards through; if it is null, CallAPI throws a
		/// NullReferenceException.
		/// </summary>
		public static IAPIServerConnection connection;


		/// <summary>
		/// Nulls the static slots listed below, so later code sees no instance until they are
		/// assigned again.
		/// </summary>
		public static void Clear()
		{
			Clock = null;
			composition = null;
			playerService = null;
			city = null;
			deckService = null;
			itemService = null;
			shopService = null;
			friendService = null;
			battleSrvc = null;
			personDataService = null;
			rewardService = null;
			helpService = null;
			accountService = null;
			allianceService = null;
			purchaseService = null;
			newsService = null;
			campaignService = null;
			navigationService = null;
			secretBoxService = null;
			otherPlayerService = null;
			objectiveService = null;
			levelUpService = null;
			optionService = null;
			loginBonusService = null;
			snsPostService = null;
			reviewRequest = null;
			miscServices = null;
			notificationService = null;
			tireServices = null;
			textService = null;
			inquiryService = null;
			tutorialService = null;
			battleRobService = null;

			unitMRepos = null;
			buildingMRepos = null;
			technologyMRepos = null;
			deckMRepos = null;
			itemMRepos = null;
			shopMRepos = null;
			helpMRepos = null;
			battleMRepos = null;
			purchaseMRepos = null;
			campaignMRepos = null;
			allianceMRepos = null;
			countryMRepos = null;
			gameElementDictionary = null;
			constant = null;
			parameter = null;
			parameterOverride = null;
			uiDicMapping = null;
			messageLoadingScreen = null;
			topMessageMRepos = null;
			playerMRepos = null;
			objectiveMRepos = null;
			secretboxMRepos = null;
			snsShareWordMRepos = null;
			ngWordMRepos = null;
			tireMRepos = null; 
			soundMRepos = null;
			tutorialMRepos = null;
			assetbundleMRepos = null;
			motionEventMRepos = null;
			achievementMRepos = null;
			
			deckServiceRemote = null;
			allianceServiceRemote = null;
			accountServiceRemote = null;
			interiorServiceRemote = null;
			rewardServiceRemote = null;
			playerServiceRemote = null;
			friendServiceRemote = null;
			battleServiceRemote = null;
			shopServiceRemote = null;

			facebookApiRemote = null;
			googlePlusApiRemote = null;
			twitterApiRemote = null;
			applePurchaseServiceRemote = null;
			googlePurchaseServiceRemote = null;
			
			newsServiceRemote = null;
			campaignServiceRemote = null;
			secretBoxServiceRemote = null;
			objectiveServiceRemote = null;
			loginBonusServiceRemote = null;
			tireServiceRemote = null;
			
			platformAchievementService = null;
			
			connection = null;
		}

		/// <summary>
		/// WebAPIを叩く
		/// </summary>
		/// <param name="apipath">API path.</param>
		/// <param name="payload">Payload.</param>
		/// <param name="callback">Callback.</param>
		/// <param name="errorCallback">Error callback.</param>
		/// <param name="secure">If set to <c>true</c>, request packet will be encoded.</param>
		public static void CallAPI(string apipath, Dictionary<string, string> payload, 
		                           Action<Dictionary<string, object>> callback,
		                           Dictionary<ErrorCode, Action> errorCallback = null,
		                           bool secure = false,
		                           bool syncTime = false,
		                           bool useHttpPost = true)
		{
			// Forwards apipath, payload, both callbacks, secure and syncTime to connection.Call,
			// adding two fixed trailing arguments. The success callback takes the response
			// dictionary, and errorCallback maps error codes to handlers.
			connection.Call(apipath, payload, callback, errorCallback, secure, syncTime, 3, 10f);
		}
    }
}
