/*
 * Runs a polled state machine that turns server counts into city events. While the state is Idle,
 * a GetEvents call asks G.city for the latest reward and information counts and any maintenance
 * news, and sets the state to Wait. The callback stores the results and sets the state to
 * Response. The next GetEvents call turns the stored values into events and goes back to Idle,
 * unless a maintenance notice is pending. In that case only the read callback started by Save
 * returns the state to Idle.
 */
namespace DataModelImplements
{
	using System.Collections.Generic;
	using Sisters;
	using DataModel;

	public class NotificationService : IEventTriggerable
	{
		/// <summary>
		/// IntervalSeconds drops to 0 when a response arrives and goes back to this value once the
		/// events have been handed out.
		/// </summary>
		private const int DefalutIntervalSeconds = 60;

		public enum ConnectStatus
		{
			Idle,
			Wait,
			Response,
		}

		private int? informationCount;
		private int? rewardCount;
		private long countTimestamp;
		private ConnectStatus connectStatus = ConnectStatus.Idle;
		private int nowIntervalSeconds = DefalutIntervalSeconds;
		private bool existNoticeEvent = false;
		private OperationMaintenanceNews maintenanceNews;
		private bool shouldDisplayMaintenanceNotice = false;

		public NotificationService()
		{
		}

		public int IntervalSeconds { get { return nowIntervalSeconds; } }

		public List<CityEvent> GetEvents()
		{
			List<CityEvent> list = null;
			// Before the tutorial is cleared, no request is made and null is returned.
			if (!G.playerService.IsTutorialClear)
			{
				return list;
			}
			switch (connectStatus)
			{
				case ConnectStatus.Idle:
					{
						connectStatus = ConnectStatus.Wait;
						G.city.GetLatestRewardAndInformationCount(delegate(int rc, int ic, OperationMaintenanceNews mn, long ts)
						{
							rewardCount = rc;
							informationCount = ic;
							countTimestamp = ts;
							if (mn != null)
							{
								maintenanceNews = mn;
								shouldDisplayMaintenanceNotice = true;
							}
							nowIntervalSeconds = 0;
							connectStatus = ConnectStatus.Response;
						});
						break;
					}
				case ConnectStatus.Response:
					{
						if (informationCount != null || rewardCount != null)
						{
							if (list == null)
							{
								list = new List<CityEvent>();
							}
							if (informationCount != null)
							{
								list.Add(new InformationCountEvent(informationCount.Value, countTimestamp));
								// Each count is cleared after it becomes an event, so it is
								// reported once per response.
								informationCount = null;
							}
							if (rewardCount != null)
							{
								list.Add(new RewardCountEvent(rewardCount.Value, countTimestamp));
								rewardCount = null;
							}
						}
						if (existNoticeEvent)
						{
							if (list == null)
							{
								list = new List<CityEvent>();
							}
							list.Add(new ReviewEvent());
						}
						if (shouldDisplayMaintenanceNotice)
						{
							if (list == null)
							{
								list = new List<CityEvent>();
							}
							list.Add(new MaintenanceNotificationEvent(maintenanceNews.description, maintenanceNews.start_time, maintenanceNews.end_time));
						}
						else
						{
							// While a maintenance notice is pending, the state stays Response, so
							// the notice is added again on every call until it is marked read.
							connectStatus = ConnectStatus.Idle;
						}
						nowIntervalSeconds = DefalutIntervalSeconds;
						break;
					}
				default:
					{
						break;
					}
			}
			return list;
		}

		public void Save(CityEvent cityEvent)
		{
			existNoticeEvent = false;
			if (shouldDisplayMaintenanceNotice)
			{
				// The state goes back to Idle only after the read request completes.
				G.newsService.InfomationMaintenanceNewsRead(maintenanceNews.operation_news_id, maintenanceNews.news_type, delegate
				{
					shouldDisplayMaintenanceNotice = false;
					connectStatus = ConnectStatus.Idle;
				});
			}
		}
	}
}
