/*
 * Links, checks, overwrites and unlinks a person's data for a DataLinkServiceType, and reports
 * achievement ids. Every call goes through G.CallAPI with a trailing true argument. Link and Check
 * branch on data["linked_person"]: when it is null, the plain callback runs; otherwise the data is
 * wrapped in a response object for the second callback. No callback is checked for null before it
 * is invoked.
 */
using System;
using System.Collections.Generic;

namespace DataModelRemoteImplements
{
	using DataModelRemote;
	using DataModelImplements;
	using Sisters;

	public class DataLinkServiceRemote : IDataLinkServiceRemote
	{
		public void Unlink(DataLinkServiceType type, Action onResponse, Dictionary<ErrorCode, Action> onError)
		{
			G.CallAPI(
				"/data_link/unlink",
				new Dictionary<string, string>{
					{ "service_type",((int)type).ToString()},
				},
				(data) => {
					// onResponse is invoked without a null check, so a caller must pass one; the
					// returned data is not used.
					onResponse();
				},
				onError,
				true
			);
		}

		public void Link(PersonDataLink dataLink, bool isForce, Action onLinked, Action<DataLinkResponse> onOverwriteRequired, Dictionary<ErrorCode, Action> onError)
		{
			G.CallAPI(
				"/data_link/link",
				new Dictionary<string, string>{
					{ "service_type",((int)dataLink.service_type).ToString()},
					{ "service_id",dataLink.service_id},
					{ "passcode",dataLink.passcode},
					{ "is_force",(isForce ? 1:0).ToString()},
				},
				(data) => {
					// When data["linked_person"] is null, onLinked runs with nothing. Otherwise
					// the whole data goes to onOverwriteRequired, wrapped in DataLinkResponse.
					if (data["linked_person"] == null)
					{
						onLinked();
					}
					else
					{
						onOverwriteRequired(new DataLinkResponse(data));
					}
				},
				onError,
				true
			);
		}

		public void Check(PersonDataLink dataLink, Action onLinkable, Action<DataLinkCheckResponse> onTranferRequired, Dictionary<ErrorCode, Action> onError)
		{
			G.CallAPI(
				"/data_link/check",
				new Dictionary<string, string>{
					{ "service_type",((int)dataLink.service_type).ToString()},
					{ "service_id",dataLink.service_id},
					{ "passcode",dataLink.passcode},
				},
				(data) => {
					// Branches the same way as Link, reporting through onLinkable or
					// onTranferRequired with DataLinkCheckResponse. Unlike Link, no is_force flag
					// is sent.
					if (data["linked_person"] == null)
					{
						onLinkable();
					}
					else
					{
						onTranferRequired(new DataLinkCheckResponse(data));
					}
				},
				onError,
				true
			);
		}

		/// <summary>
		/// Sends the same three link fields as Check, plus the target personId; the returned data
		/// is ignored.
		/// </summary>
		public void Overwrite(PersonDataLink dataLink, int personId, Action onResponse, Dictionary<ErrorCode, Action> onError)
		{
			G.CallAPI(
				"/data_link/overwrite",
				new Dictionary<string, string> {
					{ "service_type",((int)dataLink.service_type).ToString()},
					{ "service_id",dataLink.service_id},
					{ "passcode",dataLink.passcode},
					{ "person_id",personId.ToString()},
				},
				(data) => {
					onResponse();
				},
				onError,
				true
			);
		}

		public void AchievementReported(List<int> achievementIds, Action onResponse, Dictionary<ErrorCode, Action> onError)
		{
			G.CallAPI(
				"/data_link/achievement_reported",
				new Dictionary<string, string>
				{
					{"achievement_ids", MiniJSON.Json.Serialize(achievementIds) },
				},
				(data) => {
					onResponse();
				},
				onError,
				true
			);
		}
	}
}
