/*
 * Answers the level, experience and age questions for a preview civilization. Level and experience
 * are fixed at 1 and 0. Limits and the costs of the next step are looked up in the technology
 * master repository by civilization ID. The status flags report a fixed unlocked, non-current
 * state, and the setters change nothing.
 */
using System.Collections.Generic;
using Sisters;

/// <summary>
/// The level, experience and age members of a preview civilization: it stays at its first level
/// and age, belongs to no one, and so can be neither changed to nor evolved.
/// </summary>
public partial class PreCivilizationData
{
	public int Level {
		get {
			return 1;
		}
	}

	public int Exp {
		get {
			return 0;
		}
	}

	public int MaxLevel {
		get {
			return DataModelImplements.G.technologyMRepos.GetCivilizationMaxLevel ( CivilizationID );
		}
	}

	public bool IsMaxLevel {
		get {
			// Only a civilization whose max level is 1 or less counts as being at max level.
			return Level >= MaxLevel;
		}
	}

	public int CurrentLevelExp {
		get {
			return DataModelImplements.G.technologyMRepos.GetCivilizationLevelMaster ( CivilizationID, Level ).level_exp;
		}
	}

	public int NextLevelExp {
		get {
			var master = NextCivilizationLevelMaster;
			// Past the last level there is no next master, so the current level's experience is
			// returned instead.
			return master != null ? master.level_exp : CurrentLevelExp;
		}
	}

	public CivilizationLevelMaster NextCivilizationLevelMaster {
		get {
			return DataModelImplements.G.technologyMRepos.GetCivilizationLevelMaster ( CivilizationID, Level + 1 );
		}
	}

	private CivilizationAgeMaster NextAgeMaster {
		get {
			// This is looked up again on each read. A null master, past the last age, makes the
			// three getters below return 0 or an empty resource set.
			return DataModelImplements.G.technologyMRepos.GetCivilizationAgeMaster ( CivilizationID, Age + 1 );
		}
	}

	public int IncreaseAgeLevel {
		get {
			return NextAgeMaster != null ? NextAgeMaster.IncreaseAgeLevel : 0;
		}
	}

	public DataModel.ResourceSet IncreaseAgeResource {
		get {
			return NextAgeMaster != null ? NextAgeMaster.IncreaseAgeResource : new DataModel.ResourceSet ( );
		}
	}

	public int IncreaseAgePeriod {
		get {
			return NextAgeMaster != null ? NextAgeMaster.IncreaseAgePeriod : 0;
		}
	}

	public long RemainingTimeIncreaseAge {
		get {
			return 0;
		}
	}

	public bool ReachesLevelIncreaseAge {
		get {
			// With no next age the required level is 0, so this returns true.
			return IncreaseAgeLevel <= Level;
		}
	}

	public bool HasEnoughResourcesIncreaseAge {
		get {
			return false;
		}
	}

	public int CostShortenTime {
		get {
			return 0;
		}
	}

	public DataModel.IncreaseAgeStatus GetIncreaseAgeStatus ( ) {
		return DataModel.IncreaseAgeStatus.NOT_CURRENT;
	}

	public IList<DataModel.IConditionCivilizationUnlock> ConditionsToUnock {
		get {
			return new List<DataModel.IConditionCivilizationUnlock> ( );
		}
	}

	public bool IsCurrent {
		get {
			return false;
		}
	}

	public bool IsLocked {
		get {
			return false;
		}
	}

	public bool IsUnlocked {
		get {
			return true;
		}
	}

	public bool CanChange {
		get {
			return false;
		}
	}

	public bool CanEvolve {
		get {
			return false;
		}
	}

	public bool HasNewTechnologyByAdvancingAge ( int toAge ) {
		return false;
	}

	/// <summary>
	/// A preview keeps its first age and level: these change nothing.
	/// </summary>
	public void SetCivilizationAge ( int ageValue ) {
	}

	public void SetIncreaseAgeTime ( long newTime ) {
	}

	public void AddCivilizationExp ( int exp ) {
	}
}
