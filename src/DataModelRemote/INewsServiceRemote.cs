/*
 * Fetches login news and in-app information, pages through information by category from a long id,
 * and marks information or maintenance news as read.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;

	public interface INewsServiceRemote
	{
		//ログインニュース
		void LoginNewsGetAll(Action<LoginNewsGetAllResponse> callback);

		//アプリ内ニュース
		void InformationGetAll(Action<InformationGetAllResponse> callback);
		void InformationGetNextPage(InformationCategory category, long informationFromId, Action<InformationGetNextPageResponse> callback);
		/// <summary>
		/// informationFromId is nullable, so a read can be sent with only the category and the list
		/// of news ids.
		/// </summary>
		void InformationRead(InformationCategory category, IList<long> operationNewsIds, long? informationFromId, Action callback);

		void InfomationMaintenanceNewsRead(long operation_news_id, OperationMaintenanceNewsType news_type, Action callback);
	}
}
