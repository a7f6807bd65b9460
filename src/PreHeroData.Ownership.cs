using Sisters;

/// <summary>
/// The members of a preview hero that a player's hero takes from its owner: a preview is owned
/// by no one, sits in no deck and is worth nothing.
/// </summary>
public partial class PreHeroData
{
	public long person_hero_id {
		get {
			return 0;
		}
	}

	public int FirstLevelCap {
		get {
			return DataModelImplements.G.unitMRepos.GetHeroLevelCapMaster ( Rarity, 0 ).level_cap;
		}
	}

	public int BaseBattlePoint {
		get {
			return 0;
		}
	}

	public bool IsInDeck {
		get {
			return false;
		}
	}

	public bool IsInActiveDeck {
		get {
			return false;
		}
	}

	public int Price {
		get {
			return 0;
		}
	}

	public double StatusUpRate {
		get {
			return 1.0;
		}
	}

	public bool isEffectAllSoldierCategoty {
		get {
			return this.SoldierCategory == SoldierCategory.all;
		}
	}
}
