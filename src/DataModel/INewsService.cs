using System;
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
    /// <summary>
    /// Login news and information feeds with read state.
    /// </summary>
    public interface INewsService
    {
        List<SpecialNews> LoginNewses { get; }

        InformationDataSet InformationData { get; }

        /// <summary>
        /// Clears cached information so the next fetch reloads it.
        /// </summary>
        void ClearInformationDataCache();

        int UnreadInformationCount { get; }

        /// <summary>
        /// MarkInformationRead marks one entry by id; ReadInformation marks a whole category
        /// through a callback.
        /// </summary>
        void MarkInformationRead(InformationCategory category, long id);

        void ReadInformation(InformationCategory category, Action callback);

        void InfomationMaintenanceNewsRead(long operation_news_id, OperationMaintenanceNewsType news_type, Action callback);
        /// <summary>
        /// インフォメーション情報を指定してfetchできるOverload。<br />
        /// 公式 News を fetch する場合は省き、公式 News 以外（お知らせ News）の情報を引数に含めて呼び出すと
        /// InfomationMaintenaceNews に存在する過去日時 News もまとめて fetch してくれて便利です<br />
        /// callback は指定しなくても OK
        /// </summary>
        void FetchInformations(Action callback = null);
        /// <summary>
        /// インフォメーション情報を指定してfetchできるOverload。<br />
        /// 公式 News を fetch する場合は省き、公式 News 以外（お知らせ News）の情報を引数に含めて呼び出すと
        /// InfomationMaintenaceNews に存在する過去日時 News もまとめて fetch してくれて便利です<br />
        /// callback は指定しなくても OK
        /// </summary>
        void FetchNextPageInformation(InformationCategory category, Action callback = null);

      /// <summary>
      /// Time of the last information fetch.
      /// </summary>
      long LastFetchInformationTime { get; }
    }
}
