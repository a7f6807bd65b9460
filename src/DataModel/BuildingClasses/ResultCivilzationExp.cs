/*
 * Holds what receiving a building's civilization experience produced: the civilization, its level
 * before and after, its experience before the gain, and the amount gained, all fixed when
 * constructed.
 */
namespace DataModel.BuildingClasses
{
    /// <summary>
    /// Civilization experience a building handed over, and the levels before and after.
    /// </summary>
    public class ResultCivilzationExp
    {
        public ResultCivilzationExp(int civilizationId, int beforeLevel, int afterLevel, int startExp, int gainedExp)
        {
            CivilizationID = civilizationId;
            BeforeLevel = beforeLevel;
            AfterLevel = afterLevel;
            StartExp = startExp;
            GainedExp = gainedExp;
        }

        public int CivilizationID { get; private set; }
        public int BeforeLevel { get; private set; }
        public int AfterLevel { get; private set; }
        public int StartExp { get; private set; }
        public int GainedExp { get; private set; }
        /// <summary>
        /// True only when the level went up. For example, BeforeLevel 3 and AfterLevel 4 give true;
        /// equal levels give false.
        /// </summary>
        public bool IsLevelUp { get { return AfterLevel > BeforeLevel; } }
    }
}
