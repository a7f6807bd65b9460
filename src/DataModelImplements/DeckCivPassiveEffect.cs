/*
 * Holds one domestic-affairs (内政) passive effect whose ordering key, SortId, is supplied by the
 * caller. The base class stores the source, ability, category and rate, and the explicit
 * IDeckPassiveEffect members forward to it.
 */
using System;
using DataModel;
using Sisters;

namespace DataModelImplements
{
	/// <summary>
	/// 内政パッシブ効果
	/// </summary>
	public class DeckCivPassiveEffect : DeckPassiveEffectBase, DataModel.IDeckPassiveEffect , IComparable<DeckCivPassiveEffect>
	{
		public DeckCivPassiveEffect(int sortId ,DeckPassiveSource source, SoldierAbilityType ability, SoldierCategory category, double rate)
			:base( source, ability, category, rate)
		{
			SortId = sortId;
		}

		public int SortId { get; private set; }

		/// <summary>
		/// 自身をCompareする
		/// </summary>
		/// <param name="e">DeckCivPassiveEffect</param>
		public int CompareTo(DeckCivPassiveEffect e)
		{
			// Ascending by SortId only, so effects sharing a SortId compare equal and keep no
			// defined order under List.Sort.
			return SortId.CompareTo(e.SortId);
		}

		/// <summary>
		/// Explicit interface members are seen only through IDeckPassiveEffect; each forwards to
		/// the base-class member of the same name.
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
	}
}
