/*
 * Describes another alliance and converts it to and from a string-keyed dictionary with matching
 * keys. The data covers identity, level and size, its master, emblem and country ids, points,
 * comments, join and scouting flags, ranking and play preferences. After the dictionary methods,
 * read-only properties expose the fields under PascalCase names. Two of those properties resolve
 * stored master ids into objects by querying repositories on every access.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class OtherAlliance : IDLiteBase
	{	
	    public long id;
	    public string name;
	    public int level;
	    public int max_member;
	    /// <summary>
	    /// Built with no null check in the dictionary constructor and serialized by calling its
	    /// Serialize, so it is expected on every alliance, unlike ranking.
	    /// </summary>
	    public OtherPerson master_person;
	    public int alliance_emblem_m_id;
	    public int country_m_id;
	    public int total_alliance_point;
	    public string public_comment;
	    public bool auto_join;
	    /// <summary>
	    /// Optional: null when the input's ranking is missing or null, and Serialize then writes
	    /// null. Rank returns it unchanged, so callers must handle null.
	    /// </summary>
	    public AllianceRank ranking;
	    public int member_count;
	    /// <summary>
	    /// play_style and play_motivation are stored as ints and cast to their enums on reading, so
	    /// any number is accepted and written back unchanged.
	    /// </summary>
	    public AlliancePlayStyle play_style;
	    public AlliancePlayMotivation play_motivation;
	    public string scout_comment;
	    public bool is_scouting;
	
	    public OtherAlliance(long id, string name, int level, int max_member, OtherPerson master_person, int alliance_emblem_m_id, int country_m_id, int total_alliance_point, string public_comment, bool auto_join, AllianceRank ranking, int member_count, AlliancePlayStyle play_style, AlliancePlayMotivation play_motivation, string scout_comment, bool is_scouting)
	    {
	        this.id = id;
	        this.name = name;
	        this.level = level;
	        this.max_member = max_member;
	        this.master_person = master_person;
	        this.alliance_emblem_m_id = alliance_emblem_m_id;
	        this.country_m_id = country_m_id;
	        this.total_alliance_point = total_alliance_point;
	        this.public_comment = public_comment;
	        this.auto_join = auto_join;
	        this.ranking = ranking;
	        this.member_count = member_count;
	        this.play_style = play_style;
	        this.play_motivation = play_motivation;
	        this.scout_comment = scout_comment;
	        this.is_scouting = is_scouting;
	    }
	    
	    
	    public OtherAlliance(Dictionary<string, object> dict)
	    {
	        id = ParseLong(GetItem(dict, "id"));
	        name = ParseString(GetItem(dict, "name"));
	        level = ParseInt(GetItem(dict, "level"));
	        max_member = ParseInt(GetItem(dict, "max_member"));
	        master_person = new OtherPerson((Dictionary<string, object>) GetItem(dict, "master_person"));
	        alliance_emblem_m_id = ParseInt(GetItem(dict, "alliance_emblem_m_id"));
	        country_m_id = ParseInt(GetItem(dict, "country_m_id"));
	        total_alliance_point = ParseInt(GetItem(dict, "total_alliance_point"));
	        public_comment = ParseString(GetItem(dict, "public_comment"));
	        auto_join = ParseBool(GetItem(dict, "auto_join"));
	        ranking = GetItem(dict, "ranking") == null ? null : new AllianceRank((Dictionary<string, object>) GetItem(dict, "ranking"));
	        member_count = ParseInt(GetItem(dict, "member_count"));
	        play_style = (AlliancePlayStyle) ParseInt(GetItem(dict, "play_style"));
	        play_motivation = (AlliancePlayMotivation) ParseInt(GetItem(dict, "play_motivation"));
	        scout_comment = ParseString(GetItem(dict, "scout_comment"));
	        is_scouting = ParseBool(GetItem(dict, "is_scouting"));
	    }
	    
	    public override string ToString()
	    {
	        return "OtherAlliance(id=" + id + ", name=" + name + ", level=" + level + ", max_member=" + max_member + ", master_person=" + master_person + ", alliance_emblem_m_id=" + alliance_emblem_m_id + ", country_m_id=" + country_m_id + ", total_alliance_point=" + total_alliance_point + ", public_comment=" + public_comment + ", auto_join=" + auto_join + ", ranking=" + ranking + ", member_count=" + member_count + ", play_style=" + play_style + ", play_motivation=" + play_motivation + ", scout_comment=" + scout_comment + ", is_scouting=" + is_scouting + ")";
	    }
	    
	    public override Dictionary<string, object> Serialize()
	    {
	        return new Dictionary<string, object>
	        {
	        { "id", id }, { "name", name }, { "level", level }, { "max_member", max_member }, { "master_person", master_person.Serialize() }, { "alliance_emblem_m_id", alliance_emblem_m_id }, { "country_m_id", country_m_id }, { "total_alliance_point", total_alliance_point }, { "public_comment", public_comment }, { "auto_join", auto_join }, { "ranking", ranking == null ? null : ranking.Serialize() }, { "member_count", member_count }, { "play_style", (int) play_style }, { "play_motivation", (int) play_motivation }, { "scout_comment", scout_comment }, { "is_scouting", is_scouting }
	        };
	    }
	    


// Next are extended members ==================================


		public long ID
		{
			// ID, Name, Level and the other plain properties return their backing fields as they
			// are; only Country and CurrentEmblem compute anything.
			get { 
				return id;
			}
		}
		public string Name
		{
			get { return name; }
		}
		public DataModel.ICountry Country
		{
			get {
				// Looks up the country master for country_m_id through countryMRepos and wraps it
				// in a new Country on each read, so repeated reads repeat the lookup and return
				// distinct objects.
				var master = DataModelImplements.G.countryMRepos.GetCountryMaster(this.country_m_id);
				return new DataModelImplements.Country(master);
			}
		}
		public int Level
		{
			get { return level; }
		}
		public int MaxMember
		{
			get { return max_member; }
		}
		public OtherPerson MasterPerson
		{
			get { return master_person; }
		}
		public int CurrentEmblemID
		{
			// Returns the raw emblem master id; CurrentEmblem resolves that same id to its master
			// record.
			get { return alliance_emblem_m_id; }
		}
		public AllianceEmblemMaster CurrentEmblem
		{
			// Queries allianceMRepos for alliance_emblem_m_id on every read instead of keeping the
			// record.
			get { return DataModelImplements.G.allianceMRepos.GetAllianceEmblemMaster(alliance_emblem_m_id); }
		}
		public int TotalAlliancePoint
		{
			get { return total_alliance_point; }
		}
		public string PublicComment
		{
			get { return public_comment; }
		}
		public bool AutoJoin
		{
			get { return auto_join; }
		}
		public AllianceRank Rank
		{
			// Named Rank but backed by the ranking field, which can be null.
			get { return ranking; }
		}
		public int MemberCount
		{
			get { return member_count; }
		}
		public string ScoutComment
		{
			get { return scout_comment; }
		}
		public AlliancePlayStyle PlayStyle
		{
			get { return play_style; }
		}
		public AlliancePlayMotivation PlayMotivation
		{
			get { return play_motivation; }
		}
		public bool IsScouting
		{
			get { return is_scouting; }
		}
	}
} // namespace Sisters
