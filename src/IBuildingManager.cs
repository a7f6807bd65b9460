using UnityEngine;

/// <summary>
/// The base of the scene's building manager, with the building category that stands for a town when one
/// building is picked to represent it.
/// </summary>
public abstract class IBuildingManager : MonoBehaviour
{
    public static class BuildingCategory
    {
        public const Sisters.BuildingCategory Default = Sisters.BuildingCategory.town_center;
    }
}
