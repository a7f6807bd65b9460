/*
 * Typed wrapper over a string-keyed dictionary of per-player settings and read markers. Getters
 * cast the stored object and fall back to null or a default when the key is missing or holds
 * another type. Setters skip unchanged values. Otherwise they write to Data and queue a one-key
 * dictionary with G.commandQueue.AddPersonData. Numbers are stored as boxed longs, lists as
 * List<object> of longs and flags as 1 or 0.
 */
namespace DataModelImplements
{
	using System.Collections.Generic;

	public class PersonDataService
	{
		public PersonDataService(Dictionary<string, object> data)
		{
			Data = data;
		}

		public Dictionary<string, object> Data { get; private set; }

		/// <summary>
		/// A missing key and a key stored with a null value both give null.
		/// </summary>
		private object GetPersonData(string key)
		{
			if (Data.ContainsKey(key))
			{
				return Data[key];
			}
			return null;
		}

		private void SetPersonData(string key, object value)
		{
			Data[key] = value;
			var dict = new Dictionary<string, object>();
			dict[key] = value;
			// Only the changed key is queued, with an empty list as the second argument.
			G.commandQueue.AddPersonData(dict, new List<string>());
		}

		private string GetString(string key)
		{
			return GetPersonData(key) as string;
		}

		private void SetString(string key, string value)
		{
			// Equal strings, including two nulls, cause no write and nothing is queued.
			if (GetString(key) == value)
			{
				return;
			}
			SetPersonData(key, value);
		}

		private long? GetLong(string key)
		{
			// The as long? cast only matches a boxed long. A boxed int or any other type gives
			// null.
			return GetPersonData(key) as long?;
		}

		private void SetLong(string key, long value)
		{
			var val = GetLong(key);
			// The write is skipped when the stored value already equals the new one.
			if (val == value && val != null)
			{
				return;
			}
			SetPersonData(key, value);
		}

		private List<long> GetListLong(string key)
		{
			var v1 = GetPersonData(key) as List<object>;
			if (v1 == null)
			{
				return null;
			}
			var v2 = new List<long>();
			foreach (var i in v1)
			{
				// Elements that are not boxed longs are dropped, so [1L, "x", 3L] reads as [1, 3].
				var v = i as long?;
				if (v == null)
				{
					continue;
				}
				v2.Add(v.Value);
			}
			return v2;
		}

		private void SetListLong(string key, List<long> value)
		{
			var v = GetListLong(key);
			// The lists are compared as sets, so order and duplicates are ignored. [1, 2, 2]
			// matches [2, 1], and nothing is written.
			if (IsListLongEquals(v, value))
			{
				return;
			}
			List<object> v2 = null;
			if (value != null)
			{
				v2 = new List<object>();
				foreach (var i in value)
				{
					v2.Add(i);
				}
			}
			// A null value keeps the key and stores null under it.
			SetPersonData(key, v2);
		}

		private bool IsListLongEquals(List<long> list1, List<long> list2)
		{
			if (list1 == null && list2 == null)
			{
				return true;
			}
			if (list1 == null || list2 == null)
			{
				return false;
			}
			var hashSet1 = new HashSet<long>(list1);
			var hashSet2 = new HashSet<long>(list2);
			return hashSet1.SetEquals(hashSet2);
		}

		public string GetHelpState(string bigCategoryTransKey, string smallCategoryTransKey)
		{
			// The key has the form HELP_{big}/{small}, and it is shared with SetHelpState.
			return GetString(string.Format("HELP_{0}/{1}", bigCategoryTransKey, smallCategoryTransKey));
		}

		public void SetHelpState(string bigCategoryTransKey, string smallCategoryTransKey, string val)
		{
			SetString(string.Format("HELP_{0}/{1}", bigCategoryTransKey, smallCategoryTransKey), val);
		}

		public List<long> ShopNew
		{
			get
			{
				return GetListLong("ShopCommodity__NEW");
			}
			set
			{
				SetListLong("ShopCommodity__NEW", value);
			}
		}

