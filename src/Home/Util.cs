using System;
using DataModel;
using Sisters;
using UnityEngine;
using ResourceSet = DataModel.ResourceSet;
using ResourceType = DataModel.ResourceType;

namespace Home
{
    /// <summary>
    /// Helpers of the home: tile and world positions (10 world units a tile), the town centre, the player's age,
    /// the town's music and the dialogs that buy missing resources.
    /// </summary>
    public static class Util
    {
        private const float TileSize = 10f;

        /// <summary>What the missing resources are bought for.</summary>
        public enum ResourceBuyingMode
        {
            Building,
            EnchantHero,
            TrainSoldier,
        }

        public static Vector3 ConvTileToWorldPos(int x, int y)
        {
            return new Vector3(x * TileSize, 0f, y * TileSize);
        }

        /// <summary>The tile nearest to a position on the map.</summary>
        public static Vector2 ConvScreenToTilePos(Vector3 mapPos)
        {
            return new Vector2(Mathf.RoundToInt(mapPos.x / TileSize), Mathf.RoundToInt(mapPos.z / TileSize));
        }

        /// <summary>
        /// The point of the map under a screen position: the field hit by the camera's ray, else the ground plane,
        /// else defaultPos.
        /// </summary>
        public static Vector3 ConvScreenToMapPos(Vector3 screenPos, int layerMask, Vector3 defaultPos)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return defaultPos;
            }
            Ray ray = camera.ScreenPointToRay(screenPos);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
            {
                return hit.point;
            }
            float enter;
            if (new Plane(Vector3.up, Vector3.zero).Raycast(ray, out enter))
            {
                return ray.GetPoint(enter);
            }
            return defaultPos;
        }

        /// <summary>The tile position of the map at the centre of the screen.</summary>
        public static Vector3 GetScreenCenterPosition(int layerMask)
        {
            Vector3 center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            Vector3 groundPoint = HomeCtrl.Instance != null && HomeCtrl.Instance.CameraCtrl != null
                ? HomeCtrl.Instance.CameraCtrl.ScreenCenterGroundPoint
                : Vector3.zero;
            Vector2 tile = ConvScreenToTilePos(ConvScreenToMapPos(center, layerMask, groundPoint));
            return ConvTileToWorldPos((int)tile.x, (int)tile.y);
        }

        /// <summary>The centre of a building's footprint from its corner tile.</summary>
        public static Vector3 GetBuildingCenterOffset(int buildingClassId)
        {
            float half = Model.Instance.D.City.GetBuildingSize(buildingClassId) * TileSize * 0.5f;
            return new Vector3(half, 0f, half);
        }

        /// <summary>A random point of the town.</summary>
        public static Vector3 GetRandomTargetPos()
        {
            return new Vector3(
                UnityEngine.Random.Range(0f, Constants.CITY_SIZE_X * TileSize),
                0f,
                UnityEngine.Random.Range(0f, Constants.CITY_SIZE_Y * TileSize));
        }

        /// <summary>A random point on the edge of the town, where visitors leave.</summary>
        public static Vector3 GetRandomBorderPos()
        {
            float width = Constants.CITY_SIZE_X * TileSize;
            float depth = Constants.CITY_SIZE_Y * TileSize;
            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    return new Vector3(UnityEngine.Random.Range(0f, width), 0f, 0f);
                case 1:
                    return new Vector3(UnityEngine.Random.Range(0f, width), 0f, depth);
                case 2:
                    return new Vector3(0f, 0f, UnityEngine.Random.Range(0f, depth));
                default:
                    return new Vector3(width, 0f, UnityEngine.Random.Range(0f, depth));
            }
        }

        /// <summary>The player's town centre.</summary>
        public static IOtherBuilding SearchTownCenter()
        {
            var city = Model.Instance.D.City;
            foreach (int id in city.GetBuildingIds(BuildingCategory.town_center))
            {
                return city.GetBuilding(id);
            }
            return null;
        }

        /// <summary>The model shown while a building of the class is built or downloaded, by its size.</summary>
        public static string GetUnderConstructionModelName(int buildingClassId)
        {
            int size = Model.Instance.D.City.GetBuildingSize(buildingClassId);
            return string.Format("building-under-construction-{0}x{0}.unity3d|model", size);
        }

        public static ResourceType ConvCategoryToResType(BuildingCategory category)
        {
            switch (category)
            {
                case BuildingCategory.produce_resource_food:
                    return ResourceType.FOOD;
                case BuildingCategory.produce_resource_wood:
                    return ResourceType.WOOD;
                case BuildingCategory.produce_resource_stone:
                    return ResourceType.STONE;
                case BuildingCategory.produce_resource_gold:
                    return ResourceType.GOLD;
                default:
                    return ResourceType.NONE;
            }
        }

        public static bool CanEvolveCurrentCiv()
        {
            return Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CanEvolve;
        }

        public static bool IsAgeIncreasingCurrentCiv()
        {
            return CurrentAgeStatus() == IncreaseAgeStatus.AGE_INCREASING;
        }

        public static bool IsMaxAgeCurrentCiv()
        {
            return CurrentAgeStatus() == IncreaseAgeStatus.MAX_AGE;
        }

        private static IncreaseAgeStatus CurrentAgeStatus()
        {
            return Model.Instance.D.City.PlayerCivilization.CurrentCivilization.GetIncreaseAgeStatus();
        }

        /// <summary>True when the town's music of the player's age is playing.</summary>
        public static bool IsPlayBGM()
        {
            return SoundManager.Instance.IsPlayBGM(TownBGMName(CurrentAge()));
        }

        /// <summary>Plays the town's music of the player's age, stopping the music before it.</summary>
        public static void PlayBGM()
        {
            string name = TownBGMName(CurrentAge());
            if (SoundManager.Instance.IsPlayBGM(name))
            {
                return;
            }
            SoundManager.Instance.StopBGM();
            SoundManager.Instance.PlayBGM(name);
        }

        /// <summary>After a change of civilization: the music changes when the age is not the one before.</summary>
        public static void PlayBGM(int beforeAge)
        {
            if (CurrentAge() != beforeAge)
            {
                PlayBGM();
            }
        }

        private static int CurrentAge()
        {
            return Model.Instance.D.City.PlayerCivilization.CurrentCivilization.Age;
        }

        private static string TownBGMName(int age)
        {
            return "Play_BGM_NAISEI_AGE_" + age;
        }

        /// <summary>The part of a cost that the player's resources don't cover.</summary>
        public static ResourceSet GetInsufficientResource(ResourceSet cost)
        {
            var player = Model.Instance.D.City.Player;
            var owned = new ResourceSet(player.Food, player.Wood, player.Stone, player.Gold);
            return ResourceSet.max(cost - owned, ResourceSet.Empty);
        }

        /// <summary>Offers to buy the resources missing for a cost; callback runs after they are bought.</summary>
        public static void OpenSimpleBuyingResourceDialog(ResourceBuyingMode mode, ResourceSet cost, Action callback)
        {
            SimpleBuyingDialog.ShowResource(GetInsufficientResource(cost), callback, null, null, false);
        }

        /// <summary>
        /// When no more buildings may be built at the same time: offers to finish the given one at once for
        /// virtual money; callback runs after it is finished.
        /// </summary>
        public static void OpenMaxSameTimeBuildShortenDialog(IBuilding building, Action callback)
        {
            var player = Model.Instance.D.PlayerService;
            UISceneManager.Instance.AddScreen(
                "Prefabs/SceneHome/UI/ShorteningConfirmDialog",
                new TransitionDialog(),
                Daughters.CategoryEnum.Home,
                (GameObject go) => {
                    go.GetComponent<ShorteningConfirmDialog>().Init(building.CostShortenTime, player.VirtualMoney, () => {
                        building.ShortenTime();
                        UISceneManager.Instance.ResourcesUI.RefreshLabels();
                        if (callback != null)
                        {
                            callback();
                        }
                    });
                }
            );
        }
    }
}
