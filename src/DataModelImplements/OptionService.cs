/*
 * Reads and writes player options by passing every call to G.playerService or G.personDataService,
 * and holds no state of its own. Remote push state comes from the player service. The Facebook,
 * Twitter and Google connection flags live in the person data service.
 */
using System;
using DataModel;
using Sisters;

namespace DataModelImplements
{
	public class OptionService : IOptionService
	{

		public OptionService()
		{
		}

		#region implemented abstract members of OptionService

		public bool CanRemotePushNotification {
			get {
				return G.playerService.RemotePushOn;
			}
		}

		public bool CanConnectFacebook {
			get {
				return G.personDataService.CanConnectFacebook;

			}
		}

		public bool CanConnectTwitter {
			get {
				return G.personDataService.CanConnectTwitter;
			}
		}

		public bool CanConnectGoogle {
			get {
				return G.personDataService.CanConnectGoogle;
			}
		}


		/// <summary>
		/// The player service sets its local push fields and then sends the setting to the server;
		/// the callback goes along with that request.
		/// </summary>
		public void SetRemotePushNotification(bool remotePushOn, string deviceToken, string objectId, Action callback)
		{
			G.playerService.UpdateRemotePushNotification(remotePushOn, deviceToken, objectId, callback);
		}

		/// <summary>
		/// The SNS flags are written straight into personDataService, with no server call here.
		/// </summary>
		public void SetConnectFacebook(bool flg)
		{
			G.personDataService.CanConnectFacebook = flg;
		}

		public void SetConnectTwitter(bool flg)
		{
			G.personDataService.CanConnectTwitter = flg;
		}

		public void SetConnectGoogle(bool flg)
		{
			G.personDataService.CanConnectGoogle = flg;
		}

		#endregion

	}
}