		public List<long> GetCreatingSoldierBuildingsForNavi()
		{
			return GetListLong("NavigationText_CreatingSoldierBuildings");
		}

		public void SetCreatingSoldierBuildingsForNavi(List<long> ids)
		{
			SetListLong("NavigationText_CreatingSoldierBuildings", ids);
		}

		public List<long> CITY_READ_BUILDINGS
		{
			get
			{
				return GetListLong("CITY_READ_BUILDINGS");
			}
			set
			{
				SetListLong("CITY_READ_BUILDINGS", value);
			}
		}

		public int GetCivilizationAgeEvolveProgress(int civilizationId)
		{
			var val = GetLong(string.Format("Civilization_{0}_AgeEnvolved", civilizationId));
			if (val == null)
			{
				// A civilization with nothing stored counts as age step 1.
				return 1;
			}
			return (int)val.Value;
		}

		public void SetCivilizationAgeEvolveProgress(int civilizationId, int step)
		{
			SetLong(string.Format("Civilization_{0}_AgeEnvolved", civilizationId), step);
			// The objective service is notified on every call, even when SetLong skipped the
			// write.
			G.objectiveService.SetIncreaseAgeObjective(civilizationId, step);
		}

		public int GetUnlockedCivilizationProgress(int civilizationId)
		{
			var val = GetLong(string.Format("Civilization_{0}_Unlocked", civilizationId));
			if (val == null)
			{
				return 0;
			}
			return (int)val.Value;
		}

		public void SetUnlockedCivilizationProgress(int civilizationId)
		{
			// Only the value 1 is ever written, and a missing key reads as 0.
			SetLong(string.Format("Civilization_{0}_Unlocked", civilizationId), 1);
		}

		public List<long> readtitles
		{
			get
			{
				return GetListLong("readtitles");
			}
			set
			{
				SetListLong("readtitles", value);
			}
		}

		public List<long> readobjectives
		{
			get
			{
				return GetListLong("readobjectives");
			}
			set
			{
				SetListLong("readobjectives", value);
			}
		}

		public List<long> ReadEmblems
		{
			get
			{
				return GetListLong("reademblems");
			}
			set
			{
				SetListLong("reademblems", value);
			}
		}

		public List<long> NewHeroes
		{
			get
			{
				return GetListLong("NewHeroes");
			}
			set
			{
				SetListLong("NewHeroes", value);
			}
		}

		public List<long> ReadAllianceMembers
		{
			get
			{
				var list = GetListLong("ReadAllianceMembers");
				if (list == null || list.Count <= 0)
				{
					// A missing or empty list reads as a list holding only the player's own ID.
					return new List<long>{(long)G.playerService.ID};
				}
				return list;
			}
			set
			{
				SetListLong("ReadAllianceMembers", value);
			}
		}

		public List<long> ReadAllianceJoinApplications
		{
			get
			{
				var list = GetListLong("ReadAllianceJoinApplications");
				if (list == null)
				{
					// A missing list reads as a new empty list, and nothing is stored.
					return new List<long>();
				}
				return list;
			}
			set
			{
				SetListLong("ReadAllianceJoinApplications", value);
			}
		}

		public bool CanConnectFacebook
		{
			get
			{
				return (GetLong("OptionService__FACEBOOK") ?? 0) != 0;
			}
			set
			{
				SetLong("OptionService__FACEBOOK", value ? 1 : 0);
			}
		}

		public bool CanConnectTwitter
		{
			get
			{
				return (GetLong("OptionService__TWITTER") ?? 0) != 0;
			}
			set
			{
				SetLong("OptionService__TWITTER", value ? 1 : 0);
			}
		}

		public bool CanConnectGoogle
		{
			get
			{
				return (GetLong("OptionService__GOOGLE") ?? 0) != 0;
			}
			set
			{
				SetLong("OptionService__GOOGLE", value ? 1 : 0);
			}
		}

		public int? ReviewRequestCurrentVersion
		{
			get
			{
				var val = GetLong("ReviewRequestService__VERSION");
				if (val == null)
				{
					return null;
				}
				return (int)val.Value;
			}
			set
			{
				// A null value throws InvalidOperationException from Nullable.Value. The same
				// holds for the other nullable setters below.
				SetLong("ReviewRequestService__VERSION", value.Value);
			}
		}

