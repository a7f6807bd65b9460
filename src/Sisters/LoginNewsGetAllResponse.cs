/*
 * Wraps the SpecialNews entries returned when login news is fetched. Each entry is read from a
 * nested dictionary under special_news and written back through SerializeList with the same key.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class LoginNewsGetAllResponse : IDLiteBase
	{	
	    public List<SpecialNews> special_news;
	
	    public LoginNewsGetAllResponse(List<SpecialNews> special_news)
	    {
	        this.special_news = special_news;
	    }
	    
	    
	    public LoginNewsGetAllResponse(Dictionary<string, object> dict)
	    {
	        special_news = GetList(dict, "special_news", o => new SpecialNews((Dictionary<string, object>) o));
	    }
	    
	    public override string ToString()
	    {
	        return "LoginNewsGetAllResponse(special_news=" + special_news + ")";
	    }
	    
	    public override Dictionary<string, object> Serialize()
	    {
	        return new Dictionary<string, object>
	        {
	        { "special_news", SerializeList(special_news) }
	        };
	    }
	    
	}
} // namespace Sisters
