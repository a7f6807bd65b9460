/*
 * Keeps the login news given at construction, plus a cache of informations merged from remote
 * fetches. The cache is keyed by id and has a set of read ids beside it. FetchInformations and
 * FetchNextPageInformation both pass their reply to Apply, which merges the news and read records
 * and rebuilds InformationData newest first, so the view data covers everything fetched so far.
 * Read marks go into readIds at once and are sent to the remote, so UnreadInformationCount drops
 * before any reply. ClearInformationDataCache empties both collections, and InformationData stays
 * null until the next fetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// Login news from the login reply, and the informations fetched page by page with their read state.
    /// </summary>
    public class NewsService : INewsService
    {
        /// <summary>
        /// Every fetched information by id; a later fetch of the same id replaces the earlier
        /// entry, so paging does not duplicate entries.
        /// </summary>
        private readonly Dictionary<long, OperationNews> informations = new Dictionary<long, OperationNews>();
        /// <summary>
        /// Ids known to be read, from server read records or local marks; it may hold ids that are
        /// not in informations, which UnreadInformationCount ignores because it only counts
        /// informations keys.
        /// </summary>
        private readonly HashSet<long> readIds = new HashSet<long>();
        /// <summary>
        /// Rebuilt whole by each Apply; null before the first fetch and after a clear.
        /// </summary>
        private InformationDataSet informationData;

        public NewsService(List<SpecialNews> special_news)
        {
            // A null list becomes an empty one, so LoginNewses is never null.
            LoginNewses = special_news ?? new List<SpecialNews>();
        }

        public List<SpecialNews> LoginNewses { get; private set; }

        public InformationDataSet InformationData
        {
            get { return informationData; }
        }

        public long LastFetchInformationTime { get; private set; }

        public int UnreadInformationCount
        {
            // Example: keys 5, 6 and 7 with readIds {6, 9} give 2.
            get { return informations.Keys.Count(id => !readIds.Contains(id)); }
        }

        public void ClearInformationDataCache()
        {
            informations.Clear();
            readIds.Clear();
            informationData = null;
        }

        public void MarkInformationRead(InformationCategory category, long id)
        {
            // HashSet.Add returns false for an id already present, so the remote call is made only
            // the first time an id is marked.
            if (readIds.Add(id))
            {
                G.newsServiceRemote.InformationRead(category, new List<long> { id }, null, () => { });
            }
        }

        /// <summary>
        /// Marks every fetched information of the category read, up to the newest one.
        /// </summary>
        public void ReadInformation(InformationCategory category, Action callback)
        {
            // The newest fetched id is the read-up-to bound, or 0 when nothing is fetched; the id
            // list argument is null in this call.
            long newest = informations.Count == 0 ? 0 : informations.Keys.Max();
            foreach (var id in informations.Keys)
            {
                // Every key of informations is added to readIds locally before the remote call is
                // made.
                readIds.Add(id);
            }
            G.newsServiceRemote.InformationRead(category, null, newest, () =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public void InfomationMaintenanceNewsRead(long operation_news_id, OperationMaintenanceNewsType news_type, Action callback)
        {
            // Added locally before the remote call, whatever its outcome.
            readIds.Add(operation_news_id);
            G.newsServiceRemote.InfomationMaintenanceNewsRead(operation_news_id, news_type, callback);
        }

        public void FetchInformations(Action callback = null)
        {
            G.newsServiceRemote.InformationGetAll(r =>
            {
                Apply(r.operation_news, r.operation_news_read);
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public void FetchNextPageInformation(InformationCategory category, Action callback = null)
        {
            // The oldest fetched id, or 0 when empty, is the paging point; with keys 40 to 60 the
            // call passes 40.
            long oldest = informations.Count == 0 ? 0 : informations.Keys.Min();
            G.newsServiceRemote.InformationGetNextPage(category, oldest, r =>
            {
                Apply(r.operation_news, r.operation_news_read);
                if (callback != null)
                {
                    callback();
                }
            });
        }

        private void Apply(List<OperationNews> news, List<OperationNewsRead> read)
        {
            foreach (var n in news)
            {
                informations[n.id] = n;
            }
            foreach (var r in read)
            {
                readIds.Add(r.operation_news_id);
            }
            // A fresh data set is built instead of appending, so the is_new flags also reflect
            // read records that arrived in this reply.
            informationData = new InformationDataSet();
            foreach (var n in informations.Values.OrderByDescending(n => n.id))
            {
                // The title is translated from its dictionary id; created_at falls back to
                // display_start when deploy_time is null.
                informationData.OperationNews.Add(new Information
                {
                    title = Localizer.Translate(n.title_dict_id), details = n.message, is_new = !readIds.Contains(n.id),
                    created_at = n.deploy_time ?? n.display_start,
                });
            }
            // Stamped with the clock's current value after every fetch, whichever kind.
            LastFetchInformationTime = G.Clock.Now;
        }
    }
}
