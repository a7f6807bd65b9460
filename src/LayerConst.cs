/*
 * Maps Unity layer indices to names and to one-bit masks for the layers the game uses. The masks
 * are computed from the index fields when the class is initialised. The name table covers all 32
 * layers, with "Untagged" in the unnamed slots.
 */
using System;

public static class LayerConst
{
    /// <summary>
    /// These are mutable statics, and the masks below are computed once from their initial values,
    /// so assigning a new index later does not change its mask.
    /// </summary>
    public static int Default = 0;
    public static int TransparentFX = 1;
    public static int IgnoreRaycast = 2;
    public static int Water = 4;
    public static int Debug = 8;
    public static int GUI = 11;
    public static int MapMini = 13;
    public static int Character = 14;
    public static int Soldier = 15;
    public static int Object = 17;
    public static int Building = 19;
    public static int Field = 20;
    public static int BuildingArea = 23;
    public static int Technology = 27;
    public static int BuildingMove = 29;
    public static int PathCollision = 30;
    public static int Invisible = 31;
    
    /// <summary>
    /// Default and TransparentFX masks are shifts like the others:
    /// 1&lt;&lt;0 = 1 and 1&lt;&lt;1 = 2.
    /// </summary>
    public static int DefaultMask = 1 << Default;
    public static int TransparentFXMask = 1 << TransparentFX;
    public static int IgnoreRaycastMask = 1 << IgnoreRaycast;
    public static int WaterMask = 1 << Water;
    public static int DebugMask = 1 << Debug;
    public static int GUIMask = 1 << GUI;
    public static int MapMiniMask = 1 << MapMini;
    public static int CharacterMask = 1 << Character;
    public static int SoldierMask = 1 << Soldier;
    public static int ObjectMask = 1 << Object;
    public static int BuildingMask = 1 << Building;
    public static int FieldMask = 1 << Field;
    public static int BuildingAreaMask = 1 << BuildingArea;
    public static int TechnologyMask = 1 << Technology;
    public static int BuildingMoveMask = 1 << BuildingMove;
    public static int PathCollisionMask = 1 << PathCollision;
    /// <summary>
    /// 1 &lt;&lt; 31 sets the sign bit, so InvisibleMask is negative as an int and equals
    /// int.MinValue.
    /// </summary>
    public static int InvisibleMask = 1 << Invisible;

    /// <summary>
    /// Indexed by layer number, so the entry order must match the indices above; for example, index
    /// 19 gives "Building".
    /// </summary>
    static string[] layerStringArray = new string[]
    {
        "Default", // 0
        "TransparentFX", // 1
        "IgnoreRaycast", // 2
        "Untagged", // 3
        "Water", // 4
        "Untagged", // 5
        "Untagged", // 6
        "Untagged", // 7
        "Debug", // 8
        "Untagged", // 9
        "Untagged", // 10
        "GUI", // 11
        "Untagged", // 12
        "MapMini", // 13
        "Character", // 14
        "Soldier", // 15
        "Untagged", // 16
        "Object", // 17
        "Untagged", // 18
        "Building", // 19
        "Field", // 20
        "Untagged", // 21
        "Untagged", // 22
        "BuildingArea", // 23
        "Untagged", // 24
        "Untagged", // 25
        "Untagged", // 26
        "Technology", // 27
        "Untagged", // 28
        "BuildingMove", // 29
        "PathCollision", // 30
        "Invisible", // 31
    };

    public static string GetString(int layerNumber)
    {
        // Valid only for 0 to 31; any other number throws IndexOutOfRangeException.
        return layerStringArray[layerNumber];
    }
}