		public long? ReviewRequestLastUpgraded
		{
			get
			{
				return GetLong("ReviewRequestService__LAST_UPGRADED");
			}
			set
			{
				SetLong("ReviewRequestService__LAST_UPGRADED", value.Value);
			}
		}

		public long? EasyTutorialProgress
		{
			get
			{
				return GetLong("EasyTutorial_PROGRESS");
			}
			set
			{
				SetLong("EasyTutorial_PROGRESS", value.Value);
			}
		}

		public int? OpenEffectCampaignCategoryId
		{
			get
			{
				var val = GetLong("OpenEffect_CampaignCategoryId");
				if (val == null)
				{
					return null;
				}
				return (int)val.Value;
			}
			set
			{
				SetLong("OpenEffect_CampaignCategoryId", (int)value.Value);
			}
		}

		public long? LoginNewsRead
		{
			get
			{
				return GetLong("LoginNewsRead");
			}
			set
			{
				SetLong("LoginNewsRead", value.Value);
			}
		}

		public long ReadingAllianceId
		{
			set
			{
				var allianceId = GetLong("ReadingAllianceId");
				// When no alliance was stored, or a different one was, the read markers are reset.
				// For example, stored 5 and set 7 resets them, while set 5 keeps them. After the
				// reset, ReadAllianceMembers reads back as only the player's own ID.
				if (allianceId == null || value != allianceId && allianceId != null)
				{
					AllianceBbsReadId = 0;
					AllianceRevengeReadId = 0;
					ReadAllianceMembers = new List<long>();
					ReadAllianceJoinApplications = new List<long>();
				}
				SetLong("ReadingAllianceId", value);
			}
		}

		public long AllianceBbsReadId
		{
			get
			{
				var val = GetLong("AllianceBbsReadId");
				if (val == null)
				{
					return 0;
				}
				return val.Value;
			}
			set
			{
				SetLong("AllianceBbsReadId", value);
			}
		}

		public long AllianceRevengeReadId
		{
			get
			{
				var val = GetLong("AllianceRevengeReadId");
				if (val == null)
				{
					return 0;
				}
				return val.Value;
			}
			set
			{
				SetLong("AllianceRevengeReadId", value);
			}
		}

		public bool IsClearAsyncBattleTutorialDisplay
		{
			get
			{
				return (GetLong("IsClearAsyncBattleTutorialDisplay") ?? 0) != 0;
			}
			set
			{
				SetLong("IsClearAsyncBattleTutorialDisplay", value ? 1 : 0);
			}
		}

		public TechnologyTutorialProgress TechnologyTutorialProgress
		{
			get
			{
				// A missing key gives the enum value 0.
				return (TechnologyTutorialProgress)(GetLong("TechnologyTutorialProgress") ?? 0);
			}
			set
			{
				SetLong("TechnologyTutorialProgress", (long)value);
			}
		}

		public bool IsAdult
		{
			get
			{
				return (GetLong("IsAdult") ?? 0) != 0;
			}
			set
			{
				SetLong("IsAdult", value ? 1 : 0);
			}
		}

		public bool IsBattleRobEncounter
		{
			get
			{
				return (GetLong("IsBattleRobEncounter") ?? 0) != 0;
			}
			set
			{
				SetLong("IsBattleRobEncounter", value ? 1 : 0);
			}
		}

		public bool IsBattleRobLoseEvent
		{
			get
			{
				return (GetLong("IsBattleRobLoseEvent") ?? 0) != 0;
			}
			set
			{
				SetLong("IsBattleRobLoseEvent", value ? 1 : 0);
			}
		}

		public bool IsShowBattleRobExpect
		{
			get
			{
				return (GetLong("IsShowBattleRobExpect") ?? 0) != 0;
			}
			set
			{
				SetLong("IsShowBattleRobExpect", value ? 1 : 0);
			}
		}
	}
}
