/*
 * Holds one maintenance notice: an id, start and end times as longs, a description and a news
 * type. It converts these to and from a string-keyed dictionary and stores the type as its int
 * value.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class OperationMaintenanceNews : IDLiteBase
	{	
	    public long operation_news_id;
	    public long start_time;
	    public long end_time;
	    public string description;
	    /// <summary>
	    /// Read by casting ParseInt's result to OperationMaintenanceNewsType and written back with
	    /// (int), so the number round-trips even when it matches no named member.
	    /// </summary>
	    public OperationMaintenanceNewsType news_type;
	
	    public OperationMaintenanceNews(long operation_news_id, long start_time, long end_time, string description, OperationMaintenanceNewsType news_type)
	    {
	        this.operation_news_id = operation_news_id;
	        this.start_time = start_time;
	        this.end_time = end_time;
	        this.description = description;
	        this.news_type = news_type;
	    }
	    
	    
	    public OperationMaintenanceNews(Dictionary<string, object> dict)
	    {
	        operation_news_id = ParseLong(GetItem(dict, "operation_news_id"));
	        // Both times are read with ParseLong, and nothing relates start_time to end_time, so
	        // an end before the start passes through unchanged.
	        start_time = ParseLong(GetItem(dict, "start_time"));
	        end_time = ParseLong(GetItem(dict, "end_time"));
	        description = ParseString(GetItem(dict, "description"));
	        news_type = (OperationMaintenanceNewsType) ParseInt(GetItem(dict, "news_type"));
	    }
	    
	    public override string ToString()
	    {
	        return "OperationMaintenanceNews(operation_news_id=" + operation_news_id + ", start_time=" + start_time + ", end_time=" + end_time + ", description=" + description + ", news_type=" + news_type + ")";
	    }
	    
	    public override Dictionary<string, object> Serialize()
	    {
	        return new Dictionary<string, object>
	        {
	        { "operation_news_id", operation_news_id }, { "start_time", start_time }, { "end_time", end_time }, { "description", description }, { "news_type", (int) news_type }
	        };
	    }
	    
	}
} // namespace Sisters
