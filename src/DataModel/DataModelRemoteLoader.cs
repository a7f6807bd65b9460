/*
 * Creates one instance of each remote service class and stores it in a static field of G through
 * the static SetUp method; DataModelRemoteLoader itself keeps no state.
 */
using DataModelImplements;
using DataModelRemoteImplements;

namespace DataModel
{
    public class DataModelRemoteLoader
    {
        /// <summary>
        /// The constructor does nothing, and SetUp is static, so no instance is needed to set up
        /// the remotes.
        /// </summary>
        public DataModelRemoteLoader()
        {
        }

        /// <summary>
        /// Each call replaces every remote field it sets with a new instance, so calling it again
        /// discards the objects G held before.
        /// </summary>
        static public void SetUp()
        {
            G.accountServiceRemote       = new AccountServiceRemote();
            G.deckServiceRemote          = new DeckServiceRemote();
            G.interiorServiceRemote      = new InteriorServiceRemote();
            G.playerServiceRemote        = new PlayerServiceRemote();
            G.friendServiceRemote        = new FriendServiceRemote();
            G.shopServiceRemote          = new ShopServiceRemote();
            G.rewardServiceRemote        = new RewardServiceRemote();
            G.allianceServiceRemote      = new AllianceServiceRemote();

            // 外部
            G.facebookApiRemote          = new FacebookApiRemote();
            G.googlePlusApiRemote        = new GooglePlusApiRemote();
            G.twitterApiRemote           = new TwitterApiRemote();
            // Remotes for both Apple and Google purchases are created on every call, since SetUp
            // makes no platform check.
            G.applePurchaseServiceRemote = new ApplePurchaseServiceRemote();
            G.googlePurchaseServiceRemote = new GooglePurchaseServiceRemote();
            G.newsServiceRemote = new NewsServiceRemote();

            G.battleServiceRemote = new BattleServiceRemote();
            G.battleRobServiceRemote = new BattleRobServiceRemote();
            
            G.campaignServiceRemote = new CampaignServiceRemote();
            G.secretBoxServiceRemote = new SecretBoxServiceRemote();
            G.objectiveServiceRemote = new ObjectiveServiceRemote();
            G.loginBonusServiceRemote = new LoginBonusServiceRemote();
            G.tireServiceRemote = new TireServiceRemote();
            G.dataLinkServiceRemote = new DataLinkServiceRemote();
        }
    }
}
