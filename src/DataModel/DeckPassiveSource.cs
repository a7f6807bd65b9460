/*
 * Sources of deck passives; Civ is an alias sharing Civilization's zero.
 */
using UnityDev.Utils;
using Sisters;

namespace DataModel
{
	public enum DeckPassiveSource {
		Civilization = 0,
		Technology = 1,
		Civ = Civilization,
	}
}
