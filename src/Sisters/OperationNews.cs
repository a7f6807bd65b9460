/*
 * Holds one operation news entry: a title dictionary id, a display window, a target platform, an
 * optional deploy time, an optional message and maintenance fields. The dictionary constructor and
 * Serialize use matching keys. The platform is kept as its int value, and both optional values are
 * written as null when absent, so a renamed key must change in both places.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class OperationNews : IDLiteBase
	{	
	    public long id;
	    public string title_dict_id;
	    public long display_start;
	    public long display_end;
	    public PlatformType platform;
	    /// <summary>
	    /// Nullable and read with ParseNullableLong; a null value is still written under
	    /// deploy_time by Serialize.
	    /// </summary>
	    public long? deploy_time;
	    /// <summary>
	    /// Read through ParseNullableString, unlike title_dict_id, which uses ParseString, so
	    /// message may be null.
	    /// </summary>
	    public string message;
	    /// <summary>
	    /// maintenance_start_at and maintenance_end_at are always read with ParseLong, whatever
	    /// this flag holds, and nothing in this type ties them to it.
	    /// </summary>
	    public bool is_maintenance_news;
	    public long maintenance_start_at;
	    public long maintenance_end_at;
	
	    public OperationNews(long id, string title_dict_id, long display_start, long display_end, PlatformType platform, long? deploy_time, string message, bool is_maintenance_news, long maintenance_start_at, long maintenance_end_at)
	    {
	        this.id = id;
	        this.title_dict_id = title_dict_id;
	        this.display_start = display_start;
	        this.display_end = display_end;
	        this.platform = platform;
	        this.deploy_time = deploy_time;
	        this.message = message;
	        this.is_maintenance_news = is_maintenance_news;
	        this.maintenance_start_at = maintenance_start_at;
	        this.maintenance_end_at = maintenance_end_at;
	    }
	    
	    
	    public OperationNews(Dictionary<string, object> dict)
	    {
	        id = ParseLong(GetItem(dict, "id"));
	        title_dict_id = ParseString(GetItem(dict, "title_dict_id"));
	        display_start = ParseLong(GetItem(dict, "display_start"));
	        display_end = ParseLong(GetItem(dict, "display_end"));
	        platform = (PlatformType) ParseInt(GetItem(dict, "platform"));
	        deploy_time = ParseNullableLong(GetItem(dict, "deploy_time"));
	        message = ParseNullableString(GetItem(dict, "message"));
	        is_maintenance_news = ParseBool(GetItem(dict, "is_maintenance_news"));
	        maintenance_start_at = ParseLong(GetItem(dict, "maintenance_start_at"));
	        maintenance_end_at = ParseLong(GetItem(dict, "maintenance_end_at"));
	    }
	    
	    public override string ToString()
	    {
	        return "OperationNews(id=" + id + ", title_dict_id=" + title_dict_id + ", display_start=" + display_start + ", display_end=" + display_end + ", platform=" + platform + ", deploy_time=" + deploy_time + ", message=" + message + ", is_maintenance_news=" + is_maintenance_news + ", maintenance_start_at=" + maintenance_start_at + ", maintenance_end_at=" + maintenance_end_at + ")";
	    }
	    
	    public override Dictionary<string, object> Serialize()
	    {
	        return new Dictionary<string, object>
	        {
	        { "id", id }, { "title_dict_id", title_dict_id }, { "display_start", display_start }, { "display_end", display_end }, { "platform", (int) platform }, { "deploy_time", deploy_time }, { "message", message }, { "is_maintenance_news", is_maintenance_news }, { "maintenance_start_at", maintenance_start_at }, { "maintenance_end_at", maintenance_end_at }
	        };
	    }
	    
	}
} // namespace Sisters
