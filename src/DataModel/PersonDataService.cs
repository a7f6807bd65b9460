/*
 * Turns Changes records (before, after, delta and increase or decrease flags) into read-only
 * result views: PersonResults for experience and level, and TierResults for rank points, tier
 * master id and a consecutive-win counter. TierResults loads the tier master it is judged against
 * through SetMasterData, along with the masters directly above and below. Its promotion and
 * demotion predicates compare point totals with that master's thresholds and the neighbours' tier
 * types. Every answer therefore depends on which master is loaded, so callers must switch with
 * SetBeforeMasterData, SetAfterMasterData, PromoteMasterData or DemoteMasterData before reading
 * the predicates.
 */
using Sisters;
using UnityEngine;
using DataModelImplements;

namespace DataModel
{
	public class PersonResults
	{
		public PersonResults(Changes exp, Changes level)
		{
			this.exp = exp;
			this.level = level;
		}

		public int RewardExp
		{
			get { return exp.delta; }
		}
		
		public int BeforeExp
		{
			get { return exp.before; }
		}

		public int AfterExp
		{
			get { return exp.after; }
		}
		
		public int BeforeLevel
		{
			get { return level.before; }
		}

		public int AfterLevel
		{
			get { return level.after; }
		}

		public bool IsLevelUp
		{
			get { return level.didIncrease; }
		}

		private Changes exp;
		private Changes level;
	}
	
	public class TierResults : ITierInformation
	{
		/// <summary>
		/// A masterId of 0 means the tier master id after the change. Any other value selects that
		/// master directly, which is how Clone keeps a master switched later. A null
		/// promotionCounter makes the consecutive counts read 0 and IsPromotionCountIncrease false.
		/// </summary>
		public TierResults(Changes onerPoint, Changes tierMasterId, Changes promotionCounter = null, int masterId = 0 )
		{
			this.onerPoint = onerPoint;
			this.tierMasterId = tierMasterId;
			this.promotionCounter = promotionCounter;

			if(masterId == 0)
			{
				SetMasterData(tierMasterId.after);
			}
			else
			{
				SetMasterData(masterId);
			}
		}

		public int CurrentPoint
		{
			get { return AfterPoint; }
		}

		public int CurrentConsecutiveCount
		{
			get { return AfterConsecutiveCount; }
		}
		
		public int RewardPoint
		{
			get { return onerPoint.delta; }
		}
		
		public int BeforePoint
		{
			get { return onerPoint.before; }
		}

		public int AfterPoint
		{
			get { return onerPoint.after; }
		}

		public bool IsIncrease
		{
			get { return onerPoint.didIncrease; }
		}

		public bool IsPromotionCountIncrease
		{
			get { return promotionCounter != null && promotionCounter.didIncrease; }
		}

		public bool IsDecrease
		{
			get { return onerPoint.didDecrease; }
		}

		/// <summary>
		/// Promotion to the next class within the same tier type requires two things. The upper
		/// master must share the current tier_type, and AfterPoint must have reached
		/// promotion_point. In addition, either the tier master id rose, or the counter rose and
		/// AfterConsecutiveCount is at least RequiredConsecutiveCount. At the top class the
		/// &amp;&amp; short-circuits, so upperMaster is never read while null.
		/// </summary>
		public bool IsClassPromote
		{
			get { return !IsTopClass && (
				(tierMasterId.didIncrease && upperMaster.tier_type == currentMaster.tier_type && currentMaster.promotion_point <= AfterPoint) ||
				(IsPromotionCountIncrease && 
				 currentMaster.promotion_point <= AfterPoint && 
				 upperMaster.tier_type == currentMaster.tier_type && 
				 !(RequiredConsecutiveCount > AfterConsecutiveCount))); }
		}

		/// <summary>
		/// Same shape as IsClassPromote, but the upper master's tier_type must differ from the
		/// current one.
		/// </summary>
		public bool IsTierPromote
		{
			get { return !IsTopClass && (
				(tierMasterId.didIncrease && upperMaster.tier_type != currentMaster.tier_type && currentMaster.promotion_point <= AfterPoint) ||
				(IsPromotionCountIncrease && 
				 upperMaster.tier_type != currentMaster.tier_type && 
				 !(RequiredConsecutiveCount > AfterConsecutiveCount))); }
		}

		public bool IsClassDemote
		{
			// Needs the tier master id to have dropped and AfterPoint at or below demotion_point;
			// the lower master's tier_type decides class versus tier demotion. At the bottom class
			// lowerMaster is never read.
			get { return ! IsBottomClass && (tierMasterId.didDecrease && lowerMaster.tier_type == currentMaster.tier_type && !(AfterPoint > currentMaster.demotion_point)); }
		}

		public bool IsTierDemote
		{
			get { return ! IsBottomClass && (tierMasterId.didDecrease && lowerMaster.tier_type != currentMaster.tier_type && !(AfterPoint > currentMaster.demotion_point)); }
		}

