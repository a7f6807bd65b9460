/*
 * Loads every parameter row from the connection once and fills five integer properties by key
 * through Get. Get throws on a missing key, so construction fails if any of those five parameters
 * is absent.
 */
using System;
using System.Linq;
using DataStorage;
using System.Data;
using Sisters;

public class ParameterMasterRepositorySqlite : IParameterMasterRepository
{
	
	private AoeParameter[] parameterMasters;
	
	public ParameterMasterRepositorySqlite (IDbConnection conn)
	{
		// Must come before the Get calls below, which read this array.
		parameterMasters = AoeParameter.LoadAll(conn, string.Empty).ToArray();

		CAMP_REWARD_AMOUNT_RATE = Get("CAMP_REWARD_AMOUNT_RATE");

		MERGE_BONUS_PROBABILITY_GREAT = Get("MERGE_BONUS_PROBABILITY_GREAT");

		MERGE_BONUS_PROBABILITY_ULTIMATE = Get("MERGE_BONUS_PROBABILITY_ULTIMATE");

		MERGE_COST_RATE = Get("MERGE_COST_RATE");

		MERGE_EXP_RATE = Get("MERGE_EXP_RATE");
	}

	
	public int CAMP_REWARD_AMOUNT_RATE { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_SOLDIER_HP { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_SOLDIER_ATK { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_MELEE { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_RANGED { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_SOLDIER_SPEED { get; private set; }

	public int MERGE_BONUS_PROBABILITY_GREAT { get; private set; }

	public int MERGE_BONUS_PROBABILITY_ULTIMATE { get; private set; }

	public int MERGE_COST_RATE { get; private set; }

	public int MERGE_EXP_RATE { get; private set; }


	
	/// <summary>
	/// Returns parameter_value from the first row whose parameter_key matches exactly; on
	/// duplicates the earliest loaded row wins. With no match it throws, which aborts the
	/// constructor when raised there.
	/// </summary>
	public int Get(string key)
	{
	    var target = parameterMasters.FirstOrDefault(t => t.parameter_key == key);
	    if(target == null)
	    {
	        throw new Exception(string.Format("could not find parameter master for key: {0}",key));
	    }
		return parameterMasters.FirstOrDefault(t=>t.parameter_key == key).parameter_value;
	}
}
