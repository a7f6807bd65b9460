/*
 * Logs in to a social service, fetches friends as a single string, posts an image with text, and
 * invites a user by social id.
 */
namespace DataModelRemote
{
	using System;
	using Sisters;

	public interface ISnsApiRemote
	{
		void Login(Action<SnsLoginResponse> callback);
		void GetFriends(Action<string> callback);
		void Post(byte[] img, string content, Action callback);
		void Invite(string snsID, Action callback);
	}
}
