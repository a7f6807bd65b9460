/*
 * Carries the result of a merge enchant: a result type, the hero, the updated possession, Changes
 * for experience and level, and objective statistics. These convert to and from a string-keyed
 * dictionary. Read-only properties also present the hero and possession as data-model objects for
 * callers.
 */
using System.Collections.Generic;

namespace Sisters
{
	[System.Serializable]
	public class MergeEnchantResponse : IDLiteBase
	{	
	    public MergeResultType merge_result_type;
	    public PersonHero person_hero;
	    public PersonPossession possession;
	    public Changes exp_changes;
	    public Changes level_changes;
	    public List<PersonObjectiveStatistic> objective_statistics;
	
	    public MergeEnchantResponse(MergeResultType merge_result_type, PersonHero person_hero, PersonPossession possession, Changes exp_changes, Changes level_changes, List<PersonObjectiveStatistic> objective_statistics)
	    {
	        this.merge_result_type = merge_result_type;
	        this.person_hero = person_hero;
	        this.possession = possession;
	        this.exp_changes = exp_changes;
	        this.level_changes = level_changes;
	        this.objective_statistics = objective_statistics;
	    }
	    
	    
	    public MergeResultType MergeResultType { get { return merge_result_type; } }

	    /// <summary>
	    /// Builds a new DataModelImplements.Hero around person_hero on every access, so two reads
	    /// return distinct wrapper objects.
	    /// </summary>
	    public DataModel.IHero Hero { get { return new DataModelImplements.Hero(person_hero); } }

	    /// <summary>
	    /// Likewise builds a new ResourceSet from possession on each access instead of returning a
	    /// stored one.
	    /// </summary>
	    public DataModel.ResourceSet Resource { get { return new DataModel.ResourceSet(possession); } }

	    /// <summary>
	    /// Returns the stored list itself, so changes made through it alter this response.
	    /// </summary>
	    public List<PersonObjectiveStatistic> ObjectiveStatistics { get { return objective_statistics; } }

	    public MergeEnchantResponse(Dictionary<string, object> dict)
	    {
	        merge_result_type = (MergeResultType) ParseInt(GetItem(dict, "merge_result_type"));
	        // person_hero and possession are built with no null check, unlike the optional hero in
	        // LimitBreakResult, so the input is expected to hold both as dictionaries.
	        person_hero = new PersonHero((Dictionary<string, object>) GetItem(dict, "person_hero"));
	        possession = new PersonPossession((Dictionary<string, object>) GetItem(dict, "possession"));
	        exp_changes = new Changes((Dictionary<string, object>) GetItem(dict, "exp_changes"));
	        level_changes = new Changes((Dictionary<string, object>) GetItem(dict, "level_changes"));
	        objective_statistics = GetList(dict, "objective_statistics", o => new PersonObjectiveStatistic((Dictionary<string, object>) o));
	    }
	    
	    public override string ToString()
	    {
	        return "MergeEnchantResponse(merge_result_type=" + merge_result_type + ", person_hero=" + person_hero + ", possession=" + possession + ", exp_changes=" + exp_changes + ", level_changes=" + level_changes + ", objective_statistics=" + objective_statistics + ")";
	    }
	    
	    public override Dictionary<string, object> Serialize()
	    {
	        return new Dictionary<string, object>
	        {
	        { "merge_result_type", (int) merge_result_type }, { "person_hero", person_hero.Serialize() }, { "possession", possession.Serialize() }, { "exp_changes", exp_changes.Serialize() }, { "level_changes", level_changes.Serialize() }, { "objective_statistics", SerializeList(objective_statistics) }
	        };
	    }
	    
	}
} // namespace Sisters
