/*
 * Collects the state of an enchant-merge item selection screen for one hero. It holds the chosen
 * item master IDs, a cost set, an experience value and a level. Callers fill these through the
 * setters, and the getters return whatever was last stored.
 */
using System.Collections.Generic;
using DataModel;
using DataModelImplements;

namespace DataModelImplements
{
	public class MergeEnchantItemSelectScreenData : IMergeEnchantItemSelectScreenData
	{
		/// <summary>
		/// Duplicate IDs are kept; order is insertion order. Costs stays null and Exp and Level
		/// stay 0 until set.
		/// </summary>
		private List<int> ItemMIDs = new List<int>();
		private ResourceSet Costs;
		private int Exp;
		private int Level;

		public MergeEnchantItemSelectScreenData(DataModel.IHero hero, MergeEnchantItems mergeEnchantItems)
		{
			this.Hero = hero;
			this.MergeEnchantItems = mergeEnchantItems;
		}

		public DataModel.IHero Hero { get; private set; }
		public MergeEnchantItems MergeEnchantItems { get; private set; }

		public void SetCosts(ResourceSet costs)
		{
			this.Costs = costs;
		}

		public ResourceSet GetCosts()
		{
			return this.Costs;
		}

		public void AddItemMID(int item_m_id) { ItemMIDs.Add(item_m_id); }

		/// <summary>
		/// List.Remove drops only the first matching ID and does nothing if the ID is absent.
		/// </summary>
		public void DeleteItemMID(int item_m_id) { ItemMIDs.Remove(item_m_id); }

		/// <summary>
		/// Returns the internal list itself, so changes the caller makes to it change this object's
		/// selection.
		/// </summary>
		public List<int> GetItemIDs() { return ItemMIDs; }

		public void SetExp(int exp) { Exp = exp; }

		public int GetExp() { return Exp; }

		public void SetLevel(int level) { Level = level; }

		public int GetLevel() { return Level; }
	}
}
