/*
 * Categories step by ten from 3010; all sits apart at 3090.
 */
namespace Sisters
{
    public enum WeaponSiegeCategory
    {
        cannon = 3010,
        mangonel = 3020,
        scorpion = 3030,
        ram = 3040,
        all = 3090
    }
}
