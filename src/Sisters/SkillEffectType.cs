/*
 * sk000 to sk022 equal 3000 plus the suffix, e.g. sk015 = 3015. This 3xxx band stays apart from
 * WeaponEffectType's 2xxx and DebuffEffectType's 4xxx, so their raw integers do not collide.
 */
namespace Sisters
{
    public enum SkillEffectType
    {
        sk000 = 3000,
        sk001 = 3001,
        sk002 = 3002,
        sk003 = 3003,
        sk004 = 3004,
        sk005 = 3005,
        sk006 = 3006,
        sk007 = 3007,
        sk008 = 3008,
        sk009 = 3009,
        sk010 = 3010,
        sk011 = 3011,
        sk012 = 3012,
        sk013 = 3013,
        sk014 = 3014,
        sk015 = 3015,
        sk016 = 3016,
        sk017 = 3017,
        sk018 = 3018,
        sk019 = 3019,
        sk020 = 3020,
        sk021 = 3021,
        sk022 = 3022
    }
}
