/*
 * Numbers the eight civilizations 1 to 8 in alphabetical order.
 */
namespace Sisters
{
    public enum CivilizationType
    {
        BRITONS = 1,
        CELTS = 2,
        CHINESE = 3,
        FRANKS = 4,
        HUNS = 5,
        JAPANESE = 6,
        SARACENS = 7,
        VIKINGS = 8
    }
}
