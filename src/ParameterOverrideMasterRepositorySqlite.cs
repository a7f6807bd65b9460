/*
 * Caches parameter overrides and returns the first one whose key matches and whose start-to-end
 * window contains the given time.
 */
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

public class ParameterOverrideMasterRepositorySqlite : IParameterOverrideMasterRepository
{
	AoeParameterOverride[] parameterOverrideMasters;

	public ParameterOverrideMasterRepositorySqlite (IDbConnection conn)
	{
		parameterOverrideMasters = AoeParameterOverride
			.LoadAll (conn, string.Empty)
			.ToArray ();
	}

	public AoeParameterOverride GetAoeParameterOverride (string key, long time)
	{
		var aoeParameterOverrides = parameterOverrideMasters
			.Where (t => {
				// Both ends are inclusive. With start 100 and end 200, times 100 and 200 match,
				// but 99 and 201 do not.
				if (time < t.start) {
					return false;
				}
				if (t.end < time) {
					return false;
				}
				if (t.parameter_key == key) {
					return true;
				}
				return false;
			})
			.ToArray ()
		;

		// When several windows overlap, the earliest row in table order wins; null is returned
		// when none apply.
		if (aoeParameterOverrides.Count () > 0) {
			return aoeParameterOverrides [0];
		}
		return null;
	}
}
