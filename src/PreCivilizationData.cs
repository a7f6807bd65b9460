/*
 * Presents a civilization type as a DataModel.ICivilization with a fixed age of 1 and no unlock
 * requirement. Name, ID and per-age effects are read from the technology master repository on each
 * access.
 */
using System;
using System.Collections.Generic;
using Sisters;
using GameLib;

public partial class PreCivilizationData : DataModel.ICivilization {
	private CivilizationType type;

	public PreCivilizationData ( CivilizationType type ) {
		this.type = type;
	}

	public int NextAgeUnlockTechnology {
		get {
			return 0;
		}
	}

	public CivilizationMaster CivilizationMaster {
		get {
			// Looks the master up again on every access, using the enum's integer value as the
			// civilization ID.
			return DataModelImplements.G.technologyMRepos.GetCivilizationMaster ( ( int ) type );
		}
	}

	public int CivilizationID {
		get {
			return CivilizationMaster.civilization_m_id;
		}
	}

	public IList<DataModel.ICivilizationEffect> GetEffects ( int age ) {
		var effects = new List<DataModel.ICivilizationEffect> ( );

		var civilizationAgeEffects = DataModelImplements.G.technologyMRepos.GetCivilizationEffectAgeMaster ( CivilizationID , age );

		foreach ( var ageMaster in civilizationAgeEffects ) {
			var master = DataModelImplements.G.technologyMRepos.GetCivilizationEffectMaster ( ageMaster.effect_id );
			// Writes the age-specific rate onto the effect master object returned by the
			// repository before wrapping it.
			master.effect_rate = ageMaster.effect_rate;
			var civilizationEffect = new DataModelImplements.CivilizationEffect ( master );
			effects.Add ( civilizationEffect );
		}

		// Sorted by effect ID so the result order does not depend on repository order.
		effects.Sort ( ( a , b ) => a.ID.CompareTo ( b.ID ) );

		return effects;
	}

	public string Name {
		get {
			return this.CivilizationMaster.Name;
		}
	}

	// players_civilization start .............
	public int Age {
        get {
            return 1;
        }
	}
	// players_civilization end ...............
}
