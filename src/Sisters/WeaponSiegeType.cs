/*
 * Types step by ten from 2010, with each ex variant directly after its base.
 */
namespace Sisters
{
    public enum WeaponSiegeType
    {
        cannon = 2010,
        mangonel = 2020,
        scorpion = 2030,
        scorpion_ex = 2040,
        ram = 2050,
        ram_ex = 2060
    }
}
