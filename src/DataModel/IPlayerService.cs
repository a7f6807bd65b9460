/*
 * Current player's profile and state: identity, SNS binding, push settings, tutorial progress,
 * titles, tier, resources and experience. Profile updates, SNS login and unbind, language and push
 * updates, profile lookups, EndTutorial and UpdateIconHero finish through callbacks. Checks such
 * as CanUpdateName and GetStatusBuyResource return directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
    public interface IPlayerService
    {
        int ID { get; }
        string Name { get; }
        int Level { get; }
        string IconGraphic { get; }
        int IconHeroMID { get; }
        int HeroLevelMID { get; }
        int TitleID { get; }
        int MainCivilizationID { get; }
        long LastLoginAt { get; }
        long LastRenamedAt { get; }
        SnsType SnsType { get; }
        TutorialProgress TutorialProgress { get; }
        string SnsID { get; }
        string SnsToken { get; }
        bool RemotePushOn { get; }
        string DeviceToken { get; }
        string ObjectId { get; }
        /// <summary>
        /// Companion flags for whether ObjectId and DeviceToken hold values.
        /// </summary>
        bool HasObjectId { get; }
        bool HasDeviceToken { get; }
        int Exp { get; }
        int NextExp { get; }
        int CivilizationPoint { get; }
        /// <summary>
        /// Nullable, so callers must handle the case with no value.
        /// </summary>
        long? ChangedCivilizationAt { get; }
        LanguageCode Language { get; }

        /// <summary>
        /// Title master ids the player owns. OwningTitles below gives the matching master records.
        /// </summary>
        IList<int> OwningTitleMId { get; }
        string TitleName { get; }
        string TitleText { get; }
        string TitleIconSpriteName { get; }
        string TitleLargeIconSpriteName { get; }
        string TitleBackgroundSpriteName { get; }
        IList<PersonTitleMaster> OwningTitles { get; }

        int HonorPoints { get; }
        int MatchingChangedCounter { get; }

        ITierInformation TierInformation { get; }
        /// <summary>
        /// Tier class master id. The Tier* strings that follow supply display text and sprite names
        /// for the tier.
        /// </summary>
        int TireClassMId { get; }
        string TierText { get; }
        string TierSpriteName { get; }
        string TierLargeSpriteName { get; }
        string TierIconSpriteName { get; }
        string TierLargeIconSpriteName { get; }
        string TierClassNumber { get; }
        int TierResourcesBonus { get; }

        //person_remaining_seconds_until_renamable
        long RemainingSecondsUntilRenamable { get; }

        //person_tutorial_progress.is_tutorial_cleard
        /// <summary>
        /// チュートリアル終了したかどうか
        /// </summary>
        bool IsTutorialClear { get; }

        bool IsReadyTechnologyTutorial { get; }

        /// <summary>
        /// 称号を読んでいたらtrue
        /// </summary>
        bool IsTitleRead(int titleMId);

        /// <summary>
        /// Marks a title id as read, the state IsTitleRead checks.
        /// </summary>
        void SetTitleRead(int titleMId);

        //ResourceStock.food
        int Food { get; }
        //ResourceStock.wood
        int Wood { get; }
        //ResourceStock.stone
        int Stone { get; }
        //ResourceStock.gold
        int Gold { get; }
        //ResourceStock.virtual_money
        int VirtualMoney { get; }
        //ResourceStock.social_point
        int SocialPoint { get; }

        int SameTimeBuildNum { get; }

        /// <summary>
        /// Settable list of known hero master ids. GetKnownHeroes returns heroes rather than ids.
        /// </summary>
        IList<int> KnownHeroMIds { get; set; }

        bool IsAdultConfirmRequired { get; }
        
        /// <summary>
        /// titleMId is nullable, so a call can carry a name with no title id.
        /// </summary>
        void UpdateProfile(string name, int? titleMId, Action callback);
        /// <summary>
        /// Check this before sending a new name through UpdateProfile.
        /// </summary>
        bool CanUpdateName();

        /// <summary>
        /// Civilization points gained between the before and after levels.
        /// </summary>
        int GetObtainedCivilizationPointByLevel(int before, int after);
        void LoginSns(SnsType snsType, Action callback);
        void UnbindSns(Action callback);
        void UpdateLanguage(LanguageCode selectedLanguage, Action callback);
        void UpdateRemotePushNotification(bool remotePushOn, string deviceToken, string objectId, Action callback);

        /// <summary>
        /// A separate onNotFound callback handles a person id with no profile, apart from the
        /// success callback.
        /// </summary>
        void GetProfile(int personID, Action<OtherPerson, OtherAlliance> callback, Action onNotFound);
        void GetProfileBySns(SnsType snsType, string snsID, Action<OtherPerson, OtherAlliance> callback);
        /// <summary>
        /// Batch lookup that resolves several SNS ids of one SnsType in one call.
        /// </summary>
        void GetPersonsBySnsList(SnsType snsType, List<string> snsIDs, Action<List<SnsPerson>> callback);

        /// <summary>
        /// The callback receives the rewards given for finishing the tutorial.
        /// </summary>
        void EndTutorial(Action<IList<ITutorialReward>> callback);
        /// <summary>
        /// Status check for a resource purchase, to run before BuyResource, which takes no
        /// callback.
        /// </summary>
        BuyResourceStatus GetStatusBuyResource(ResourceSet resource);
        void BuyResource(ResourceSet resource);

        /// <summary>
        /// high 判定されたらtrue固定になります
        /// </summary>
        bool IsHighQualityDevice(string person_device);

        /// <summary>
        /// The callback receives the updated OtherPerson.
        /// </summary>
        void UpdateIconHero(IHero hero, Action<OtherPerson> callback);

        IList<IHero> GetKnownHeroes();
    }
}
