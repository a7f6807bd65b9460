/*
 * Presents a hero master ID as a DataModel.IHero with fixed level-one values and no player
 * progress. Identity, rarity, art, horse and voice data come from the hero master. Soldier,
 * bonus-parameter, troop and sortie data come from the level master at level 1. Both masters are
 * fetched from the unit repository on every property access. Experience, creation time, enchant
 * and level-cap-up fields return constants, and the rate and effect properties return fixed
 * values.
 */
using System;
using Sisters;
using GameLib;

public partial class PreHeroData : DataModel.IHero {
	/// <summary>
	/// The only state; every lookup is keyed by this ID.
	/// </summary>
	private int hero_m_id = 0;

	public PreHeroData ( int hero_m_id ) {
		this.hero_m_id = hero_m_id;
	}

	public HeroMaster HeroMaster {
		get {
			return DataModelImplements.G.unitMRepos.GetHeroMaster ( hero_m_id );
		}
	}

	/// <summary>
	/// Always the level-1 master, matching the fixed Level of 1.
	/// </summary>
	public HeroLevelMaster levelMaster {
		get {
            return DataModelImplements.G.unitMRepos.GetHeroLevelMaster(hero_m_id, 1);
		}
	}

	public string Name {
		get {
			return this.HeroMaster.Name;
		}
	}

	/// <summary>
	/// Marked obsolete and returns a constant, like the other obsolete members here.
	/// </summary>
	[Obsolete ( "Omit" )]
	public int MaxEnchantCount {
		get {
			return 10;
        }
    }

	[Obsolete ( "Omit" )]
	public int EnchantCount {
		get {
			return 0;
        }
    }

	/// <summary>
	/// Rarity drives both level-cap lookups below.
	/// </summary>
	public int Rarity {
		get {
			return this.HeroMaster.Rarity;
		}
	}

	// carousel ex_heroes ...............

	public int Level {
		get {
            return 1;
        }
    }

	public long CreatedAt {
		get {
            return 0;            
		}
	}

	/// <summary>
	/// Uses LevelCapUpCount, which is fixed at 0, so this is the cap for the hero's rarity with no
	/// cap-ups applied.
	/// </summary>
	public int CurrentLevelCap {
		get {
            return DataModelImplements.G.unitMRepos.GetHeroLevelCapMaster(Rarity, LevelCapUpCount).level_cap;
		}
	}

	public int MaxLevelCap {
		get {
			return DataModelImplements.G.unitMRepos.GetHeroMaxLevelCapCount ( Rarity );
		}
	}

	public int Exp {
		get {
			return 0;
		}
	}

	public int TotalExp {
		get {
			return 0;
		}
	}

	/// <summary>
	/// Reads level_exp from the level-1 master.
	/// </summary>
	public int NextLevelExp {
		get {
			return levelMaster.level_exp;
		}
	}

	[Obsolete ( "Omit" )]
	public int Health {
		get {
			return 0;
		}
	}

	[Obsolete ( "Omit" )]
	public int Attack {
		get {
			return 0;
		}
	}

	[Obsolete ( "Omit" )]
	public int Defense {
		get {
			return 0;
		}
	}

	[Obsolete ( "Omit" )]
	public int RangeDefense {
		get {
			return 0;
		}
	}

	/*
	 * 表示するボーナスのアイコンの種類
	 * 国ボーナス、Rareボーナス、主将ボーナスに該当
	 */
	public string BonusTargetIcon {
		get {
            return string.Empty;
		}
    }

    /// <summary>
    /// These rate properties return the same fixed values for every hero and convert implicitly to
    /// double?, so they are never null.
    /// </summary>
    public double? Parameter1Rate {
        get {
            return -10;
        }
    }

    public double? Parameter2Rate {
        get {
            return 20;
        }
    }

    public double? Parameter3Rate {
        get {
            return 0;
        }
    }

    public double? Parameter1AddRate {
        get {
            return -10;
        }
    }

    public double? Parameter2AddRate {
        get {
            return 20;
        }
    }

    public double? Parameter3AddRate {
        get {
            return 0;
        }
    }

	/// <summary>
	/// The effect values and TotalBonusParameterRate all return 1 for every hero.
	/// </summary>
	public double EffectHpValue {
		get {
			return 1;
		}
	}