		public bool IsPromoteOrDemote
		{
			get { return IsClassPromote || IsClassDemote || IsTierPromote || IsTierDemote; }
		}

		public string CurrentClassName
		{
			get { return currentMaster.Title; }
		}
		
		public TierType CurrentClassGrade
		{
			get { return currentMaster.tier_type; }
		}
		
		public string UpperClassName
		{
			get
			{
				if(upperMaster == null)
				{
					return null;
				}
				return upperMaster.Title; 
			}
		}

		public int CurrentClassResourceBonus
		{
			get
			{
				if(currentMaster == null)
				{
					return 0;
				}
				return currentMaster.resources_bonus; 
			}
		}
		
		/// <summary>
		/// Falls back to gold with no upper master, as LowerClassGrade falls back to bronze, so the
		/// ends of the ladder still give a TierType.
		/// </summary>
		public TierType UpperClassGrade
		{
			get
			{
				if(upperMaster == null)
				{
					return TierType.gold;
				}
				return upperMaster.tier_type; 
			}
		}

		public int UpperClassResourceBonus
		{
			get
			{
				if(upperMaster == null)
				{
					return 0;
				}
				return upperMaster.resources_bonus; 
			}
		}
		
		public string LowerClassName
		{
			get 
			{
				if(lowerMaster == null)
				{
					return null;
				}
				return lowerMaster.Title; 
			}
		}
		
		public TierType LowerClassGrade
		{
			get
			{
				if(lowerMaster == null)
				{
					return TierType.bronze;
				}
				return lowerMaster.tier_type; 
			}
		}

		public int LowerClassResourceBonus
		{
			get
			{
				if(lowerMaster == null)
				{
					return 0;
				}
				return lowerMaster.resources_bonus; 
			}
		}

		public int BeforeConsecutiveCount
		{
			get { return promotionCounter != null ? promotionCounter.before : 0; }
		}

		public int AfterConsecutiveCount
		{
			get { return promotionCounter != null ? promotionCounter.after : 0; }
		}

		public int RequiredConsecutiveCount
		{
			get { return G.tireServices.GetTireGoldWinConsecutiveAmount(); }
		}

		public int PromotionPoint
		{
			get { return currentMaster.promotion_point; }
		}
		public int DemotionPoint
		{
			get { return currentMaster.demotion_point; }
		}

		public bool IsTopClass
		{
			get { return upperMaster == null; }
		}

		public bool IsBottomClass
		{
			get { return lowerMaster == null; }
		}

		/// <summary>
		/// Gold grade below the top class, already at or past the promotion point before this
		/// change, with at least one consecutive win afterwards.
		/// </summary>
		public bool IsWaitForPromotion
		{
			get
			{
				if(CurrentClassGrade != TierType.gold){ return false; }
				if(IsTopClass){ return false; }
				return BeforePoint >= PromotionPoint && AfterConsecutiveCount > 0;
			}
		}
		
		/// <summary>
		/// True only for the change that crosses the point: BeforePoint &lt; PromotionPoint &lt;=
		/// AfterPoint. Example: promotion point 1000, before 980, after 1010 gives true; before
		/// 1000 gives false.
		/// </summary>
		public bool WillWaitForPromotion
		{
			get
			{
				if(CurrentClassGrade != TierType.gold){ return false; }
				if(IsTopClass){ return false; }
				return BeforePoint < PromotionPoint && !(PromotionPoint > AfterPoint);
			}
		}
		
		public bool WillPromoteInGoldTier
		{
			get
			{
				// Equality test: with 3 required, a counter of 3 gives true, 2 or 4 false.
				return IsWaitForPromotion && AfterConsecutiveCount == RequiredConsecutiveCount;
			}
		}

		public TierResults Clone()
		{
			// Passes the loaded master's id rather than the tier master id change, so the copy
			// keeps whichever master is currently loaded.
			return new TierResults(onerPoint, tierMasterId, promotionCounter, currentMaster.id);
		}

		/// <summary>
		/// Replaces all three masters together; a null neighbour marks the top or bottom class.
		/// </summary>
		public void SetMasterData(int tierMasterId)
		{
			currentMaster = G.tireMRepos.GetTireClassesMaster(tierMasterId);
			var around = new AroundTireClassesMasters(tierMasterId);
			upperMaster = around.higher;
			lowerMaster = around.lower;
		}

		public void PromoteMasterData()
		{
			SetMasterData(currentMaster.id + 1);
		}

		public void DemoteMasterData()
		{
			SetMasterData(currentMaster.id - 1);
		}

		public void SetBeforeMasterData()
		{
			SetMasterData(tierMasterId.before);
		}

		public void SetAfterMasterData()
		{
			SetMasterData(tierMasterId.after);
		}

		private Changes onerPoint;
		private Changes tierMasterId;
		private Changes promotionCounter;
		private TierClassesMaster currentMaster;
		private TierClassesMaster upperMaster;
		private TierClassesMaster lowerMaster;
	}
}
