/*
 * Carries the outcome of a limit break: a result type, two Changes values, a sell price and an
 * optional hero. It converts these to and from a string-keyed dictionary, and the constructor
 * reads the same keys that Serialize writes.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class LimitBreakResult : IDLiteBase
	{	
	    /// <summary>
	    /// Stored in the dictionary as an int. The constructor casts ParseInt's result to the enum
	    /// and Serialize casts it back, so a number that matches no named member still round-trips
	    /// as an unnamed enum value.
	    /// </summary>
	    public LimitBreakResultType result_type;
	    public Changes hero_level_cap_changes;
	    public Changes hero_level_cap_up_count_changes;
	    public int sell_hero_price;
	    /// <summary>
	    /// Optional: null when the input's person_hero is null or absent, and Serialize then writes
	    /// null under the key.
	    /// </summary>
	    public PersonHero person_hero;
	
	    public LimitBreakResult(LimitBreakResultType result_type, Changes hero_level_cap_changes, Changes hero_level_cap_up_count_changes, int sell_hero_price, PersonHero person_hero)
	    {
	        this.result_type = result_type;
	        this.hero_level_cap_changes = hero_level_cap_changes;
	        this.hero_level_cap_up_count_changes = hero_level_cap_up_count_changes;
	        this.sell_hero_price = sell_hero_price;
	        this.person_hero = person_hero;
	    }
	    
	    
	    public LimitBreakResult(Dictionary<string, object> dict)
	    {
	        result_type = (LimitBreakResultType) ParseInt(GetItem(dict, "result_type"));
	        hero_level_cap_changes = new Changes((Dictionary<string, object>) GetItem(dict, "hero_level_cap_changes"));
	        hero_level_cap_up_count_changes = new Changes((Dictionary<string, object>) GetItem(dict, "hero_level_cap_up_count_changes"));
	        sell_hero_price = ParseInt(GetItem(dict, "sell_hero_price"));
	        person_hero = GetItem(dict, "person_hero") == null ? null : new PersonHero((Dictionary<string, object>) GetItem(dict, "person_hero"));
	    }
	    
	    public override string ToString()
	    {
	        return "LimitBreakResult(result_type=" + result_type + ", hero_level_cap_changes=" + hero_level_cap_changes + ", hero_level_cap_up_count_changes=" + hero_level_cap_up_count_changes + ", sell_hero_price=" + sell_hero_price + ", person_hero=" + person_hero + ")";
	    }
	    
	    /// <summary>
	    /// Only person_hero is null-guarded; both Changes fields are serialized directly and so
	    /// must be non-null here.
	    /// </summary>
	    public override Dictionary<string, object> Serialize()
	    {
	        return new Dictionary<string, object>
	        {
	        { "result_type", (int) result_type }, { "hero_level_cap_changes", hero_level_cap_changes.Serialize() }, { "hero_level_cap_up_count_changes", hero_level_cap_up_count_changes.Serialize() }, { "sell_hero_price", sell_hero_price }, { "person_hero", person_hero == null ? null : person_hero.Serialize() }
	        };
	    }
	    
	}
} // namespace Sisters
