namespace Battle
{
    using UnityEngine;

    /// <summary>
    /// The obstacle map's component on the battle's object; what each side knows of the ground is
    /// kept in BattleObjectMapInfo.
    /// </summary>
    public class BattleObjectMap : MonoBehaviour
    {
    }
}
