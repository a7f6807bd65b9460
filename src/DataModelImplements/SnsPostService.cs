using System;
using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// Decides, by the share rates of the constants, when a moment is captured and the player is
    /// asked to post it, and posts through the chosen SNS remote.
    /// </summary>
    public class SnsPostService : ISnsPostService
    {
        private readonly Random random = new Random();

        public bool ShouldPromptPosting { get; private set; }

        public void PostContent(PostSnsType snsType, byte[] img, Action callback)
        {
            ShouldPromptPosting = false;
            Remote(snsType).Post(img, GetDefaultText(), () =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public void DidPromptPosting()
        {
            ShouldPromptPosting = false;
        }

        /// <summary>
        /// No share words are loaded on this build, so the post starts empty.
        /// </summary>
        public string GetDefaultText()
        {
            return string.Empty;
        }

        public bool ShouldCaptureLevelClear(CampaignLevel level)
        {
            return Roll(G.constant.SNS_SHARE_CAMPAIGN_RATE);
        }

        public bool ShouldCapture(IHero hero)
        {
            return hero.Rarity >= G.unitMRepos.MaxRarityDefined && Roll(G.constant.SNS_SHARE_SECRET_BOX_RATE);
        }

        public bool ShouldCapturePromotion(int division)
        {
            return Roll(G.constant.SNS_SHARE_BATTLE_DIVISON_UP);
        }

        public bool ShouldCaptureGameTitle()
        {
            return Roll(G.constant.SNS_SHARE_FIRST_LOGIN_RATE);
        }

        public bool ShouldCaptureMaxAge()
        {
            return Roll(G.constant.SNS_SHARE_AGE_MAX_RATE);
        }

        /// <summary>
        /// The rate is in percent; a hit also marks that the player is to be asked to post.
        /// </summary>
        private bool Roll(int ratePercent)
        {
            if (random.Next(100) >= ratePercent)
            {
                return false;
            }
            ShouldPromptPosting = true;
            return true;
        }

        private static DataModelRemote.ISnsApiRemote Remote(PostSnsType snsType)
        {
            switch (snsType)
            {
                case PostSnsType.facebook:
                    return G.facebookApiRemote;
                case PostSnsType.google_plus:
                    return G.googlePlusApiRemote;
                default:
                    return G.twitterApiRemote;
            }
        }
    }
}
