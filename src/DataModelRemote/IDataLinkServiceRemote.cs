/*
 * Declares the calls that link and unlink the player's data with an external service type, check
 * or overwrite a link, and report achievement ids. Each call takes a map of ErrorCode handlers.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;

	public interface IDataLinkServiceRemote
	{
		void Unlink(DataLinkServiceType type, Action onResponse, Dictionary<ErrorCode, Action> onError);
		/// <summary>
		/// Link has two result callbacks, onLinked with no data and onOverwriteRequired with a
		/// DataLinkResponse, so the implementation decides which path the caller continues on.
		/// </summary>
		void Link(PersonDataLink dataLink, bool isForce, Action onLinked, Action<DataLinkResponse> onOverwriteRequired, Dictionary<ErrorCode, Action> onError);
		void Check(PersonDataLink dataLink, Action onLinkable, Action<DataLinkCheckResponse> onTranferRequired, Dictionary<ErrorCode, Action> onError);
		void Overwrite(PersonDataLink dataLink, int personId, Action onResponse, Dictionary<ErrorCode, Action> onError);
		void AchievementReported(List<int> achievementIds, Action onResponse, Dictionary<ErrorCode, Action> onError);
	}
}
