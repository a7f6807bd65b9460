/*
 * Holds the login bonus state delivered up front: a fetched-today flag, streak and chance counts,
 * an optional date and a list of GameElement boxes. It converts these to and from a string-keyed
 * dictionary with matching keys.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class LoginBonusInitialInfo : IDLiteBase
	{	
	    public bool fetched_today;
	    public int consecutive_days;
	    /// <summary>
	    /// Nullable and read with ParseNullableInt. When it is null, Serialize still writes the
	    /// key, with a null value, instead of leaving it out.
	    /// </summary>
	    public int? last_bonus_aoe_date;
	    public int chance_count;
	    public List<GameElement> shuffled_boxes;
	
	    public LoginBonusInitialInfo(bool fetched_today, int consecutive_days, int? last_bonus_aoe_date, int chance_count, List<GameElement> shuffled_boxes)
	    {
	        this.fetched_today = fetched_today;
	        this.consecutive_days = consecutive_days;
	        this.last_bonus_aoe_date = last_bonus_aoe_date;
	        this.chance_count = chance_count;
	        this.shuffled_boxes = shuffled_boxes;
	    }
	    
	    
	    public LoginBonusInitialInfo(Dictionary<string, object> dict)
	    {
	        fetched_today = ParseBool(GetItem(dict, "fetched_today"));
	        consecutive_days = ParseInt(GetItem(dict, "consecutive_days"));
	        last_bonus_aoe_date = ParseNullableInt(GetItem(dict, "last_bonus_aoe_date"));
	        chance_count = ParseInt(GetItem(dict, "chance_count"));
	        // Each box arrives as its own dictionary and becomes a GameElement; Serialize returns
	        // them through SerializeList in the same order.
	        shuffled_boxes = GetList(dict, "shuffled_boxes", o => new GameElement((Dictionary<string, object>) o));
	    }
	    
	    public override string ToString()
	    {
	        return "LoginBonusInitialInfo(fetched_today=" + fetched_today + ", consecutive_days=" + consecutive_days + ", last_bonus_aoe_date=" + last_bonus_aoe_date + ", chance_count=" + chance_count + ", shuffled_boxes=" + shuffled_boxes + ")";
	    }
	    
	    public override Dictionary<string, object> Serialize()
	    {
	        return new Dictionary<string, object>
	        {
	        { "fetched_today", fetched_today }, { "consecutive_days", consecutive_days }, { "last_bonus_aoe_date", last_bonus_aoe_date }, { "chance_count", chance_count }, { "shuffled_boxes", SerializeList(shuffled_boxes) }
	        };
	    }
	    
	}
} // namespace Sisters
