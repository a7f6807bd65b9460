/*
 * Builds the client data model by creating service objects and storing each in a static field of
 * G, then exposes them through read-only properties. The parameterless constructor creates the
 * services that need no server data. The constructor taking an AccountLoginResponse runs that
 * first and then calls ApplyAccountLoginResponse, which creates the services seeded from the login
 * payload. Every property reads G at the moment it is called, so it returns whichever instance was
 * assigned last, including one replaced by a later ApplyAccountLoginResponse call or by another
 * DataModelComposition.
 */
using Sisters;
using DataModelImplements;

namespace DataModel
{
    public class DataModelComposition
    {
        /// <summary>
        /// Each construction creates new instances and overwrites the G fields, so two
        /// DataModelComposition objects do not hold separate state; both expose the services
        /// assigned by whichever one ran last.
        /// </summary>
        public DataModelComposition()
        {
            G.campaignService = new DataModelImplements.CampaignService();
            G.helpService = new DataModelImplements.HelpService();
            G.accountService = new DataModelImplements.AccountService();
            // This BattleService is built without a battle count; ApplyAccountLoginResponse later
            // assigns a new one from async_offensive_battle_count, replacing this instance.
            G.battleSrvc = new DataModelImplements.BattleService();
            G.secretBoxService = new DataModelImplements.SecretBoxService();
            G.otherPlayerService = new DataModelImplements.OtherPlayerService();
            G.levelUpService = new DataModelImplements.LevelUpService();
            G.optionService = new DataModelImplements.OptionService();
            G.reviewRequest = new DataModelImplements.ReviewRequest();
            G.miscServices = new MiscServices();
            G.notificationService = new DataModelImplements.NotificationService();
            G.snsPostService = new DataModelImplements.SnsPostService();
            G.tireServices = new DataModelImplements.TireService();
            G.textService = new DataModelImplements.TextService();
            G.inquiryService = new DataModelImplements.InquiryService();
            G.tutorialService = new DataModelImplements.TutorialService();
        }

        /// <summary>
        /// The chained this() call runs first, so a field set on both paths, such as G.battleSrvc,
        /// ends up holding the login-seeded instance.
        /// </summary>
        public DataModelComposition( AccountLoginResponse data )
            : this()
        {
            ApplyAccountLoginResponse( data );
        }

        /// <summary>
        /// These getters keep no reference of their own; each returns the current value of the
        /// matching G field on every call.
        /// </summary>
        public IPlayerService PlayerService { get { return G.playerService; } }
        public ICity City { get { return G.city; } }
        public IDeckService DeckService { get { return G.deckService; } }
        public IItemService ItemService { get { return G.itemService; } }
        public IShopService ShopService { get { return G.shopService; } }
        public IFriendService FriendService { get { return G.friendService; } }
        public IBattleService BattleService { get { return G.battleSrvc; } }
        public IRewardService RewardService { get { return G.rewardService; } }
        public IAccountService AccountService { get { return G.accountService; } }
        public IAllianceService AllianceService { get { return G.allianceService; } }
        public INewsService NewsService { get { return G.newsService; } }
        public ICampaignService CampaignService { get { return G.campaignService; } }
        public IHelpService HelpService { get { return G.helpService; } }
        public ISecretBoxService SecretBoxService { get { return G.secretBoxService; } }
        public IPurchaseService PurchaseService { get { return G.purchaseService; } }
        public IOtherPlayerService OtherPlayerService { get { return G.otherPlayerService; } }
        public IObjectiveService ObjectiveService { get { return G.objectiveService; } }
        public ILevelUpService LevelUpService { get { return G.levelUpService; } }
        public IOptionService OptionService { get { return G.optionService; } }
        public ILoginBonusService LoginBonusService { get { return G.loginBonusService; } }
        public ISnsPostService SnsPostService { get { return G.snsPostService; } }
        public IReviewRequest ReviewRequest { get { return G.reviewRequest; } }
        public IMiscServices MiscServices { get { return G.miscServices; } }
        public ITireService TireServices { get { return G.tireServices; } }
        public ITextService TextService { get { return G.textService; } }
        public IInquiryService InquiryService { get { return G.inquiryService; } }
        public ITutorialService TutorialService { get { return G.tutorialService; } }
        public IDataLinkService DataLinkService { get { return G.dataLinkService; } }
        
