/*
 * we001 to we005 equal 2000 plus the suffix, e.g. we003 = 2003.
 */
namespace Sisters
{
    public enum WeaponEffectType
    {
        we001 = 2001,
        we002 = 2002,
        we003 = 2003,
        we004 = 2004,
        we005 = 2005
    }
}
