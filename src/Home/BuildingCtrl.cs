using Daughters;
using UnityEngine;

namespace Home
{
    /// <summary>
    /// The state of a building object in the town: placed, standing, levelling up or being removed,
    /// whether it is being dragged, and the grid guide under it.
    /// </summary>
    public class BuildingCtrl : ObjectCtrl
    {
        public enum State
        {
            PLACED,
            STATIC,
            RAISING_LEVEL,
            REMOVING,
            REMOVED,
        }

        private BuildingObject buildingObject;
        private GameObject guideObject;

        public bool IsMove { get; set; }

        /// <summary>Set when the town grid changed while the building slept; WakeUp rescans.</summary>
        public bool IsUpdateAStarPath { get; set; }

        protected override void Awake()
        {
            base.Awake();
            buildingObject = GetComponent<BuildingObject>();
        }

        /// <summary>Enters the state and tells the building object of the new mode.</summary>
        public void Change(State state)
        {
            Change((int)state);
            if (state == State.PLACED || state == State.REMOVED)
            {
                IsUpdateAStarPath = true;
            }
            if (buildingObject != null)
            {
                buildingObject.OnChangeMode((int)state);
            }
        }

        /// <summary>
        /// Shows or hides the grid tile under the building. Hiding also ends a drag when forced.
        /// </summary>
        public void SetBuildGuide(bool isShow, bool isForce, int layer)
        {
            if (isShow)
            {
                if (guideObject == null)
                {
                    guideObject = ResourceManager.Spawn(ResType.COMMON_BUILD_TILE_10_PREFAB, transform, CategoryEnum.Home);
                }
                if (guideObject != null)
                {
                    guideObject.SetActive(true);
                    if (layer >= 0)
                    {
                        Utility.SetLayerRecursively(guideObject, layer);
                    }
                }
                return;
            }

            if (guideObject != null)
            {
                ResourceManager.Unspawn(guideObject);
                guideObject = null;
            }
            if (isForce)
            {
                IsMove = false;
            }
        }

        /// <summary>Rescans the home grid so walkers route around the building.</summary>
        public void UpdateAStarPath()
        {
            AOEPathFinder.Instance.UpdateScan(AOEPathFinder.SceneType.Home);
            IsUpdateAStarPath = false;
        }

        /// <summary>
        /// After a paid shortening the building's data is already done; a finished construction or
        /// level-up puts the object back to standing.
        /// </summary>
        public void OnShortenTime(int buildingId, ShortenType type)
        {
            if (buildingObject == null || buildingObject.BuildData == null || buildingObject.BuildData.BuildingId != buildingId)
            {
                return;
            }
            if (type == ShortenType.Construction || type == ShortenType.LevelUp)
            {
                Change(State.STATIC);
            }
        }
    }
}
