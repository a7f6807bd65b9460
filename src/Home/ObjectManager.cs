using System;
using System.Collections.Generic;
using UnityEngine;
using DataModel;
using Sisters;

namespace Home
{
    /// <summary>
    /// The buildings of the shown city as objects of the home: made from the city's data when the home starts,
    /// added when one is built, remade when the civilization or a building's exterior changes.
    /// </summary>
    public class ObjectManager : MonoBehaviour
    {
        private readonly Dictionary<int, BuildingObject> buildings = new Dictionary<int, BuildingObject>();
        private readonly List<WorkerObject> workers = new List<WorkerObject>();
        private int pending;
        private BuildingObject moveTarget;
        private bool isResourceIconActive = true;

        /// <summary>True once every building of the city has its object.</summary>
        public bool IsInitComp { get; private set; }

        void Start()
        {
            var other = HomeCtrl.Instance.OtherCity;
            if (HomeCtrl.Instance.IsMyHome || other == null)
            {
                var city = Model.Instance.D.City;
                var ids = city.GetBuildingIds();
                pending = ids.Count;
                foreach (int id in ids)
                {
                    BuildingObject.Create(city.GetBuilding(id), Add);
                }
            }
            else
            {
                var ids = other.GetBuildingIds();
                pending = ids.Count;
                foreach (int id in ids)
                {
                    var data = other.GetBuilding(id);
                    int age = other.GetCivilization(data.CivilizationId).Age;
                    BuildingObject.CreateBeforeBuild(data.BuildingClassId, data.BuildingCategory, data.SelectSE, data.AmbientSE, age,
                        data.CivilizationGraphicId, Add, data.X, data.Y);
                }
            }
            IsInitComp = pending == 0;
        }

        /// <summary>The buildings start their status checks once the home is shown.</summary>
        public void StartUp()
        {
            foreach (var building in buildings.Values)
            {
                building.IsCheckStatus = true;
                if (building.BuildData != null)
                {
                    building.CheckStatusHarvest(false);
                }
            }
        }

        /// <summary>
        /// Buildings under construction, raising their level, being removed or training show their progress (a level
        /// raising with its builder at work), and the town centre an age evolution under way; the player's own city gets
        /// its visitors.
        /// </summary>
        public void InitWorker()
        {
            if (HomeCtrl.Instance.IsMyHome)
            {
                Model.Instance.D.AllianceService.GetCityVisitorList(visitors =>
                {
                    foreach (var visitor in visitors)
                    {
                        StartCoroutine(VisitorObject.Create(visitor, v => { }));
                    }
                });
            }
            foreach (var building in buildings.Values)
            {
                var data = building.BuildData;
                if (data == null)
                {
                    continue;
                }
                switch (data.Status)
                {
                    case BuildingStatus.UNDER_CONSTRUCTION:
                    case BuildingStatus.RAISING_LEVEL:
                    case BuildingStatus.REMOVING:
                        building.InitBuildingProgress();
                        if (data.Status == BuildingStatus.RAISING_LEVEL)
                        {
                            CreateWorker(data, 0);
                        }
                        break;
                    default:
                        if (data.BuildingCategory >= BuildingCategory.produce_soldier_militia && data.BuildingCategory <= BuildingCategory.produce_soldier_cavalry
                            && Model.Instance.D.City.GetProduceSoldierBuilding(data.BuildingId).NumberNotReady > 0)
                        {
                            building.InitTrainingProgress();
                            WatchTraining(building);
                        }
                        break;
                }
            }
            if (Util.IsAgeIncreasingCurrentCiv())
            {
                StartAgeEvolution();
            }
        }

        /// <summary>
        /// A builder comes to a building raising its level, from the start position given (0: at the building, 1 to 3:
        /// beside the town centre), and works there.
        /// </summary>
        public void CreateWorker(IBuilding data, int startPosIndex)
        {
            StartCoroutine(WorkerObject.Create(Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID, worker =>
            {
                workers.Add(worker);
                worker.Ctrl.LinkTargetBuilding(data);
                worker.Ctrl.SetStartPosition(startPosIndex);
                worker.Ctrl.Change((int)CarpenterCtrl.Mode.GoTarget);
            }));
        }

        /// <summary>The builders of a building whose level raising is over leave it.</summary>
        public void LeaveWorker(IBuilding data)
        {
            workers.RemoveAll(worker => worker == null);
            foreach (var worker in workers)
            {
                if (worker.Ctrl.CheckTargetBuilding(data))
                {
                    worker.Ctrl.Change((int)CarpenterCtrl.Mode.Leave);
                }
            }
        }

        public void SetActiveResourceIcon(bool active)
        {
            isResourceIconActive = active;
            foreach (var building in buildings.Values)
            {
                if (active)
                {
                    building.CheckStatusHarvest(false);
                }
                else
                {
                    building.HideRecoveryIcon();
                }
            }
        }

        public void Sleep()
        {
            foreach (var building in buildings.Values)
            {
                building.Sleep();
            }
        }

        public void WakeUp()
        {
            foreach (var building in buildings.Values)
            {
                building.WakeUp();
            }
        }

        /// <summary>
        /// Makes the object of a building about to be placed, at the given tile or at the centre of the screen, and
        /// starts moving it; a building new to the list is marked as seen.
        /// </summary>
        public void CreateBuilding(IBuildingClassData data, bool isNew, Action afterCallback, int? x = null, int? y = null)
        {
            if (isNew && data.IsNew)
            {
                data.MarkAsReadBuildingList();
            }
            var civilization = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
            BuildingObject.CreateBeforeBuild(data.BuildingClassID, data.BuildingCategory, data.SelectSE, data.AmbientSE,
                civilization.Age, civilization.CivilizationID, building =>
                {
                    moveTarget = building;
                    building.InitYesNoUI();
                    building.YesNoUI.SetYesNoCallback(() => Place(building), () => CancelPlace(building));
                    building.OnMoveStart();
                    if (afterCallback != null)
                    {
                        afterCallback();
                    }
                }, x, y);
        }

