/*
 * Carries only the id of a maintenance notice, converting it to and from a dictionary whose single
 * key, operation_news_id, is read through ParseLong. It has the same shape as OperationNewsRead
 * but is a separate type.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class OperationMaintenanceNewsRead : IDLiteBase
	{	
	    public long operation_news_id;
	
	    public OperationMaintenanceNewsRead(long operation_news_id)
	    {
	        this.operation_news_id = operation_news_id;
	    }
	    
	    
	    public OperationMaintenanceNewsRead(Dictionary<string, object> dict)
	    {
	        operation_news_id = ParseLong(GetItem(dict, "operation_news_id"));
	    }
	    
	    public override string ToString()
	    {
	        return "OperationMaintenanceNewsRead(operation_news_id=" + operation_news_id + ")";
	    }
	    
	    public override Dictionary<string, object> Serialize()
	    {
	        return new Dictionary<string, object>
	        {
	        { "operation_news_id", operation_news_id }
	        };
	    }
	    
	}
} // namespace Sisters
