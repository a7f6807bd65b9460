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

        /// <summary>The moment last captured, whose share word the post starts with.</summary>
        private SnsShareType shareType;

        public bool ShouldPromptPosting { get; private set; }

        /// <summary>
        /// A post to Facebook first binds the player to it (person/update_sns), as its remote posts for a bound player.
        /// </summary>
        public void PostContent(PostSnsType snsType, byte[] img, Action callback)
        {
            ShouldPromptPosting = false;
            Action post = () => Remote(snsType).Post(img, GetDefaultText(), () =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
            if (snsType == PostSnsType.facebook)
            {
                G.playerService.LoginSns(SnsType.facebook, post);
            }
            else
            {
                post();
            }
        }

        public void DidPromptPosting()
        {
            ShouldPromptPosting = false;
        }

        /// <summary>
        /// The share word of the moment last captured (sns_share_word_m, by its share type as the id); empty without one.
        /// </summary>
        public string GetDefaultText()
        {
            var word = G.snsShareWordMRepos == null ? null : G.snsShareWordMRepos.GetSnsShareWordMaster((int)shareType);
            return word == null ? string.Empty : word.ShareDefaultWord;
        }

        public bool ShouldCaptureLevelClear(CampaignLevel level)
        {
            return Roll(G.constant.SNS_SHARE_CAMPAIGN_RATE, SnsShareType.campaign);
        }

        public bool ShouldCapture(IHero hero)
        {
            return hero.Rarity >= G.unitMRepos.MaxRarityDefined && Roll(G.constant.SNS_SHARE_SECRET_BOX_RATE, SnsShareType.secret_box_high_rarity);
        }

        public bool ShouldCapturePromotion(int division)
        {
            return Roll(G.constant.SNS_SHARE_BATTLE_DIVISON_UP, SnsShareType.battle_division_up);
        }

        public bool ShouldCaptureGameTitle()
        {
            return Roll(G.constant.SNS_SHARE_FIRST_LOGIN_RATE, SnsShareType.first_login);
        }

        public bool ShouldCaptureMaxAge()
        {
            return Roll(G.constant.SNS_SHARE_AGE_MAX_RATE, SnsShareType.age_max);
        }

        /// <summary>
        /// The rate is in parts per million (Permillion); a hit also marks that the player is to be asked to post.
        /// </summary>
        private bool Roll(int rate, SnsShareType type)
        {
            if (random.Next(Permillion.MILLION) >= rate)
            {
                return false;
            }
            ShouldPromptPosting = true;
            shareType = type;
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