        /// <summary>
        /// Yes to a new building being placed: where it can stand, the city builds it there and its object shows the
        /// construction; the town takes input again.
        /// </summary>
        private void Place(BuildingObject building)
        {
            if (!building.CanBuild())
            {
                return;
            }
            var city = Model.Instance.D.City;
            city.Build(building.PrevClassId, building.TileX, building.TileY);
            building.BuildData = city.GetBuilding(building.TileX, building.TileY);
            building.HideYesNoUI();
            building.Ctrl.SetBuildGuide(false, true, -1);
            moveTarget = null;
            pending++;
            Add(building);
            building.IsCheckStatus = true;
            building.InitBuildingProgress();
            HomeCtrl.Instance.EnableAllGui();
            UISceneManager.Instance.ResourcesUI.RefreshLabels();
        }

        /// <summary>No to a new building being placed: its object goes and the town takes input again.</summary>
        private void CancelPlace(BuildingObject building)
        {
            building.HideYesNoUI();
            moveTarget = null;
            Destroy(building.gameObject);
            HomeCtrl.Instance.EnableAllGui();
        }

        /// <summary>The object of the city's building that stands on the tile, if any.</summary>
        public BuildingObject GetBuilding(int x, int y)
        {
            var data = Model.Instance.D.City.GetBuilding(x, y);
            BuildingObject building;
            return data != null && buildings.TryGetValue(data.BuildingId, out building) ? building : null;
        }

        /// <summary>The object of the building being placed.</summary>
        public GameObject GetMoveTargetObject()
        {
            return moveTarget == null ? null : moveTarget.gameObject;
        }

        /// <summary>Every building is remade in the graphics of the civilization now chosen.</summary>
        public void ChangeCivilization()
        {
            foreach (int id in new List<int>(buildings.Keys))
            {
                Remake(id);
            }
        }

        public void ChangeBuildingExterior(int buildingId, int civilizationId)
        {
            Remake(buildingId);
        }

        /// <summary>The town centre shows the age evolution's progress.</summary>
        public void StartAgeEvolution()
        {
            var townCenter = TownCenter();
            if (townCenter != null)
            {
                townCenter.InitEvolveAgeProgress();
            }
        }

        /// <summary>
        /// When the evolution is over, the age's effect is shown over its background; once it is tapped away the
        /// buildings take the new age's models.
        /// </summary>
        public void StartAgeEvoEvent(Action callback)
        {
            var townCenter = TownCenter();
            if (townCenter != null)
            {
                townCenter.HideProductionGauge();
            }
            LoadBackgroundHelper.Load(Model.Instance.D.City.PlayerCivilization.CurrentCivilization, () =>
            {
                var effect = AgeAdvancedEffectSpawner.Spawn();
                effect.HandleUnspawn += () =>
                {
                    ChangeCivilization();
                    if (callback != null)
                    {
                        callback();
                    }
                };
                effect.Setup();
            });
        }

        public void TrainSoldier(int buildId, bool isStart)
        {
            BuildingObject building;
            if (!buildings.TryGetValue(buildId, out building))
            {
                return;
            }
            if (isStart)
            {
                building.InitTrainingProgress();
                WatchTraining(building);
            }
            else
            {
                building.HideProductionGauge();
            }
        }

        /// <summary>
        /// Each soldier that finishes is counted off the building's training and joins the soldiers standing at the
        /// barracks; the gauge goes with the last.
        /// </summary>
        private void WatchTraining(BuildingObject building)
        {
            Model.Instance.DObserver.AddOnProduceSoldierBuilding(building.BuildData.BuildingId, id =>
            {
                building.UpdateProduceSoldierRemainingNumber();
                UpdateSoldier();
                if (Model.Instance.D.City.GetProduceSoldierBuilding(id).NumberNotReady == 0)
                {
                    building.FadeOutProductionGauge();
                }
            });
        }

        /// <summary>The soldiers standing at the barracks follow the city's count.</summary>
        public void UpdateSoldier()
        {
            foreach (var building in buildings.Values)
            {
                var pool = building as PoolSoldierObject;
                if (pool != null)
                {
                    pool.UpdateSoldier();
                }
            }
        }

        private BuildingObject TownCenter()
        {
            foreach (var building in buildings.Values)
            {
                if (building.BuildingCategory == BuildingCategory.town_center)
                {
                    return building;
                }
            }
            return null;
        }

        private void Add(BuildingObject building)
        {
            building.transform.parent = transform;
            int id = building.BuildData != null ? building.BuildData.BuildingId : -(buildings.Count + 1);
            buildings[id] = building;
            if (!isResourceIconActive)
            {
                building.HideRecoveryIcon();
            }
            pending--;
            if (pending <= 0)
            {
                IsInitComp = true;
            }
        }

        private void Remake(int buildingId)
        {
            BuildingObject old;
            if (!buildings.TryGetValue(buildingId, out old) || old.BuildData == null)
            {
                return;
            }
            var data = Model.Instance.D.City.GetBuilding(buildingId);
            buildings.Remove(buildingId);
            Destroy(old.gameObject);
            pending++;
            BuildingObject.Create(data, Add);
        }
    }
}
