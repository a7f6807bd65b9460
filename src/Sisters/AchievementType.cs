/*
 * Names achievement kinds by number; build_empire is stored as 1.
 */
namespace Sisters
{
    public enum AchievementType
    {
        build_empire = 1
    }
}
