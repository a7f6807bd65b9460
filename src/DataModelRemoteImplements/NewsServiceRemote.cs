/*
 * Fetches login news and information lists, pages through one information category, and marks
 * information or maintenance news as read, all through G.CallAPI with no error map. Categories and
 * news types are sent as their integer values. The read calls ignore the returned data and simply
 * invoke the callback. Callbacks are not checked for null.
 */
using System;
using System.Collections.Generic;

namespace DataModelRemoteImplements
{
	using DataModelRemote;
	using DataModelImplements;
	using Sisters;

	public class NewsServiceRemote : INewsServiceRemote
	{
		public NewsServiceRemote() { }

		public void LoginNewsGetAll(System.Action<LoginNewsGetAllResponse> callback)
		{
			G.CallAPI(
				"/login_news/get_all",
				new Dictionary<string, string>{ },
				(data) => {
					callback(new LoginNewsGetAllResponse(data));
				},
				null
			);
		}

		public void InformationGetAll(Action<InformationGetAllResponse> callback)
		{
			G.CallAPI(
				"/information/get_all",
				new Dictionary<string, string> { },
				(data) => {
					callback(new InformationGetAllResponse(data));
				},
				null
			);
		}

		public void InformationGetNextPage(InformationCategory category, long informationFromId, Action<InformationGetNextPageResponse> callback)
		{
			var dic = new Dictionary<string, string>();
			dic.Add("information_category", ((int)category).ToString());
			// informationFromId is always sent here, including zero, whereas InformationRead
			// leaves out non-positive ids.
			dic.Add("information_from_id", informationFromId.ToString());
			G.CallAPI(
				"/information/get_next_page",
				dic,
				(data) => {
					callback(new InformationGetNextPageResponse(data));
				},
				null
			);
		}

		public void InformationRead(InformationCategory category, IList<long> operationNewsIds, long? informationFromId, Action callback)
		{
			var dic = new Dictionary<string, string>();
			dic.Add("information_category", ((int)category).ToString());
			// operation_news_ids is left out entirely when the list is null or empty, instead of
			// being sent as [].
			if (operationNewsIds != null && operationNewsIds.Count > 0)
			{
				dic.Add("operation_news_ids", MiniJSON.Json.Serialize(operationNewsIds));
			}
			if (informationFromId != null)
			{
				// A null or non-positive informationFromId leaves the parameter out. For example,
				// 0 or -1 sends only the category, while 25 adds information_from_id 25.
				if (informationFromId.HasValue && informationFromId.Value > 0)
				{
					dic.Add("information_from_id", informationFromId.Value.ToString());
				}
			}
			G.CallAPI(
				"/information/read",
				dic,
				(data) => {
					callback();
				},
				null
			);
		}

		public void InfomationMaintenanceNewsRead(long operation_news_id, OperationMaintenanceNewsType news_type, Action callback)
		{
			var dic = new Dictionary<string, string>();
			// Both the news id and its type are sent, so the type is part of what gets marked as
			// read.
			dic.Add("operation_news_id", operation_news_id.ToString());
			dic.Add("news_type", ((int)news_type).ToString());
			G.CallAPI(
				"/information/maintenance_news_read",
				dic,
				(data) => {
					callback();
				},
				null
			);
		}
	}
}
