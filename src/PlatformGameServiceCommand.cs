/*
 * Implements Google Play sign-in for the data-link flow and reports achievements. The constructor
 * hands the auth callbacks to PlatformGameService once. A successful sign-in loads shared data
 * under SharedDataKey and reads a passcode from it; when none exists, it creates and saves a new
 * GUID passcode. The player ID and passcode then go to OnAuthSuccess. Any load or save error goes
 * to OnAuthFail.
 */
using DataModel;
using Jackpot.Social.GameService;
using Sisters;
using System;
using System.Collections.Generic;


//=============================================================================
// Platform 依存
//-----------------------------------------------------------------------------
// プレイヤーステート
// 実績・ランキングは各プラットフォームにとってしまうが
// ユーザー情報については固有の仕様で処理したい
//=============================================================================
public class PlatformGameServiceCommand : DataLinkableServiceCommandBase, IPlatformAchievementService {
	
	/// <summary>
	/// SharedDataKey
	/// </summary>
	public const String SharedDataKey = "AoEDataLink";
	public const String PasscodeKey = "passcode";
	
	
	private GameServiceSharedData SharedData;

	public PlatformGameServiceCommand() : base() {
		PlatformGameService.Instance.Initialize( OnSuccessAuth, OnFailAuth, true, true );
	}
	
	public override PrefKey IDPrefKey {
		get { return PrefKey.GOOGLE_PLAY_ID; }
	}
	
	public override DataLinkServiceType ServiceType {
		get { return DataLinkServiceType.google_play; }
	}

	
	public Boolean IsSignedIn  {
		get { return PlatformGameService.Instance.IsSignedIn(); }
	}

	protected override void ServiceAuthenticate() {
		PlatformGameService.Instance.Authenticate();
	}
	
	private void OnFailAuth( GameServiceError error ) {
		OnAuthFail();
	}

	private void OnSuccessAuth() {
		// ServiceType is always google_play here, so a successful sign-in takes the shared-data
		// path.
		if( ServiceType == DataLinkServiceType.google_play ) {
			LoadSharedData();
		}
		else
		{
			OnAuthSuccess( PlatformGameService.Instance.PlayerIdentifier(), null );
		}
	}
	
	private void LoadSharedData() {

		PlatformGameService.Instance.LoadSharedData(
			SharedDataKey,
			(data) => {
				this.SharedData = data;
                // A passcode saved by an earlier sign-in is reused rather than replaced.
                if (data.Dictionary.ContainsKey(PasscodeKey)){
					OnAuthSuccess(PlatformGameService.Instance.PlayerIdentifier(), (String)data.Dictionary[PasscodeKey]);
                } else {
					SaveSharedData();
                }
			},
			(error) => OnFailAuth(error)
		);
	}

    private void SaveSharedData() {
        // SharedData is the object from the preceding load, so this must run only inside the
        // LoadSharedData callback.
        SharedData.Dictionary[PasscodeKey] = Guid.NewGuid().ToString();
        SharedData.Save(
            () => {
				OnAuthSuccess(PlatformGameService.Instance.PlayerIdentifier(), (String)SharedData.Dictionary[PasscodeKey]);
			},
            (error) => OnFailAuth(error)
		);
    }

	protected override void ServiceLogOut() {
		if( ServiceType == DataLinkServiceType.google_play ) {
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
			return;
		}
		throw new NotImplementedException();
	}
	
	//-------------------------------------------------------------------------
	// 実績
	//-------------------------------------------------------------------------
	public void UnlockAchievement(IList<AchievementMaster> masters, Action<List<int>> onFinish) {
		// Unless the account is linked, nothing is reported and onFinish is not called.
		if( this.IsPersonDataLinked ) {
			this.UnlockAchievementAt(0, masters, onFinish, new List<int>());
		}
	}
	
	private void UnlockAchievementAt(Int32 position, IList<AchievementMaster> masters, Action<List<int>> onFinish, List<int> reportedIds)
	{
		// Reports run one at a time, each starting only after the previous one succeeded; with
		// three masters that all succeed, onFinish receives three IDs in list order.
		if (position >= masters.Count) {
			onFinish(reportedIds);
			return;
		}
		
		AchievementMaster achievement = masters[position];
		int achievementId = achievement.achievement_m_id;
		string googlePlayID = achievement.google_play_id;
			// A failed report does nothing, so the masters after it are not reported.
			ReportAchievementContext
				.CreateUnlockContext(googlePlayID)
				.OnSuccessReport(()=> {
					reportedIds.Add( achievementId );
					UnlockAchievementAt(position + 1, masters, onFinish, reportedIds);
				})
				.OnFailureReport((error) => {})
				.Execute();
	}
}
