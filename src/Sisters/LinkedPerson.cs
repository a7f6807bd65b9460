/*
 * Holds an id, name and level for a linked person and converts them to and from a dictionary with
 * the keys id, name and level. The name is read through ParseString and both numbers through
 * ParseInt.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class LinkedPerson : IDLiteBase
	{	
	    public int id;
	    public string name;
	    public int level;
	
	    public LinkedPerson(int id, string name, int level)
	    {
	        this.id = id;
	        this.name = name;
	        this.level = level;
	    }
	    
	    
	    public LinkedPerson(Dictionary<string, object> dict)
	    {
	        id = ParseInt(GetItem(dict, "id"));
	        name = ParseString(GetItem(dict, "name"));
	        level = ParseInt(GetItem(dict, "level"));
	    }
	    
	    public override string ToString()
	    {
	        return "LinkedPerson(id=" + id + ", name=" + name + ", level=" + level + ")";
	    }
	    
	    /// <summary>
	    /// Writes the fields unconverted, so the dictionary holds the int and string values as
	    /// stored.
	    /// </summary>
	    public override Dictionary<string, object> Serialize()
	    {
	        return new Dictionary<string, object>
	        {
	        { "id", id }, { "name", name }, { "level", level }
	        };
	    }
	    
	}
} // namespace Sisters
