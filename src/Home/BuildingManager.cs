using UnityEngine;

namespace Home
{
    /// <summary>
    /// The building side of the home scene; it holds the guide, the grid drawn under buildings while they are
    /// selected or placed.
    /// </summary>
    public class BuildingManager : IBuildingManager
    {
        private readonly BuildGuide buildGuide = new BuildGuide();

        public BuildGuide BuildGuide { get { return buildGuide; } }
    }

    /// <summary>The grid drawn under the buildings of the town.</summary>
    public class BuildGuide
    {
        /// <summary>Takes the grid away from under every building; a building being moved keeps moving.</summary>
        public void Hide()
        {
            foreach (var ctrl in Object.FindObjectsOfType<BuildingCtrl>())
            {
                ctrl.SetBuildGuide(false, false, -1);
            }
        }
    }
}
