/*
 * Requests a login bonus shuffle and returns the response through a callback.
 */
namespace DataModelRemote
{
	using System;
	using Sisters;

	public interface ILoginBonusServiceRemote
	{
		void Shuffle(Action<LoginBonusShuffleResponse> callback);
	}
}
