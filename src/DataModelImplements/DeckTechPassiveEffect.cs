/*
 * Holds one knights-order (騎士団) passive effect. Unlike the domestic-affairs variant, it derives
 * SortId from its soldier category and ability at construction. Sorting by SortId therefore groups
 * effects by category, then by ability, for the combat-power calculation. Data lives in
 * DeckPassiveSource-based base storage, and IDeckPassiveEffect reads it through forwarding
 * members.
 */
using System;
using DataModel;
using Sisters;

namespace DataModelImplements
{
	/// <summary>
	/// 騎士団パッシブ効果
	/// 戦闘力計算がしやすいようにソートしておくためのSortIdで並び替えられるようにCompareToしておく
	/// </summary>
	public class DeckTechPassiveEffect : DeckPassiveEffectBase, DataModel.IDeckPassiveEffect , IComparable<DeckTechPassiveEffect>
	{
		public DeckTechPassiveEffect(DeckPassiveSource source, SoldierAbilityType ability, SoldierCategory category, double rate)
			:base( source, ability, category, rate)
		{
			// SortId is fixed here from the constructor arguments and has no public setter.
			SortId = GetDeckTechEffectSortId(category ,ability);
		}

		public int SortId { get; private set; }

		/// <summary>
		/// 自身をCompareする
		/// </summary>
		/// <param name="e">DeckTechPassiveEffect</param>
		public int CompareTo(DeckTechPassiveEffect e)
		{
			return SortId.CompareTo(e.SortId);
		}

		/// <summary>
		/// Category adds a multiple of ten and ability adds one to five, so the ability part never
		/// reaches the next category band. For example, archer plus defense_power gives 30 + 2 =
		/// 32, which sorts after any militia entry (11 to 15).
		/// </summary>
		private int GetDeckTechEffectSortId(SoldierCategory category , SoldierAbilityType ability)
		{
			//ベースは兵科
			int baseSortId = 0;
			switch (category) {
				case SoldierCategory.militia:
					baseSortId += 10;
					break;
				case SoldierCategory.spear_man:
					baseSortId += 20;
					break;
				case SoldierCategory.archer:
					baseSortId += 30;
					break;
				case SoldierCategory.cavalry:
					baseSortId += 40;
					break;
				// Every category other than the four listed shares 50, so such effects sort after
				// cavalry and tie with each other on category.
				default:
					baseSortId += 50;
					break;
			}
			//次点でability
			switch (ability) {
				case SoldierAbilityType.attack_power:
					baseSortId += 1;
					break;
				case SoldierAbilityType.defense_power:
					baseSortId += 2;
					break;
				case SoldierAbilityType.range_defense_power:
					baseSortId += 3;
					break;
				case SoldierAbilityType.hp:
					baseSortId += 4;
					break;
				// Any other ability gets 5, placing it after hp within its category band;
				// different unlisted abilities get equal SortIds.
				default:
					baseSortId += 5;
					break;
			}
			return baseSortId;
		}

		#region IDeckPassiveEffect Members

		/// <summary>
		/// These forward to the base members, so callers using the interface see the same values as
		/// the constructor stored.
		/// </summary>
		DeckPassiveSource IDeckPassiveEffect.Source
		{
			get { return this.Source; }
		}

		SoldierAbilityType IDeckPassiveEffect.AbilityType
		{
			get { return this.AbilityType; }
		}

		SoldierCategory IDeckPassiveEffect.SoldierCategory
		{
			get { return this.SoldierCategory; }
		}

		double IDeckPassiveEffect.TotalEffectRate
		{
			get { return this.TotalEffectRate; }
		}

		#endregion
	}
}
