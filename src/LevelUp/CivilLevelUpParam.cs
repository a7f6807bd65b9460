/*
 * Builds the data for the civilization level-up screen, either from a battle result or from two
 * levels. The name and both sprite names come from the player's current civilization, read from
 * the model when Of is called, not from the levels given.
 */
using DataModel;

namespace LevelUp
{
    /// <summary>What the civilization level-up screen shows: the player's current civilization and its levels.</summary>
    public class CivilLevelUpParam
    {
        public string Name { get; protected set; }

        public string IconSpriteName { get; protected set; }

        public string BackgroundSpriteName { get; protected set; }

        public IntPair Level { get; protected set; }

        public int Point { get; protected set; }

        public static CivilLevelUpParam Of(BattleResults results)
        {
            return Of(results.CivilizationResults.BeforeLevel, results.CivilizationResults.AfterLevel);
        }

        /// <summary>
        /// The levels are stored as given, with no check that after is above before.
        /// </summary>
        public static CivilLevelUpParam Of(int before, int after)
        {
            var civilization = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
            return new CivilLevelUpParam
            {
                Name = civilization.Name,
                IconSpriteName = DMUtility.CivilizationToIconName(civilization.CivilizationID),
                BackgroundSpriteName = DMUtility.CivilizationToBackgroundName(civilization),
                Level = new IntPair(before, after),
            };
        }
    }
}