	public double EffectAttackPowerValue {
		get {
			return 1;
		}
	}

	public double EffectDefensePowerValue {
		get {
			return 1;
		}
	}

	public double EffectRangeDefensePowerValue {
		get {
			return 1;
		}
	}

	public double EffectMoveSpeedValue {
		get {
			return 1;
		}
	}

	public double EffectAttackSpeedValue {
		get {
			return 1;
		}
	}

	public double TotalBonusParameterRate {
		get {
			return 1;
		}
	}

	/// <summary>
	/// These read the same level-1 master record that levelMaster returns, fetching it once per
	/// property access.
	/// </summary>
	public SoldierCategory SoldierCategory {
		get {
            return DataModelImplements.G.unitMRepos.GetHeroLevelMaster(hero_m_id, 1).soldier_category;
		}
	}

	public SoldierType SoldierType {
		get {
            return DataModelImplements.G.unitMRepos.GetHeroLevelMaster(hero_m_id, 1).soldier_type;
		}
	}

	public HeroBonusParameterType BonusParameter1 {
		get {
            return DataModelImplements.G.unitMRepos.GetHeroLevelMaster(hero_m_id, 1).bonus_parameter1;
		}
	}

	public HeroBonusParameterType BonusParameter2 {
		get {
            return DataModelImplements.G.unitMRepos.GetHeroLevelMaster(hero_m_id, 1).bonus_parameter2;
		}
	}

	public HeroBonusParameterType BonusParameter3 {
		get {
            return DataModelImplements.G.unitMRepos.GetHeroLevelMaster(hero_m_id, 1).bonus_parameter3;
		}
	}

	public string AnimationType {
		get {
			return this.HeroMaster.hero_animation;
		}
	}

	public int NumberOfSoldier {
		get {
            return DataModelImplements.G.unitMRepos.GetHeroLevelMaster(hero_m_id, 1).MaxNumberOfSoldier;
		}
	}

    public string Description {
        get {
            return this.HeroMaster.Description;
        }
    }

	public int CivilizationMId {
		get {
			return this.HeroMaster.civilization_m_id;
		}
	}

	/// <summary>
	/// Null when the hero master has no skill ID, and Skill then returns null.
	/// </summary>
	public int? MainSkillId {
		get {
            return this.HeroMaster.SkillID;
		}
	}

	public int MainSkillLevel {
		get {
            return 1;
        }
    }

	public DataModel.Skill Skill {
		get {
			if ( MainSkillId == null ) return null;
			// Creates a new Skill on every access, using the hero's civilization and a fixed skill
			// level of 1.
			return new DataModel.Skill ( ( int ) MainSkillId , CivilizationMId , this.MainSkillLevel , 1 );
		}
	}

	public string SpriteName {
		get {
			return HeroMaster.SpriteName;
		}
	}

	public int LevelCapUpCount {
		get {
			return 0;
		}
	}

	public int SortieTime {
		get {
			return DataModelImplements.G.unitMRepos.GetHeroLevelMaster ( hero_m_id, 1 ).SortieTime;
		}
	}

	public bool IsNew {
		get {
			return false;
		}
	}

	public HorseModelType HorseModelType {
		get {
            return this.HeroMaster.horse_model_type;
		}
	}

	public HorseTextureType HorseTextureType {
		get {
            return this.HeroMaster.horse_texture_type;
		}
	}

	/// <summary>
	/// All voice properties return the single voice_se value of the hero master.
	/// </summary>
	public string DeadVoice {
		get {
            return this.HeroMaster.voice_se;
		}
	}

	public string AISelectAttackVoice {
		get {
            return this.HeroMaster.voice_se;
		}
	}

	public string AISelectDefenceVoice {
		get {
            return this.HeroMaster.voice_se;
		}
	}

	public string AISelectOffVoice {
		get {
            return this.HeroMaster.voice_se;
		}
	}

	public string AISelectSearchVoice {
		get {
            return this.HeroMaster.voice_se;
		}
	}

	public string SkillVoice {
		get {
            return this.HeroMaster.voice_se;
		}
	}

	public string TapVoice {
		get {
			return this.HeroMaster.voice_se;
        }
    }
}
