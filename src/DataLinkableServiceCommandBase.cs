/*
 * Links the player's account to an external sign-in service and stores the linked service ID in
 * PlayerPrefs. Authenticate starts a run. Without a ServiceID, the subclass signs in through
 * ServiceAuthenticate and reports back through OnAuthSuccess or OnAuthFail. DataLink then confirms
 * an existing link, asks the server to check or link, or takes the player through overwrite
 * dialogs. The running flag keeps one run at a time, and the indicator flag pairs each
 * StartIndicator with at most one StopIndicator call.
 */
using Sisters;
using System;
using UnityEngine;

public abstract class DataLinkableServiceCommandBase {
	
	public PersonDataLink LinkedData;
	
	private Action onFinish;
	private Action onTransferred;
	private Boolean running;

	private Boolean isShowIndicator;

	public abstract PrefKey IDPrefKey { get; }
	public abstract DataLinkServiceType ServiceType { get; }
	protected abstract void ServiceAuthenticate();
	protected abstract void ServiceLogOut();
	
	/// <summary>
	/// True only with a positive PersonId, a server-side link for this service type, and the
	/// signed-in ServiceID equal to the stored one, so it stays false until authentication sets
	/// ServiceID.
	/// </summary>
	public Boolean IsPersonDataLinked{ 
		get {
			return DeviceInfo.Instance.PersonId > 0 && 
				Model.Instance.D.DataLinkService.IsPersonDataLinked( ServiceType ) &&
				this.ServiceID == this.LinkedServiceID;
		} 
	}
	
	public String ServiceID { get; private set; }
    public string Passcode { get; private set; }
    
	public String LinkedServiceID {
		get { return PlayerPrefs.GetString( IDPrefKey ); }
		private set {
			PlayerPrefs.SetString( IDPrefKey, value ); 
			PlayerPrefs.Save();
		}
	}
	
	public void Authenticate( Action onFinish, Action onTransferred, Boolean isSyncronized ) {
		// The callbacks are replaced before the running check, so a second call during a run
		// invokes only the new onFinish, at once.
		this.onFinish = onFinish;
		this.onTransferred = onTransferred;
		
		if ( this.running ) {
			Finish();
			return;
		}
		this.running = true;

		if ( this.ServiceID == null ) {
			// isSyncronized controls the indicator only during sign-in; DataLink shows it
			// regardless.
			if( isSyncronized ) {
				StartIndicator();
			}
			this.ServiceAuthenticate();
			return;
		}
		
		this.DataLink();
	}

	public void Unlink( Action OnSuccess ) {
		Model.Instance.D.DataLinkService.Unlink( ServiceType, () => {
			ServiceLogOut();
			// Clearing ServiceID makes the next Authenticate sign in again; the stored
			// LinkedServiceID is left untouched.
			ServiceID = null;
			OnSuccess();
		});
	}
	
	protected void OnAuthSuccess( String serviceID, String passcode ) {
		ServiceID = serviceID;
        Passcode = passcode;
		this.LinkedData = new PersonDataLink( ServiceType, this.ServiceID, passcode );
		this.DataLink();
	}
	
	protected void OnAuthFail() {
		Fail();
	}
	
	private void DataLink() {
		if( this.IsPersonDataLinked ) {
			OnLinkSuccess();
			return;
		}
		
		StartIndicator();
		// Without a person ID the server is only asked to check, and a linked account found there
		// leads to OnTransferAccepted.
		if( DeviceInfo.Instance.PersonId <= 0 ) {
			DataModelImplements.DataLinkService.Check( LinkedData, OnLinkSuccess, OnTransferAccepted );
		} else {
			Model.Instance.D.DataLinkService.Link( LinkedData, false, OnLinkSuccess, OnOverwriteRequired );
		}
	}
	
	private void OnOverwriteRequired( LinkedPerson linkedPerson ) {
		StopIndicator();
		// Both confirmation dialogs pass a cancel that reopens this dialog, so the player stays
		// here until one choice is accepted.
		LinkDeviceConfirmDialog.Show( linkedPerson.id, linkedPerson.name, linkedPerson.level,
			() => {
				OnOverwriteConfirm( linkedPerson, () => OnOverwriteRequired( linkedPerson ) );
			},
			() => {
				OnRelinkConfirm( () => OnOverwriteRequired( linkedPerson ) );
			}
		);
	}
	
