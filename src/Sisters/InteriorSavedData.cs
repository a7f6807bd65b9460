/*
 * Keeps a saved snapshot of interior state and converts it to and from a string-keyed dictionary.
 * The dictionary constructor reads each key, turns nested dictionaries into their own Person
 * types, and maps lists element by element through GetList. Serialize writes the same keys back,
 * sending objects through their own Serialize and lists through SerializeList. The keys in the two
 * methods must therefore change together.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class InteriorSavedData : IDLiteBase
	{	
	    /// <summary>
	    /// last_command_id is a long read with ParseLong, while max_building_id is an int read with
	    /// ParseInt, so each field's type must stay paired with its parser.
	    /// </summary>
	    public long last_command_id;
	    public int max_building_id;
	    /// <summary>
	    /// Never converted: the constructor casts the stored dictionary, and Serialize puts the
	    /// same reference back, so changing setting_data in the serialized output also changes this
	    /// object.
	    /// </summary>
	    public Dictionary<string, object> setting_data;
	    public List<PersonSoldier> soldiers;
	    public PersonPossession possession;
	    public List<PersonSoldierProduce> producing_soldiers;
	    public List<PersonBuildingItem> building_items;
	    public List<PersonBuilding> buildings;
	    public List<PersonResourceBonus> resource_bonuses;
	    public List<int> unlocked_technologies;
	    public PersonCivilizationState civilization;
	
	    public InteriorSavedData(long last_command_id, int max_building_id, Dictionary<string, object> setting_data, List<PersonSoldier> soldiers, PersonPossession possession, List<PersonSoldierProduce> producing_soldiers, List<PersonBuildingItem> building_items, List<PersonBuilding> buildings, List<PersonResourceBonus> resource_bonuses, List<int> unlocked_technologies, PersonCivilizationState civilization)
	    {
	        this.last_command_id = last_command_id;
	        this.max_building_id = max_building_id;
	        this.setting_data = setting_data;
	        this.soldiers = soldiers;
	        this.possession = possession;
	        this.producing_soldiers = producing_soldiers;
	        this.building_items = building_items;
	        this.buildings = buildings;
	        this.resource_bonuses = resource_bonuses;
	        this.unlocked_technologies = unlocked_technologies;
	        this.civilization = civilization;
	    }
	    
	    
	    /// <summary>
	    /// possession and civilization are built with no null check, unlike optional objects in
	    /// other types, so the input is expected to hold both as dictionaries.
	    /// </summary>
	    public InteriorSavedData(Dictionary<string, object> dict)
	    {
	        last_command_id = ParseLong(GetItem(dict, "last_command_id"));
	        max_building_id = ParseInt(GetItem(dict, "max_building_id"));
	        setting_data = (Dictionary<string, object>) GetItem(dict, "setting_data");
	        soldiers = GetList(dict, "soldiers", o => new PersonSoldier((Dictionary<string, object>) o));
	        possession = new PersonPossession((Dictionary<string, object>) GetItem(dict, "possession"));
	        producing_soldiers = GetList(dict, "producing_soldiers", o => new PersonSoldierProduce((Dictionary<string, object>) o));
	        building_items = GetList(dict, "building_items", o => new PersonBuildingItem((Dictionary<string, object>) o));
	        buildings = GetList(dict, "buildings", o => new PersonBuilding((Dictionary<string, object>) o));
	        resource_bonuses = GetList(dict, "resource_bonuses", o => new PersonResourceBonus((Dictionary<string, object>) o));
	        // Technology ids are plain ints, so each element goes through ParseInt rather than a
	        // type constructor.
	        unlocked_technologies = GetList(dict, "unlocked_technologies", o => ParseInt(o));
	        civilization = new PersonCivilizationState((Dictionary<string, object>) GetItem(dict, "civilization"));
	    }
	    
	    public override string ToString()
	    {
	        // List and dictionary fields print as their type names, because List<T> and
	        // Dictionary<TKey,TValue> do not override ToString.
	        return "InteriorSavedData(last_command_id=" + last_command_id + ", max_building_id=" + max_building_id + ", setting_data=" + setting_data + ", soldiers=" + soldiers + ", possession=" + possession + ", producing_soldiers=" + producing_soldiers + ", building_items=" + building_items + ", buildings=" + buildings + ", resource_bonuses=" + resource_bonuses + ", unlocked_technologies=" + unlocked_technologies + ", civilization=" + civilization + ")";
	    }
	    
	    /// <summary>
	    /// possession and civilization are serialized by calling their Serialize directly, so both
	    /// must be non-null or a NullReferenceException is thrown. unlocked_technologies and
	    /// setting_data are inserted as the same list and dictionary instances.
	    /// </summary>
	    public override Dictionary<string, object> Serialize()
	    {
	        return new Dictionary<string, object>
	        {
	        { "last_command_id", last_command_id }, { "max_building_id", max_building_id }, { "setting_data", setting_data }, { "soldiers", SerializeList(soldiers) }, { "possession", possession.Serialize() }, { "producing_soldiers", SerializeList(producing_soldiers) }, { "building_items", SerializeList(building_items) }, { "buildings", SerializeList(buildings) }, { "resource_bonuses", SerializeList(resource_bonuses) }, { "unlocked_technologies", unlocked_technologies }, { "civilization", civilization.Serialize() }
	        };
	    }
	    
	}
} // namespace Sisters
