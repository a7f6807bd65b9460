/// <summary>
/// Integer constants for building kinds, numbered in blocks: 0 to 4, 10 to 13, 20 to 23, 30, and 40
/// for decoration. They are plain const ints, so nothing checks that a given number is one of them.
/// </summary>
public class BuildType
{
    public const int TownCenter        =  0;
    public const int ArmyHousing       =  1;
    public const int Storehouse        =  2;
    public const int Embassy           =  3;
    public const int Marketplace       =  4;
    public const int Mill              = 10;
    public const int LumberCamp        = 11;
    public const int MiningCamp        = 12;
    public const int Forge             = 13;
    public const int Barracks          = 20;
    public const int SpearmanTraining  = 21;
    public const int Stable            = 22;
    public const int ArcheryRange      = 23;
    public const int SiegeWorkshop     = 30;

    public const int Decoration        = 40;
}