        public DataModelImplements.PersonDataService PersonData { get { return G.personDataService; } }

        public DataStorage.IUIDicMapping UIDicMapping { get { return G.uiDicMapping; } }
        public DataStorage.IConstantMasterRepository Constant { get { return G.constant; } }
        public DataStorage.IAssetBundleRepository AssetBundle { get { return G.assetbundleMRepos; } }
        public DataStorage.IParameterMasterRepository Parameter { get { return G.parameter; } }
        public DataStorage.IParameterOverrideMasterRepository ParameterOverride { get { return G.parameterOverride; } }
        /// <summary>
        /// The explicit cast throws InvalidCastException if the stored object does not implement
        /// IMotionService, while a null value casts to null without an exception.
        /// </summary>
        public IMotionService MotionEventService { get { return (IMotionService)G.motionEventMRepos; } }
        public IBattleRobService BattleRobService { get { return G.battleRobService; } }

        /// <summary>
        /// Can be called again after construction to reseed the model: each call builds fresh
        /// instances from data and replaces the previous ones in G rather than merging into them.
        /// data and data.interior are dereferenced on the first line, so a null for either throws
        /// NullReferenceException before any field is changed.
        /// </summary>
        public void ApplyAccountLoginResponse( AccountLoginResponse data )
        {
            G.commandQueue = new Sisters.CommandQueue( data.interior.last_command_id );
            // Assignments happen one at a time, so if a constructor from here on throws, G already
            // holds the new command queue and any services created before it, while the remaining
            // fields keep their previous instances.
            G.playerService = new DataModelImplements.PlayerService( data.person, data.interior.civilization, data.interior.possession, data.is_in_japan );
            G.playerCivilization = new DataModelImplements.PlayerCivilization( data.interior.civilization );
            G.technologyTree = new DataModelImplements.TechnologyTree( data.interior.unlocked_technologies );
            // City receives the building, bonus and soldier state from interior together with
            // three destroyed-object counts taken from the top level of data.
            G.city = new DataModelImplements.City(
                data.interior.max_building_id,
                data.interior.buildings,
                data.interior.resource_bonuses,
                data.interior.soldiers,
                data.interior.producing_soldiers,
                data.one_x_one_expand_object_destroyed_count,
                data.two_x_two_expand_object_destroyed_count,
                data.four_x_four_expand_object_destroyed_count
                 );
            // merge_success_bonus comes from interior.possession, the same possession object also
            // handed to PlayerService above.
            G.deckService = new DataModelImplements.DeckService( data.person, data.heroes, data.decks, data.interior.possession.merge_success_bonus );
            G.itemService = new DataModelImplements.ItemService( data.items, data.interior.building_items );
            G.shopService = new DataModelImplements.ShopService( data.limited_commodity_counter, data.alliance_limited_commodity_counter );
            G.battleSrvc = new DataModelImplements.BattleService( data.async_offensive_battle_count );
            G.personDataService = new DataModelImplements.PersonDataService( data.interior.setting_data );
            G.allianceService = new DataModelImplements.AllianceService( data.alliance, data.alliance_member_list, data.my_join_application );
            G.newsService = new DataModelImplements.NewsService( data.special_news );
            G.dataLinkService = new DataModelImplements.DataLinkService( data.data_link );
            // These services take no arguments from the response, so reseeding gives them new
            // instances built without any login data.
            G.friendService = new DataModelImplements.FriendService();
            G.rewardService = new DataModelImplements.RewardService();
            G.navigationService = new DataModelImplements.NavigationService();
            G.objectiveService = new DataModelImplements.ObjectiveService( data.achieved_objectives, data.objective_statistic );
            G.purchaseService = new DataModelImplements.PurchaseService();
            G.loginBonusService = new DataModelImplements.LoginBonusService( data.login_bonus_info );
            G.battleRobService = new DataModelImplements.BattleRobService( data.rob_req );
        }
    }
}
