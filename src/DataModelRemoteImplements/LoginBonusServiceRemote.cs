/*
 * Requests a login bonus shuffle with an empty parameter map and passes the returned data, wrapped
 * in LoginBonusShuffleResponse, to the callback without a null check. No error map is passed.
 */
namespace DataModelRemoteImplements
{
	using System;
	using DataModelRemote;
	using DataModelImplements;
	using Sisters;

	public class LoginBonusServiceRemote:ILoginBonusServiceRemote
	{
		public LoginBonusServiceRemote () { }


		public void Shuffle (Action<LoginBonusShuffleResponse> callback)
		{
			G.CallAPI(
				"/login_bonus/shuffle",
				new System.Collections.Generic.Dictionary<string, string>{},
				(data) => {
					callback(new LoginBonusShuffleResponse(data));
				},
				null
			);
		}
	}
}