	private void OnOverwriteConfirm( LinkedPerson linkedPerson, Action onCancel ) {
		UICommonDialog.Show( 	
			DMUtility.GetDicMappedString("DATA_LINK_OVERWRITE_CONFIRM"),
			UICommonDialog.ButtonStyle.Negative,
			DMUtility.GetDicMappedString("DATA_LINK_OVERWRITE_CONFIRM_NO"),
			UICommonDialog.ButtonStyle.Positive,
			DMUtility.GetDicMappedString("DATA_LINK_OVERWRITE_CONFIRM_YES"),
			index => {
				// Index 1 is the second, positive button.
				if (index == 1) {
					OnOverwriteAccepted(linkedPerson);
				} else {
					onCancel();
				}
			},
			true,
			null
		);
	}
	
	
	private void OnRelinkConfirm( Action onCancel ) {
		UICommonDialog.Show( 	
			DMUtility.GetDicMappedString("DATA_LINK_OVERWRITE_DELETE_CONFIRM"),
			UICommonDialog.ButtonStyle.Negative,
			DMUtility.GetDicMappedString("DATA_LINK_OVERWRITE_DELETE_CONFIRM_NO"),
			UICommonDialog.ButtonStyle.Positive,
			DMUtility.GetDicMappedString("DATA_LINK_OVERWRITE_DELETE_CONFIRM_YES"),
			index => {
				if (index == 1) {
					OnRelinkAccepted();
				} else {
					onCancel();
				}
			},
			true,
			null
		);
	}
	
	private void OnTransferAccepted( LinkedPerson linkedPerson ) {
		StartIndicator();
		var service = new DataModelImplements.AccountService ();
		service.Transfer ( OnTransferSuccess, LinkedData, linkedPerson );
	}

	private void OnOverwriteAccepted( LinkedPerson linkedPerson ) {
		StartIndicator();
		Model.Instance.D.DataLinkService.Overwrite( LinkedData, linkedPerson.id, () => {
			var service = new DataModelImplements.AccountService ();
			service.Transfer ( OnOverwriteSuccess, LinkedData, linkedPerson );
		});
	}

	private void OnRelinkAccepted() {
		StartIndicator();
		// Unlike DataLink, this passes true, and a second conflict ends the run through Fail.
		Model.Instance.D.DataLinkService.Link( LinkedData, true, OnLinkSuccess, (linkedPerson) => {
			Fail();
		});
	}
	
	private void OnTransferSuccess() {
		this.running = false;
		this.LinkedServiceID = this.ServiceID;
		StopIndicator();
		// 強制のためロードセンター戻らせる
		Game.Instance.Launcher.Launch( UISceneManager.Instance.WaitForLoadingFinish(()=> {
			if( onTransferred != null )
			{
				onTransferred();
				onTransferred = null;
			}
		}));
	}
	
	private void OnOverwriteSuccess() {
		this.running = false;
		this.LinkedServiceID = this.ServiceID;
		StopIndicator();
		UICommonDialog.Show(
			DMUtility.GetDicMappedString("START_UP_GAME_RELOAD_CONFIRM"),
			UICommonDialog.ButtonStyle.Positive,
			DMUtility.GetDicMappedString("START_UP_GAME_RELOAD_CONFIRM_OK"),
			(i) => {
				// The overwrite path ends by rebooting the game, also without onFinish.
				RebootController.Execute(true);
			},
			true,
			null
		);
	}
	
	private void OnLinkSuccess() {
		this.running = false;
		this.LinkedServiceID = this.ServiceID;
		Finish();
	}
	
	private void Fail() {
		this.running = false;
		Finish();
	}
	
	private void Finish() {
		StopIndicator();
		if( onFinish != null )
		{
			onFinish();
			// Clearing onFinish makes it run at most once per Authenticate.
			onFinish = null;
		}
	}
	
	private void StopIndicator() {
		if( isShowIndicator ) {
			isShowIndicator = false;
			UISceneManager.StopIndicator();
		}
	}
	
	private void StartIndicator() {
		if( !isShowIndicator ) {
			isShowIndicator = true;
			UISceneManager.StartIndicator(true);
		}
	}
}
