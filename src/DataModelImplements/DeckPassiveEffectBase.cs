/*
 * An abstract base for one deck passive effect: where it comes from, which soldier ability it
 * changes, which soldier category it targets and its total effect rate. All are set once in the
 * constructor and are read-only afterwards.
 */
using DataModel;
using DataModel.TroopsClasses;
using Sisters;

namespace DataModelImplements
{
    public abstract class DeckPassiveEffectBase
    {
        public DeckPassiveEffectBase(DeckPassiveSource source, SoldierAbilityType ability, SoldierCategory category, double rate)
        {
            Source = source;
            AbilityType = ability;
            SoldierCategory = category;
            TotalEffectRate = rate;
        }

        public DeckPassiveSource Source { get; private set; }
        public SoldierAbilityType AbilityType { get; private set; }
        public SoldierCategory SoldierCategory { get; private set; }
        public double TotalEffectRate { get; private set; }
    }
}
