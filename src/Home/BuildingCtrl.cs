using Daughters;
using Sisters;
using UnityEngine;

namespace Home
{
    /// <summary>
    /// The state of a building object in the town: placed, standing, levelling up or being removed,
    /// whether it is being dragged, the grid guide under it, and the gauge of its construction, level-up, removal,
    /// training or age evolution.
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

        /// <summary>The gauge follows the time left of the work under way; a construction begun enters the placed state.</summary>
        protected override void Update()
        {
            base.Update();
            var data = buildingObject == null ? null : buildingObject.BuildData;
            if (data == null)
            {
                return;
            }
            switch (data.Status)
            {
                case BuildingStatus.UNDER_CONSTRUCTION:
                    if (!IsMode((int)State.PLACED))
                    {
                        Change(State.PLACED);
                    }
                    buildingObject.UpdateProgressGauge(data.PeriodBuild - data.RemainingTimeBuild, data.PeriodBuild);
                    break;
                case BuildingStatus.RAISING_LEVEL:
                    buildingObject.UpdateProgressGauge(data.PeriodRaiseLevel.GetValueOrDefault() - data.RemainingTimeRaiseLevel, data.PeriodRaiseLevel.GetValueOrDefault());
                    break;
                case BuildingStatus.REMOVING:
                    buildingObject.UpdateProgressGauge(data.PeriodRemove - data.RemainingTimeRemove, data.PeriodRemove);
                    break;
                default:
                    var civ = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
                    if (data.BuildingCategory == BuildingCategory.town_center && civ.RemainingTimeIncreaseAge > 0)
                    {
                        buildingObject.UpdateProgressGauge(civ.IncreaseAgePeriod - civ.RemainingTimeIncreaseAge, civ.IncreaseAgePeriod);
                        break;
                    }
                    var training = data.BuildingCategory >= BuildingCategory.produce_soldier_militia && data.BuildingCategory <= BuildingCategory.produce_soldier_cavalry
                        ? Model.Instance.D.City.GetProduceSoldierBuilding(data.BuildingId) : null;
                    if (training != null && training.NumberNotReady > 0)
                    {
                        int period = training.GetPeriod();
                        buildingObject.UpdateProgressGauge(period - training.RemainingTimeReady, period, training.NumberNotReady);
                    }
                    break;
            }
        }

        /// <summary>
        /// Enters the state and tells the building object of the new mode: a level-up or removal shows its gauge, which
        /// goes when the work is over; a level-up brings a builder from beside the town centre, who leaves when the
        /// building stands again; a removed building goes from the town. The top UI's soldier and builder counts follow
        /// the work's start and end.
        /// </summary>
        public void Change(State state)
        {
            Change((int)state);
            if (state == State.RAISING_LEVEL || state == State.REMOVING)
            {
                buildingObject.InitBuildingProgress();
            }
            else if (state == State.STATIC || state == State.REMOVED)
            {
                buildingObject.FadeOutProductionGauge();
            }
            if (state == State.RAISING_LEVEL)
            {
                HomeCtrl.Instance.ObjManager.CreateWorker(buildingObject.BuildData, Random.Range(1, 4));
            }
            else if (state == State.STATIC)
            {
                HomeCtrl.Instance.ObjManager.LeaveWorker(buildingObject.BuildData);
            }
            if (HomeTopUI.Instance != null)
            {
                HomeTopUI.Instance.RefreshSoldierNum();
                HomeTopUI.Instance.RefreshBuildableNum();
            }
            if (state == State.REMOVED)
            {
                Destroy(gameObject);
            }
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
