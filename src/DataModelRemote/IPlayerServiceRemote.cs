/*
 * Updates the player's profile, linked social account, tutorial progress, language, icon and
 * remote push settings. Also looks up a profile by person id, by social id, or for a list of
 * social ids. Each call answers through a callback, and only GetProfile takes an ErrorCode handler
 * map.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;

	public interface IPlayerServiceRemote
	{
		//プレイヤー情報
		void UpdateProfile(string name, int? titleMId, Action callback);
		void UpdateSns(SnsType snsType, string snsID, string snsToken, Action callback);
		void UpdateTutorialProgress(TutorialProgress tutorialProgress, Action<PersonUpdateTutorialProgressResponse> callback);
		void UpdateLanguage(LanguageCode selectedLanguage, Action callback);
		void UpdateIcon(int heroMId , Action<PersonUpdateIconResponse> callback);
		void GetProfile(int personID, Action<PersonGetProfileResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void GetProfileBySns(SnsType snsType, string snsID, Action<PersonGetProfileBySnsResponse> callback);
		void GetPersonsBySnsList(SnsType snsType, List<string> snsIDs, Action<OtherPersonsBySnsListResponse> callback);
		//リモートプッシュ通知
		void UpdateRemotePushNotification(bool remotePushOn, string deviceToken, string objectId, Action callback);

	}
}
