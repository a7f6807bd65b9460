/*
 * Defines serializable data models for a player's state, such as the full player snapshot, heroes,
 * items, shop purchase counters, objective statistics, possessions, resource bonuses and rewards.
 * Each class can be built two ways: from explicit field values, or from a string-keyed dictionary
 * read through IDLiteBase helpers. Nested models are built by casting a sub-dictionary and passing
 * it to that model's own dictionary constructor, and lists go through GetList with a per-element
 * factory. Serialize writes the same keys back, ToString prints every field, and some classes add
 * interface accessors that query DataModelImplements.G for master data, the clock and city
 * capacity.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



namespace Sisters
{
	/// <summary>
	/// Full player snapshot. Every field travels under a key identical to its name in the
	/// dictionary constructor, ToString and Serialize, so renaming a field means changing the key
	/// string in all three places.
	/// </summary>
	[Serializable]
	public class PersonDataModel : IDLiteBase {
		/// <summary>
		/// List fields are filled element by element through GetList factories and written back
		/// through SerializeList, so each element type must offer both a dictionary constructor and
		/// Serialize.
		/// </summary>
		public List<AllianceLimitedCommodityCounter> alliance_limited_commodity_counter;
		/// <summary>
		/// alliance and my_join_application are the only object fields that the dictionary
		/// constructor and Serialize check for null, so a player without an alliance or pending
		/// application round-trips as null.
		/// </summary>
		public PrivateAlliance alliance;
		public List<AllianceMemberWithPersonInfo> alliance_member_list;
		public AllianceJoinAppWithAllianceInfo my_join_application;
		public List<PersonBattleDeck> decks;
		public List<PersonHero> heroes;
		public List<PersonItem> items;
		public List<PersonLimitedCommodityCounter> limited_commodity_counter;
		/// <summary>
		/// Unlike alliance, person is built and serialized without a null check, so Serialize
		/// throws NullReferenceException if it is null; the same holds for
		/// async_offensive_battle_count, login_bonus_info, interior and data_link.
		/// </summary>
		public PrivatePerson person;
		public string token;
		public string dbhash;
		public AsyncOffensiveBattleCount async_offensive_battle_count;
		public LoginBonusInitialInfo login_bonus_info;
		public List<SpecialNews> special_news;
		public int one_x_one_expand_object_destroyed_count;
		public int two_x_two_expand_object_destroyed_count;
		public int four_x_four_expand_object_destroyed_count;
		public List<PersonAchievedObjective> achieved_objectives;
		public List<PersonObjectiveStatistic> objective_statistic;
		public Interior interior;
		public DeviceDataLinkState data_link;
		public int rob_req;
		public bool is_in_japan;
		/// <summary>
		/// Stores each argument by reference with no validation; passing null for a non-checked
		/// object field is accepted here but makes Serialize fail later.
		/// </summary>
		public PersonDataModel(List<AllianceLimitedCommodityCounter> alliance_limited_commodity_counter, PrivateAlliance alliance, List<AllianceMemberWithPersonInfo> alliance_member_list, AllianceJoinAppWithAllianceInfo my_join_application, List<PersonBattleDeck> decks, List<PersonHero> heroes, List<PersonItem> items, List<PersonLimitedCommodityCounter> limited_commodity_counter, PrivatePerson person, string token, string dbhash, AsyncOffensiveBattleCount async_offensive_battle_count, LoginBonusInitialInfo login_bonus_info, List<SpecialNews> special_news, int one_x_one_expand_object_destroyed_count, int two_x_two_expand_object_destroyed_count, int four_x_four_expand_object_destroyed_count, List<PersonAchievedObjective> achieved_objectives, List<PersonObjectiveStatistic> objective_statistic, Interior interior, DeviceDataLinkState data_link, int rob_req, bool is_in_japan)
		{
			this.alliance_limited_commodity_counter = alliance_limited_commodity_counter;
			this.alliance = alliance;
			this.alliance_member_list = alliance_member_list;
			this.my_join_application = my_join_application;
			this.decks = decks;
			this.heroes = heroes;
			this.items = items;
			this.limited_commodity_counter = limited_commodity_counter;
			this.person = person;
			this.token = token;
			this.dbhash = dbhash;
			this.async_offensive_battle_count = async_offensive_battle_count;
			this.login_bonus_info = login_bonus_info;
			this.special_news = special_news;
			this.one_x_one_expand_object_destroyed_count = one_x_one_expand_object_destroyed_count;
			this.two_x_two_expand_object_destroyed_count = two_x_two_expand_object_destroyed_count;
			this.four_x_four_expand_object_destroyed_count = four_x_four_expand_object_destroyed_count;
			this.achieved_objectives = achieved_objectives;
			this.objective_statistic = objective_statistic;
			this.interior = interior;
			this.data_link = data_link;
			this.rob_req = rob_req;
			this.is_in_japan = is_in_japan;
		}
		/// <summary>
		/// Reads every key from dict; order of the assignments does not matter because no field
		/// depends on another.
		/// </summary>
		public PersonDataModel(Dictionary<string, object> dict)
		{
			// Each list element is cast to Dictionary<string, object> inside the factory, so a
			// non-dictionary element raises InvalidCastException.
			this.alliance_limited_commodity_counter = IDLiteBase.GetList<AllianceLimitedCommodityCounter>(dict,"alliance_limited_commodity_counter",(o) => new AllianceLimitedCommodityCounter((Dictionary<string, object>)o));
			// GetItem is called twice, once for the null test and once for the value; a null value
			// leaves the field null instead of building an empty alliance.
			this.alliance = IDLiteBase.GetItem(dict, "alliance") == null ? null : new PrivateAlliance((Dictionary<string, object>)IDLiteBase.GetItem(dict, "alliance"));
			this.alliance_member_list = IDLiteBase.GetList<AllianceMemberWithPersonInfo>(dict,"alliance_member_list",(o) => new AllianceMemberWithPersonInfo((Dictionary<string, object>)o));
			this.my_join_application = IDLiteBase.GetItem(dict, "my_join_application") == null ? null : new AllianceJoinAppWithAllianceInfo((Dictionary<string, object>)IDLiteBase.GetItem(dict, "my_join_application"));
			this.decks = IDLiteBase.GetList<PersonBattleDeck>(dict,"decks",(o) => new PersonBattleDeck((Dictionary<string, object>)o));
			this.heroes = IDLiteBase.GetList<PersonHero>(dict,"heroes",(o) => new PersonHero((Dictionary<string, object>)o));
			this.items = IDLiteBase.GetList<PersonItem>(dict,"items",(o) => new PersonItem((Dictionary<string, object>)o));
			this.limited_commodity_counter = IDLiteBase.GetList<PersonLimitedCommodityCounter>(dict,"limited_commodity_counter",(o) => new PersonLimitedCommodityCounter((Dictionary<string, object>)o));
			// No null test here: whatever GetItem returns for person is cast and passed straight
			// to the PrivatePerson constructor.
			this.person = new PrivatePerson((Dictionary<string, object>)IDLiteBase.GetItem(dict, "person"));
			// token and dbhash are read through ParseString and written back unchanged by
			// Serialize.
			this.token = ParseString(IDLiteBase.GetItem(dict, "token"));
			this.dbhash = ParseString(IDLiteBase.GetItem(dict, "dbhash"));
			this.async_offensive_battle_count = new AsyncOffensiveBattleCount((Dictionary<string, object>)IDLiteBase.GetItem(dict, "async_offensive_battle_count"));
			this.login_bonus_info = new LoginBonusInitialInfo((Dictionary<string, object>)IDLiteBase.GetItem(dict, "login_bonus_info"));
			this.special_news = IDLiteBase.GetList<SpecialNews>(dict,"special_news",(o) => new SpecialNews((Dictionary<string, object>)o));
			// The three destroyed-object counts are read as int through ParseInt and serialized as
			// boxed ints under the same keys.
			this.one_x_one_expand_object_destroyed_count = ParseInt(IDLiteBase.GetItem(dict, "one_x_one_expand_object_destroyed_count"));
			this.two_x_two_expand_object_destroyed_count = ParseInt(IDLiteBase.GetItem(dict, "two_x_two_expand_object_destroyed_count"));
			this.four_x_four_expand_object_destroyed_count = ParseInt(IDLiteBase.GetItem(dict, "four_x_four_expand_object_destroyed_count"));
			this.achieved_objectives = IDLiteBase.GetList<PersonAchievedObjective>(dict,"achieved_objectives",(o) => new PersonAchievedObjective((Dictionary<string, object>)o));
			this.objective_statistic = IDLiteBase.GetList<PersonObjectiveStatistic>(dict,"objective_statistic",(o) => new PersonObjectiveStatistic((Dictionary<string, object>)o));
			this.interior = new Interior((Dictionary<string, object>)IDLiteBase.GetItem(dict, "interior"));
			this.data_link = new DeviceDataLinkState((Dictionary<string, object>)IDLiteBase.GetItem(dict, "data_link"));
			this.rob_req = ParseInt(IDLiteBase.GetItem(dict, "rob_req"));
			// is_in_japan is read through ParseBool and written back as a boxed bool.
			this.is_in_japan = ParseBool(IDLiteBase.GetItem(dict, "is_in_japan"));
		}
		public override string ToString()
		{
			// List fields are concatenated through List<T>.ToString, which yields the list's type
			// name, not its elements; nested objects use their own ToString.
			return "PersonDataModel" + "(alliance_limited_commodity_counter=" + alliance_limited_commodity_counter + ", alliance=" + alliance + ", alliance_member_list=" + alliance_member_list + ", my_join_application=" + my_join_application + ", decks=" + decks + ", heroes=" + heroes + ", items=" + items + ", limited_commodity_counter=" + limited_commodity_counter + ", person=" + person + ", token=" + token + ", dbhash=" + dbhash + ", async_offensive_battle_count=" + async_offensive_battle_count + ", login_bonus_info=" + login_bonus_info + ", special_news=" + special_news + ", one_x_one_expand_object_destroyed_count=" + one_x_one_expand_object_destroyed_count + ", two_x_two_expand_object_destroyed_count=" + two_x_two_expand_object_destroyed_count + ", four_x_four_expand_object_destroyed_count=" + four_x_four_expand_object_destroyed_count + ", achieved_objectives=" + achieved_objectives + ", objective_statistic=" + objective_statistic + ", interior=" + interior + ", data_link=" + data_link + ", rob_req=" + rob_req + ", is_in_japan=" + is_in_japan + ")";
		}
		/// <summary>
		/// Builds a new dictionary whose nested values come from each child's Serialize and whose
		/// lists come from SerializeList, mirroring the keys read by the dictionary constructor.
		/// </summary>
		public override Dictionary<string, object> Serialize()
		{
			return new Dictionary<string, object>()
			{
				{ "alliance_limited_commodity_counter", IDLiteBase.SerializeList<AllianceLimitedCommodityCounter>(alliance_limited_commodity_counter) },
				{ "alliance", (alliance == null ? null : alliance.Serialize()) },
				{ "alliance_member_list", IDLiteBase.SerializeList<AllianceMemberWithPersonInfo>(alliance_member_list) },
				{ "my_join_application", (my_join_application == null ? null : my_join_application.Serialize()) },
				{ "decks", IDLiteBase.SerializeList<PersonBattleDeck>(decks) },
				{ "heroes", IDLiteBase.SerializeList<PersonHero>(heroes) },
				{ "items", IDLiteBase.SerializeList<PersonItem>(items) },
				{ "limited_commodity_counter", IDLiteBase.SerializeList<PersonLimitedCommodityCounter>(limited_commodity_counter) },
				{ "person", person.Serialize() },
				{ "token", token },
				{ "dbhash", dbhash },
				{ "async_offensive_battle_count", async_offensive_battle_count.Serialize() },
				{ "login_bonus_info", login_bonus_info.Serialize() },
				{ "special_news", IDLiteBase.SerializeList<SpecialNews>(special_news) },
				{ "one_x_one_expand_object_destroyed_count", one_x_one_expand_object_destroyed_count },
				{ "two_x_two_expand_object_destroyed_count", two_x_two_expand_object_destroyed_count },
				{ "four_x_four_expand_object_destroyed_count", four_x_four_expand_object_destroyed_count },
				{ "achieved_objectives", IDLiteBase.SerializeList<PersonAchievedObjective>(achieved_objectives) },
				{ "objective_statistic", IDLiteBase.SerializeList<PersonObjectiveStatistic>(objective_statistic) },
				{ "interior", interior.Serialize() },
				{ "data_link", data_link.Serialize() },
				{ "rob_req", rob_req },
				{ "is_in_japan", is_in_japan }
			};
		}
	}


	/// <summary>
	/// Pairs a dictionary of changed entries with a list of removed key names; the dictionary is
	/// kept untyped and is not parsed into models here.
	/// </summary>
	[Serializable]
	public class PersonDataResult : IDLiteBase {
		public Dictionary<string, object> changed_dict;
		public List<string> removed_keys;
		public PersonDataResult(Dictionary<string, object> changed_dict, List<string> removed_keys)
		{
			this.changed_dict = changed_dict;
			this.removed_keys = removed_keys;
		}
		public PersonDataResult(Dictionary<string, object> dict)
		{
			// A direct cast with no conversion: a null value gives a null field, while a value of
			// any other type than Dictionary<string, object> throws InvalidCastException.
			this.changed_dict = (Dictionary<string, object>)IDLiteBase.GetItem(dict, "changed_dict");
			// Each removed key goes through ParseString, so the list holds strings even if the
			// source elements were other objects.
			this.removed_keys = IDLiteBase.GetList<string>(dict,"removed_keys",(o) => ParseString(o));
		}
		public override string ToString()
		{
			return "PersonDataResult" + "(changed_dict=" + changed_dict + ", removed_keys=" + removed_keys + ")";
		}
		/// <summary>
		/// Returns the same dictionary and list instances held in the fields, so changes to the
		/// result are visible in this object.
		/// </summary>
		public override Dictionary<string, object> Serialize()
		{
			return new Dictionary<string, object>()
			{
				{ "changed_dict", changed_dict },
				{ "removed_keys", removed_keys }
			};
		}
	}


	/// <summary>
	/// Profile of another player paired with that player's alliance; alliance may be null and is
	/// null-checked both when read and when serialized, while person is not.
	/// </summary>
	[Serializable]
	public class PersonGetProfileBySnsResponse : IDLiteBase {
		public OtherPerson person;
		public OtherAlliance alliance;
		public PersonGetProfileBySnsResponse(OtherPerson person, OtherAlliance alliance)
		{
			this.person = person;
			this.alliance = alliance;
		}
		public PersonGetProfileBySnsResponse(Dictionary<string, object> dict)
		{
			// person is always constructed from whatever GetItem returns, so its presence is
			// required for Serialize to succeed.
			this.person = new OtherPerson((Dictionary<string, object>)IDLiteBase.GetItem(dict, "person"));
			this.alliance = IDLiteBase.GetItem(dict, "alliance") == null ? null : new OtherAlliance((Dictionary<string, object>)IDLiteBase.GetItem(dict, "alliance"));
		}
		public override string ToString()
		{
			return "PersonGetProfileBySnsResponse" + "(person=" + person + ", alliance=" + alliance + ")";
		}
		public override Dictionary<string, object> Serialize()
		{
			return new Dictionary<string, object>()
			{
				{ "person", person.Serialize() },
				{ "alliance", (alliance == null ? null : alliance.Serialize()) }
			};
		}
	}


	/// <summary>
	/// Same shape and null rules as PersonGetProfileBySnsResponse: person required, alliance
	/// optional.
	/// </summary>
	[Serializable]
	public class PersonGetProfileResponse : IDLiteBase {
		public OtherPerson person;
		public OtherAlliance alliance;
		public PersonGetProfileResponse(OtherPerson person, OtherAlliance alliance)
		{
			this.person = person;
			this.alliance = alliance;
		}
		public PersonGetProfileResponse(Dictionary<string, object> dict)
		{
			this.person = new OtherPerson((Dictionary<string, object>)IDLiteBase.GetItem(dict, "person"));
			this.alliance = IDLiteBase.GetItem(dict, "alliance") == null ? null : new OtherAlliance((Dictionary<string, object>)IDLiteBase.GetItem(dict, "alliance"));
		}
		public override string ToString()
		{
			return "PersonGetProfileResponse" + "(person=" + person + ", alliance=" + alliance + ")";
		}
		public override Dictionary<string, object> Serialize()
		{
			return new Dictionary<string, object>()
			{
				{ "person", person.Serialize() },
				{ "alliance", (alliance == null ? null : alliance.Serialize()) }
			};
		}
	}


	/// <summary>
	/// One hero owned by the player; id and created_at are parsed as 64-bit values through
	/// ParseLong, the rest as int through ParseInt.
	/// </summary>
	[Serializable]
	public class PersonHero : IDLiteBase {
		public Int64 id;
		public int exp;
		public int level_cap_up_count;
		public int level;
		public int hero_m_id;
		public Int64 created_at;
		public PersonHero(Int64 id, int exp, int level_cap_up_count, int level, int hero_m_id, Int64 created_at)
		{
			this.id = id;
			this.exp = exp;
			this.level_cap_up_count = level_cap_up_count;
			this.level = level;
			this.hero_m_id = hero_m_id;
			this.created_at = created_at;
		}
		public PersonHero(Dictionary<string, object> dict)
		{
			this.id = ParseLong(IDLiteBase.GetItem(dict, "id"));
			this.exp = ParseInt(IDLiteBase.GetItem(dict, "exp"));
			this.level_cap_up_count = ParseInt(IDLiteBase.GetItem(dict, "level_cap_up_count"));
			this.level = ParseInt(IDLiteBase.GetItem(dict, "level"));
			this.hero_m_id = ParseInt(IDLiteBase.GetItem(dict, "hero_m_id"));
			this.created_at = ParseLong(IDLiteBase.GetItem(dict, "created_at"));
		}
		public override string ToString()
		{
			return "PersonHero" + "(id=" + id + ", exp=" + exp + ", level_cap_up_count=" + level_cap_up_count + ", level=" + level + ", hero_m_id=" + hero_m_id + ", created_at=" + created_at + ")";
		}
		public override Dictionary<string, object> Serialize()
		{
			return new Dictionary<string, object>()
			{
				{ "id", id },
				{ "exp", exp },
				{ "level_cap_up_count", level_cap_up_count },
				{ "level", level },
				{ "hero_m_id", hero_m_id },
				{ "created_at", created_at }
			};
		}
	}


	/// <summary>
	/// Pairs a 64-bit person_id with a hero_m_id; no other behaviour beyond parsing and serializing
	/// the two values.
	/// </summary>
	[Serializable]
	public class PersonHeroKnown : IDLiteBase {
		public Int64 person_id;
		public int hero_m_id;
		public PersonHeroKnown(Int64 person_id, int hero_m_id)
		{
			this.person_id = person_id;
			this.hero_m_id = hero_m_id;
		}
		public PersonHeroKnown(Dictionary<string, object> dict)
		{
			this.person_id = ParseLong(IDLiteBase.GetItem(dict, "person_id"));
			this.hero_m_id = ParseInt(IDLiteBase.GetItem(dict, "hero_m_id"));
		}
		public override string ToString()
		{
			return "PersonHeroKnown" + "(person_id=" + person_id + ", hero_m_id=" + hero_m_id + ")";
		}
		public override Dictionary<string, object> Serialize()
		{
			return new Dictionary<string, object>()
			{
				{ "person_id", person_id },
				{ "hero_m_id", hero_m_id }
			};
		}
	}
	/// <summary>
	/// An owned item as item_m_id and amount; the interface properties below forward display data
	/// to the item master looked up by item_m_id.
	/// </summary>
	[Serializable]
	public class PersonItem : IDLiteBase , DataModel.IMyItemBase , DataModel.IMyItem {
		public int item_m_id;
		public int amount;
		public PersonItem(int item_m_id, int amount)
		{
			this.item_m_id = item_m_id;
			this.amount = amount;
		}
		public PersonItem(Dictionary<string, object> dict)
		{
			this.item_m_id = ParseInt(IDLiteBase.GetItem(dict, "item_m_id"));
			this.amount = ParseInt(IDLiteBase.GetItem(dict, "amount"));
		}
		public override string ToString()
		{
			return "PersonItem" + "(item_m_id=" + item_m_id + ", amount=" + amount + ")";
		}
		public override Dictionary<string, object> Serialize()
		{
			return new Dictionary<string, object>()
			{
				{ "item_m_id", item_m_id },
				{ "amount", amount }
			};
		}


		/// <summary>
		/// ItemMID and Amount return the raw fields, so both reflect any later change to item_m_id
		/// or amount.
		/// </summary>
		public int ItemMID
		{
			get
			{ return item_m_id;

			}
		}

		public int Amount
		{
			get
			{ return amount;

			}
		}
		/// <summary>
		/// Looked up from DataModelImplements.G.itemMRepos on every access, not cached; each of
		/// Type, Name, Graphic, Description, UseMessage and Atlas performs its own lookup.
		/// </summary>
		ItemMaster master
		{
			get
			{ return DataModelImplements.G.itemMRepos.GetItemMaster(ItemMID);
			}
		}

		/// <summary>
		/// Depends on GetItemMaster returning a master for item_m_id; what happens for an unknown
		/// id is decided by the repository.
		/// </summary>
		public ItemEffectType Type
		{
			get
			{
				return master.Type;

			}
		}

		public string Name
		{
			get
			{
				return master.Name;
			}
		}

		public string Graphic
		{
			get
			{
				return master.Graphic;
			}
		}

		public string Description
		{
			get
			{
				return master.Description;
			}
		}

		public string UseMessage
		{
			get
			{
				return master.UseMessage;
			}
		}

		public AtlasType Atlas
		{
			get { return master.atlas; }
		}


		/// <summary>
		/// Fixed limit returned for every item, independent of the item master and of amount.
		/// </summary>
		public int AmountLimit
		{
			get
			{
				return 99;
			}
		}



	}


	/// <summary>
	/// Per-player purchase counter for one shop commodity; last_reset_date is kept as an int and is
	/// not compared or reset in this class.
	/// </summary>
	[Serializable]
	public class PersonLimitedCommodityCounter : IDLiteBase {
		public int last_reset_date;
		public int shop_commodity_m_id;
		public int amount;
		public PersonLimitedCommodityCounter(int last_reset_date, int shop_commodity_m_id, int amount)
		{
			this.last_reset_date = last_reset_date;
			this.shop_commodity_m_id = shop_commodity_m_id;
			this.amount = amount;
		}
		public PersonLimitedCommodityCounter(Dictionary<string, object> dict)
		{
			this.last_reset_date = ParseInt(IDLiteBase.GetItem(dict, "last_reset_date"));
			this.shop_commodity_m_id = ParseInt(IDLiteBase.GetItem(dict, "shop_commodity_m_id"));
			this.amount = ParseInt(IDLiteBase.GetItem(dict, "amount"));
		}
		public override string ToString()
		{
			return "PersonLimitedCommodityCounter" + "(last_reset_date=" + last_reset_date + ", shop_commodity_m_id=" + shop_commodity_m_id + ", amount=" + amount + ")";
		}
		public override Dictionary<string, object> Serialize()
		{
			return new Dictionary<string, object>()
			{
				{ "last_reset_date", last_reset_date },
				{ "shop_commodity_m_id", shop_commodity_m_id },
				{ "amount", amount }
			};
		}
	}


	/// <summary>
	/// Running total for one objective group; the only class in this set with methods that change a
	/// field after construction.
	/// </summary>
	[Serializable]
	public class PersonObjectiveStatistic : IDLiteBase {
		public ObjectiveGroup objective_group;
		public Int64 total_value;
		public PersonObjectiveStatistic(ObjectiveGroup objective_group, Int64 total_value)
		{
			this.objective_group = objective_group;
			this.total_value = total_value;
		}
		public PersonObjectiveStatistic(Dictionary<string, object> dict)
		{
			// The group arrives as an integer and is cast to ObjectiveGroup without range checks;
			// Serialize casts it back to int so the round trip keeps the same number.
			this.objective_group = (ObjectiveGroup)ParseInt(IDLiteBase.GetItem(dict, "objective_group"));
			this.total_value = ParseLong(IDLiteBase.GetItem(dict, "total_value"));
		}
		public override string ToString()
		{
			return "PersonObjectiveStatistic" + "(objective_group=" + objective_group + ", total_value=" + total_value + ")";
		}
		public override Dictionary<string, object> Serialize()
		{
			return new Dictionary<string, object>()
			{
				{ "objective_group", (int)objective_group },
				{ "total_value", total_value }
			};
		}

        public ObjectiveGroup ObjectiveGroup
        {
            get
            {
                return objective_group;
            }
        }
        public Int64 TotalValue
        {
            get
            {
                return total_value;
            }
        }


        /// <summary>
        /// Adds a strictly positive increment to total_value; an increment of zero or below throws.
        /// Example: total 10, incr 5 gives 15; incr 0 throws.
        /// </summary>
        public void UpdateStatisticValueIncr( Int64 incr_value)
        {
            if(incr_value > 0)
            {
                total_value += incr_value;
            }else
            {
                throw new System.Exception("incr_value in UpdateStatisticValue should be greater than 0");
            }
        }
        /// <summary>
        /// total_valueを更新します
        /// total_valueを更新する場合はTrueを返す
        /// </summary>
        public bool UpdateStatisticValueTotal(Int64 total_value)
        {
            // Three outcomes: a positive value above the current total replaces it and returns
            // true; a negative value or one below the current total throws; a value equal to the
            // current total returns false. Example with current 10: 15 sets 15 and returns true,
            // 10 returns false, 5 throws; with current 0, passing 0 returns false.
            if(total_value > 0 && total_value > this.total_value)
            {
                this.total_value = total_value;
                return true;

            }else if(total_value < 0 || total_value < this.total_value){
                throw new System.Exception("total_value in UpdateStatisticValueTotal is invalid");
            }
            return false;
        }
    }


	/// <summary>
	/// Player's money, social points, four resources, merge bonus and civilization points; obtained
	/// and consumed civilization points are stored separately and no balance is derived here.
	/// </summary>
	[Serializable]
	public class PersonPossession : IDLiteBase {
		public int money;
		public int social_point;
		public int wood;
		public int stone;
		public int gold;
		public int food;
		public int merge_success_bonus;
		public int obtained_civilization_point;
		public int consumed_civilization_point;
		public PersonPossession(int money, int social_point, int wood, int stone, int gold, int food, int merge_success_bonus, int obtained_civilization_point, int consumed_civilization_point)
		{
			this.money = money;
			this.social_point = social_point;
			this.wood = wood;
			this.stone = stone;
			this.gold = gold;
			this.food = food;
			this.merge_success_bonus = merge_success_bonus;
			this.obtained_civilization_point = obtained_civilization_point;
			this.consumed_civilization_point = consumed_civilization_point;
		}
		public PersonPossession(Dictionary<string, object> dict)
		{
			this.money = ParseInt(IDLiteBase.GetItem(dict, "money"));
			this.social_point = ParseInt(IDLiteBase.GetItem(dict, "social_point"));
			this.wood = ParseInt(IDLiteBase.GetItem(dict, "wood"));
			this.stone = ParseInt(IDLiteBase.GetItem(dict, "stone"));
			this.gold = ParseInt(IDLiteBase.GetItem(dict, "gold"));
			this.food = ParseInt(IDLiteBase.GetItem(dict, "food"));
			this.merge_success_bonus = ParseInt(IDLiteBase.GetItem(dict, "merge_success_bonus"));
			this.obtained_civilization_point = ParseInt(IDLiteBase.GetItem(dict, "obtained_civilization_point"));
			this.consumed_civilization_point = ParseInt(IDLiteBase.GetItem(dict, "consumed_civilization_point"));
		}
		public override string ToString()
		{
			return "PersonPossession" + "(money=" + money + ", social_point=" + social_point + ", wood=" + wood + ", stone=" + stone + ", gold=" + gold + ", food=" + food + ", merge_success_bonus=" + merge_success_bonus + ", obtained_civilization_point=" + obtained_civilization_point + ", consumed_civilization_point=" + consumed_civilization_point + ")";
		}
		public override Dictionary<string, object> Serialize()
		{
			return new Dictionary<string, object>()
			{
				{ "money", money },
				{ "social_point", social_point },
				{ "wood", wood },
				{ "stone", stone },
				{ "gold", gold },
				{ "food", food },
				{ "merge_success_bonus", merge_success_bonus },
				{ "obtained_civilization_point", obtained_civilization_point },
				{ "consumed_civilization_point", consumed_civilization_point }
			};
		}
	}


	/// <summary>
	/// A timed resource rate bonus tied to building_id; expired_at is a 64-bit value and is not
	/// checked against the clock in this class.
	/// </summary>
	[Serializable]
	public class PersonResourceBonus : IDLiteBase {
		public int building_id;
		public int rate;
		public Int64 expired_at;
		public PersonResourceBonus(int building_id, int rate, Int64 expired_at)
		{
			this.building_id = building_id;
			this.rate = rate;
			this.expired_at = expired_at;
		}
		public PersonResourceBonus(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(IDLiteBase.GetItem(dict, "building_id"));
			this.rate = ParseInt(IDLiteBase.GetItem(dict, "rate"));
			this.expired_at = ParseLong(IDLiteBase.GetItem(dict, "expired_at"));
		}
		public override string ToString()
		{
			return "PersonResourceBonus" + "(building_id=" + building_id + ", rate=" + rate + ", expired_at=" + expired_at + ")";
		}
		public override Dictionary<string, object> Serialize()
		{
			return new Dictionary<string, object>()
			{
				{ "building_id", building_id },
				{ "rate", rate },
				{ "expired_at", expired_at }
			};
		}
	}

	/// <summary>
	/// A reward entry shown to the player; the interface accessors derive remaining time,
	/// claimability and display data from the fields plus global state in DataModelImplements.G.
	/// </summary>
	[Serializable]
	public class PersonReward : IDLiteBase , DataModel.IRewardElement {
		public Int64 id;
		public GameElementType game_element_type;
		public int element_m_id;
		public int amount;
		public int reward_reason;
		public Int64 show_start;
		/// <summary>
		/// show_end and opened_at are nullable: a null show_end marks a reward with no end, a null
		/// opened_at one with no opened time.
		/// </summary>
		public Int64? show_end;
		public Int64? opened_at;

        public PersonReward(Int64 id, GameElementType game_element_type, int element_m_id, int amount, int reward_reason, Int64 show_start, Int64? show_end, Int64? opened_at)
		{
			this.id = id;
			this.game_element_type = game_element_type;
			this.element_m_id = element_m_id;
			this.amount = amount;
			this.reward_reason = reward_reason;
			this.show_start = show_start;
			this.show_end = show_end;
			this.opened_at = opened_at;
		}
		public PersonReward(Dictionary<string, object> dict)
		{
			this.id = ParseLong(IDLiteBase.GetItem(dict, "id"));
			// game_element_type arrives as an integer and is cast to the enum with no range check;
			// an unlisted value later makes IsPossibleToClaime throw.
			this.game_element_type = (GameElementType)ParseInt(IDLiteBase.GetItem(dict, "game_element_type"));
			this.element_m_id = ParseInt(IDLiteBase.GetItem(dict, "element_m_id"));
			this.amount = ParseInt(IDLiteBase.GetItem(dict, "amount"));
			this.reward_reason = ParseInt(IDLiteBase.GetItem(dict, "reward_reason"));
			this.show_start = ParseLong(IDLiteBase.GetItem(dict, "show_start"));
			// Parsed through ParseNullableLong so an absent end or opened time stays null instead
			// of becoming zero.
			this.show_end = ParseNullableLong(IDLiteBase.GetItem(dict, "show_end"));
			this.opened_at = ParseNullableLong(IDLiteBase.GetItem(dict, "opened_at"));
		}
		public override string ToString()
		{
			return "PersonReward" + "(id=" + id + ", game_element_type=" + game_element_type + ", element_m_id=" + element_m_id + ", amount=" + amount + ", reward_reason=" + reward_reason + ", show_start=" + show_start + ", show_end=" + show_end + ", opened_at=" + opened_at + ")";
		}
		/// <summary>
		/// Nullable fields are boxed as they are, so a null show_end or opened_at is written as a
		/// null value under its key.
		/// </summary>
		public override Dictionary<string, object> Serialize()
		{
			return new Dictionary<string, object>()
			{
				{ "id", id },
				{ "game_element_type", (int)game_element_type },
				{ "element_m_id", element_m_id },
				{ "amount", amount },
				{ "reward_reason", reward_reason },
				{ "show_start", show_start },
				{ "show_end", show_end },
				{ "opened_at", opened_at }
			};
		}


		public Int64 ID
		{
			get
			{
				return id;
			}
		}
		public GameElementType GameElementType
		{
			get
			{
				return game_element_type;
			}
		}
		public int ElementId
		{
			get
			{
				return element_m_id;
			}
		}

		public int Amount
		{
			get
			{
				return amount;
			}
		}
		/// <summary>
		/// Remaining display time, clamped to zero so expired rewards never report a negative
		/// period.
		/// </summary>
		public Int64 Period
		{
			get
			{
				// A null show_end counts as 0, so a reward with no end reports 0 for any
				// non-negative clock value. Example: show_end 1000 with Now 900 gives 100; with
				// Now 1100 the raw -100 is clamped to 0.
				Int64 remainTime = (show_end ?? 0) - DataModelImplements.G.Clock.Now;
				return remainTime < 0 ? 0 : remainTime;
			}
		}

		/// <summary>
		/// サーバーから受け取った日時
		/// </summary>
		public Int64 ReceivedTime
		{
			get
			{
				// Returns 0 instead of null when opened_at is absent, so callers cannot tell an
				// unopened reward from one opened at time 0.
				return opened_at ?? 0;
			}
		}
		/// <summary>
		/// 備考：
		/// Some result messages are supported by JAPANESE only    
		/// </summary>
		public string Description
		{
			// The description text is looked up from the reward reason master on every access,
			// keyed by reward_reason.
			get
			{
				//Some result messages are supported by JAPANESE only
				return DataModelImplements.G.itemMRepos.GetRewardReasonMaster(reward_reason).Description;
			}
		}

		public string Graphic
		{
			get
			{
				// Graphic and Name both resolve through gameElementDictionary using the pair of
				// element type and element id, not the reward id.
				return DataModelImplements.G.gameElementDictionary.GetGraphic(game_element_type, element_m_id);
			}
		}

		public string Name
		{
			get
			{
				return DataModelImplements.G.gameElementDictionary.GetName(game_element_type, element_m_id);
			}
		}

		public bool IsIndefinitePeriod
		{
			get
			{

				// True exactly when show_end is null; Period returns 0 in this case, so callers
				// should test this flag before treating 0 as expired.
				return show_end == null;
			}
		}
		/// <summary>
		/// サーバと差異があります。現在容量を超える数量の受け取りは可能です。違いなので注意
		/// </summary>
		public bool IsPossibleToClaime
		{
			get
			{
				// Free space per resource is computed up front from city Capacity minus Resource,
				// even for element types that do not use it. Example: food capacity 500 and held
				// 420 leave 80, so a food reward of 80 is claimable and 81 is not.
				DataModel.ResourceSet CapcityRemiand = DataModelImplements.G.city.Capacity - DataModelImplements.G.city.Resource;
				switch (GameElementType)
				{
					// These four types are claimable without any capacity check.
					case GameElementType.civilization_point:
					case GameElementType.building:
					case GameElementType.hero:
					case GameElementType.person_title:
						return true;
					case GameElementType.food:
						return CapcityRemiand.Food >= Amount;
					case GameElementType.wood:
						return CapcityRemiand.Wood >= Amount;
					case GameElementType.gold:
						return CapcityRemiand.Gold >= Amount;
					case GameElementType.stone:
						return CapcityRemiand.Stone >= Amount;
					case GameElementType.money:
						// Money and social points compare only the reward amount against a
						// constant cap; the amount already held is not included.
						return DataModel.Constants.OWING_MONEY_CAP >= Amount;
					case GameElementType.social_point:
						return DataModel.Constants.OWING_SOCIAL_POINT_CAP >= Amount;
					case GameElementType.item:
						// Items add the reward to the amount already held and compare the sum with
						// ITEM_COUNT_CAP; if the player holds none of that item, the reward is
						// claimable whatever its size.
						DataModel.IMyItem MyItem = DataModelImplements.G.itemService.GetItemById(element_m_id);
						if (MyItem == null)
						{
							return true;
						}
						else
						{
							return DataModel.Constants.ITEM_COUNT_CAP >= (MyItem.Amount + Amount);
						}
					default:
						// Any element type not listed above, including an out-of-range integer
						// cast from the server, throws instead of returning false.
						throw new Exception("invalid element type");
				}

			}
		}


	}





}
