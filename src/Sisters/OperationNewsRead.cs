/*
 * Carries the id of an operation news entry and converts it to and from a dictionary whose single
 * key, operation_news_id, is read through ParseLong and written back as a long.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class OperationNewsRead : IDLiteBase
	{	
	    public long operation_news_id;
	
	    public OperationNewsRead(long operation_news_id)
	    {
	        this.operation_news_id = operation_news_id;
	    }
	    
	    
	    public OperationNewsRead(Dictionary<string, object> dict)
	    {
	        operation_news_id = ParseLong(GetItem(dict, "operation_news_id"));
	    }
	    
	    public override string ToString()
	    {
	        return "OperationNewsRead(operation_news_id=" + operation_news_id + ")";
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
