/*
 * Turns the server's login-bonus info into view models and schedules login-time events. LoginBonus
 * copies the consecutive-day count and chance count, and makes one LoginBonusItem per shuffled
 * box. LoginBonusService is polled through GetEvents every IntervalSeconds. It offers a bonus
 * event when a bonus is pending or none is recorded for today, and a news event when unread login
 * news exist; Save records the handled day. A pending bonus waits in fetchedBonus until
 * GetLoginBonus hands it out once, and FetchBonus refills it from the remote shuffle call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sisters;

namespace DataModelImplements
{
		public class LoginBonusItem : DataModel.ILoginBonusItem
		{
				/// <summary>
				/// Hero elements map to the hero type and every other element to item; the sprite
				/// comes from the element's type and master id.
				/// </summary>
				public LoginBonusItem (GameElement element)
				{
						if (element.game_element_type == GameElementType.hero) {
								Type = DataModel.LoginBonusType.hero;
						} else {
								Type = DataModel.LoginBonusType.item;
						}
						SpriteName = G.gameElementDictionary.GetGraphic (element.game_element_type, element.element_m_id);
						Amount = element.amount > 0 ? string.Format ("{0}", element.amount) : element.amount.ToString ();
				}

				public DataModel.LoginBonusType Type { get; private set; }

				public string SpriteName { get; private set; }

				public string Amount { get; private set; }
		}

		public class LoginBonus : DataModel.ILoginBonus
		{
				public LoginBonus (LoginBonusInitialInfo loginInfo)
				{
						ConsecutiveDays = loginInfo.consecutive_days;
						ChanceCount = loginInfo.chance_count;
						Boxes = new List<DataModel.ILoginBonusItem> ();

						foreach (GameElement element in loginInfo.shuffled_boxes) {
								Boxes.Add (new LoginBonusItem (element));
						}
				}

				public int ConsecutiveDays { get; private set; }

				public int ChanceCount { get; private set; }

				public IList<DataModel.ILoginBonusItem> Boxes { get; private set; }
		}

		public class LoginBonusService : IEventTriggerable, DataModel.ILoginBonusService
		{
				/// <summary>
				/// Day number, in TotalDaysInAoeTime units, of the last recorded bonus. When it is
				/// null, the next GetEvents call offers a bonus event.
				/// </summary>
				private int? lastFetchDate;
				/// <summary>
				/// Set by GetEvents and used by FetchBonus as its fallback date, so a FetchBonus
				/// before any GetEvents call falls back to 0.
				/// </summary>
				private int today;


				public LoginBonusService (LoginBonusInitialInfo info)
				{
						lastFetchDate = info.last_bonus_aoe_date;

						// With no chances left there is nothing to show, so fetchedBonus stays
						// null.
						if (info.chance_count <= 0) {
								return;
						}
						fetchedBonus = new LoginBonus (info);
				}

				public DataModel.ILoginBonus fetchedBonus { get; private set; }

				public int IntervalSeconds {
						get {
								return TimeUtil.MINUTE_SECS;
						}
				}

				public List<CityEvent> GetEvents ()
				{
						// Stays null when no event is due, so callers receive null rather than an
						// empty list.
						List<CityEvent> events = null;

						if(!G.playerService.IsTutorialClear) {
							return events;
						}

						today = TimeUtil.TotalDaysInAoeTime (G.Clock.Now);

						// A null lastFetchDate never equals today, so it also triggers the bonus
						// event.
						if (fetchedBonus != null || lastFetchDate != today) {
							events = new List<CityEvent> ();
							events.Add (new LoginBonusEvent (today));
						}

						// News is offered at most once per day: only while the stored read day
						// differs from today and at least one login news entry exists.
						if (G.personDataService.LoginNewsRead != today && G.newsService.LoginNewses.Count > 0) {
								if (events == null) {
										events = new List<CityEvent> ();
								}
								events.Add (new LoginNewsEvent ());
						}

						return events;
				}

				public void Save (CityEvent cityEvent)
				{
						LoginBonusEvent bonusEvent = cityEvent as LoginBonusEvent;
						LoginNewsEvent newsEvent = cityEvent as LoginNewsEvent;
						
						if (bonusEvent != null) {
								lastFetchDate = bonusEvent.Today;
						}
						
						if (newsEvent != null) {
								G.personDataService.LoginNewsRead = TimeUtil.TotalDaysInAoeTime (G.Clock.Now);
						}
				}

				/// <summary>
				/// Hands the bonus out once: fetchedBonus is cleared after the callback, so a
				/// second call throws until a new bonus is stored.
				/// </summary>
				public void GetLoginBonus (Action<DataModel.ILoginBonus> callback)
				{
						if (fetchedBonus == null) {
								throw new System.Exception ("Call this method after calling ShuffleBonus or AlreadyFetched returns true.");
						}
						
						callback.Invoke (fetchedBonus);
						fetchedBonus = null;
				}

				/// <summary>
				/// lastFetchDate is always updated from the response, but fetchedBonus is only
				/// replaced when chance_count is positive; the callback runs in either case.
				/// </summary>
				public void FetchBonus (Action callback)
				{
						G.loginBonusServiceRemote.Shuffle ((res) => {
							lastFetchDate = res.login_bonus_info.last_bonus_aoe_date ?? today;
							if(res.login_bonus_info.chance_count > 0) {
								fetchedBonus = new LoginBonus(res.login_bonus_info);
								// This takes the server value, keeping the fallback when the
								// server gives none.
								lastFetchDate = res.login_bonus_info.last_bonus_aoe_date ?? today;
								
								// 開封前ボックス更新
								if (res.rewards.Count != 0) {
									G.rewardService.SetNotOpenedList (res.rewards);
								}
							}

							callback.Invoke ();
						});
				}

				/// <summary>
				/// True while a bonus is held and GetLoginBonus has not yet handed it out.
				/// </summary>
				public bool AlreadyFethced {
						get { return fetchedBonus != null; }
				}
		}
}
