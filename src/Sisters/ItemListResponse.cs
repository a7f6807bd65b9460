/*
 * Wraps a list of PersonItem in a response and converts it to and from a dictionary whose only key
 * is items. Each element is built from its own nested dictionary and written back through
 * SerializeList.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class ItemListResponse : IDLiteBase
	{	
	    public List<PersonItem> items;
	
	    public ItemListResponse(List<PersonItem> items)
	    {
	        this.items = items;
	    }
	    
	    
	    public ItemListResponse(Dictionary<string, object> dict)
	    {
	        items = GetList(dict, "items", o => new PersonItem((Dictionary<string, object>) o));
	    }
	    
	    public override string ToString()
	    {
	        return "ItemListResponse(items=" + items + ")";
	    }
	    
	    public override Dictionary<string, object> Serialize()
	    {
	        return new Dictionary<string, object>
	        {
	        { "items", SerializeList(items) }
	        };
	    }
	    
	}
} // namespace Sisters
