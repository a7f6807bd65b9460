/*
 * Tracks the player's unlocked technologies and builds, per tile mesh category, a grid of tiles
 * from master data. TechnologyTree owns the unlocked id list and builds each category's
 * TechnologyGrid on first request, then caches it. It scans those grids for technologies whose
 * status is AVAILABLE, and those scans report nothing until the tutorial is cleared.
 * TechnologyGrid lays the master tile meshes into a full x→y→tile dictionary, filling gaps with
 * empty tiles, and each TechnologyGridTile resolves its technology through G.technologyTree on
 * every read. The remaining methods check whether decoration buildings open in an age and select
 * technologies unlocked by age.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sisters;
using DataModel;

namespace DataModelImplements
{
    public class TechnologyTree : ITechnologyTree
    {
        /// <summary>
        /// Filled lazily by GetGrid and never rebuilt, so a grid reflects the master data read when
        /// it was first built.
        /// </summary>
        private Dictionary<TechnologyTileMeshCategory, TechnologyGrid> grids = new Dictionary<TechnologyTileMeshCategory, TechnologyGrid>();

        /// <summary>
        /// The caller's list is kept, not copied, so Unlock also adds to that list.
        /// </summary>
        private List<int> unlockedTechnologies;

        public TechnologyTree(List<int> unlockedTechnologies)
        {
            this.unlockedTechnologies = unlockedTechnologies;
        }

        public int CivilizationPoint
        {
            get
            {
                return G.playerService.CivilizationPoint;
            }
        }

        public List<int> UnlockedTechnologies
        {
            get { return this.unlockedTechnologies; }
        }

        public System.Collections.Generic.IList<int> Technologies
        {
            get
            {
                var list = new List<int>();
                var available_technologies = G.technologyMRepos.GetTechnologyMastersAvailable();
                foreach(var e in available_technologies)
                {
                    // Keeps unlocked technologies plus any of age up to one past the current
                    // civilization's age; at age 2, for example, technologies of ages 1–3 are
                    // listed.
                    if(IsUnlockedTechnology(e.technology_m_id) || e.age <= G.playerCivilization.CurrentCivilization.Age + 1)
                    {
                        list.Add(e.technology_m_id);
                    }
                }
                return list;
            }
        }

        public bool IsUnlockedTechnology(int technologyId)
        {
            return unlockedTechnologies.Contains(technologyId);
        }

        public void Unlock(int technologyId)
        {
            // There is no duplicate check; unlocking an id twice stores it twice, and
            // IsUnlockedTechnology still returns true.
            unlockedTechnologies.Add(technologyId);
        }

        public ITechnology GetTechnology(int technologyId)
        {
            return G.technologyMRepos.GetTechnologyMaster(technologyId);
        }

        public ITechnologyGrid GetGrid(TechnologyTileMeshCategory category)
        {
            // The first request for a category builds its grid from master data, and later
            // requests return the same instance.
            if (!grids.ContainsKey(category))
            {
                grids.Add(category, new TechnologyGrid(category));
            }
            return grids[category];
        }

        public int GetUnlockableNumber(TechnologyTileMeshCategory category)
        {
            // Before the tutorial is cleared the count is 0, even if technologies are available.
            if(!G.playerService.IsTutorialClear)
            {
                return 0;
            }

            // unlockableの数を取得する
            int count = 0;
            var tiles = GetGrid(category).Tiles;
            foreach(int x in tiles.Keys)
            {
                foreach(int y in tiles[x].Keys)
                {
                    var technology = tiles[x][y].Technology;
                    // Empty grid positions carry no technology and are skipped.
                    if (technology == null) continue;

                    if(technology.UnlockStatus == TechnologyUnlockStatus.AVAILABLE)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// 解放できる技術をもつかを返す
        /// </summary>
        /// <returns></returns>
        public bool HasAnyUnlockableTechnology()
        {
            if(!G.playerService.IsTutorialClear)
            {
                return false;
            }

            // Every category except BUILDING_REINFORMENT is checked, and visiting a category
            // through GetGrid builds and caches its grid as a side effect. The method returns at
            // the first AVAILABLE technology found.
            foreach(var category in Enum.GetValues(typeof(TechnologyTileMeshCategory)))
            {
                if((int)category == (int)TechnologyTileMeshCategory.BUILDING_REINFORMENT)
                {
                    continue;
                }

                var tiles = GetGrid((TechnologyTileMeshCategory)category).Tiles;
                foreach(int x in tiles.Keys)
                {
                    foreach(int y in tiles[x].Keys)
                    {
                        var technology = tiles[x][y].Technology;
                        if (technology == null) continue;

                        if(technology.UnlockStatus == TechnologyUnlockStatus.AVAILABLE)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public bool HasNewBuildingsInNextAge(ICivilization civilization)
        {
            // Looks one age ahead of the civilization, whereas HasNewBuildingsInAgeEvolve checks
            // the civilization's current age.
            return HasNewBuildingsInAge(civilization, civilization.Age + 1);
        }

        /// <summary>
        /// 進化したら開放される建物があるか
        /// </summary>
        /// <param name="civilization"></param>
        /// <returns></returns>
        public bool HasNewBuildingsInAgeEvolve(ICivilization civilization)
        {
            return HasNewBuildingsInAge(civilization, civilization.Age);
        }

        public bool HasNewBuildingsInAge(ICivilization civilization, int age)
        {
            // 新文明の進化を所持しているか
            bool has_new_civilization = G.playerCivilization.GetPlayerCivilizationList(CivilizationSortType.NO_SORT).Any(x =>
            {
                // True when any other civilization the player holds has already reached the given
                // age.
                return x.CivilizationID != civilization.CivilizationID && x.Age >= age;
            });

            // この時代にアンロックする建物があるか
            var building_class_masters = G.buildingMRepos.GetBuildingClassMasterList();
            foreach(var building_class in building_class_masters)
            {
                // Only decoration buildings count; every other category is skipped.
                if (building_class.building_category != BuildingCategory.decoration)
                {
                    continue;
                }

                // Buildings outside their release window at the current clock time are skipped.
                if (building_class.release_start > G.Clock.Now) continue;
                if (building_class.release_end < G.Clock.Now) continue;

                // A civilization-specific building counts only when it belongs to this
                // civilization and opens in exactly this age; otherwise it is skipped and never
                // falls through to the shared rule below.
                if (building_class.civilization_m_id != null)
                {
                    if (building_class.civilization_m_id == civilization.CivilizationID)
                    {
                        if (building_class.age == age)
                        {
                            return true;
                        }
                    }
                    continue;
                }

                // 共通なので
                if (!has_new_civilization && building_class.age == age)
                {
                    return true;
                }
            }

            return false;
        }

        public void AutoUnlockTechnoloiesByAge()
        {
            // Gets the age-unlock technologies up to the player's highest age, and calls
            // AutoUnlock on each one whose id is not yet in the unlocked list.
            var technology_masters_unlocked_by_age = G.technologyMRepos.GetAllAgeUnlockTechnologyMasters(G.playerCivilization.MaxAge);
            foreach (var technology in technology_masters_unlocked_by_age)
            {
                if (unlockedTechnologies.Contains(technology.technology_m_id)) continue;

                technology.AutoUnlock();
            }
        }

        public List<ITechnology> GetAutoUnlockBuildingLevelLimitTechnologies(int age)
        {
            var result = new List<ITechnology>();
            var tmasters = G.technologyMRepos.GetAgeUnlockTechnologyMasters(age);
            foreach(var tm in tmasters)
            {
                // Only technologies that unlock building levels are returned, and an age with none
                // gives an empty list.
                if (tm.target_category == TechnologyCategory.building_level_unlock)
                {
                    result.Add(tm);
                }
            }
            return result;
        }

        public ITechnology GetAutoUnlockGarrisonLevelTechnology(int age)
        {
            var tmasters = G.technologyMRepos.GetAgeUnlockTechnologyMasters(age);
            foreach(var tm in tmasters)
            {
                // Because of the short-circuit &&, GetTechnologyUnlockBattleBuilding is called
                // only on battle-building-unlock technologies. The first one whose building is a
                // garrison is returned, and null if there is none.
                if (tm.target_category == TechnologyCategory.battle_building_unlock && 
                    tm.GetTechnologyUnlockBattleBuilding().BuildingType == BattleBuildingType.garrison)
                {
                    return tm;
                }
            }
            return null;
        }
    }

    public class TechnologyGrid : ITechnologyGrid
    {
        public Sisters.TechnologyTileMeshCategory Category { get; private set; }
        public int Width { get; private set; }
        public int Heigth { get; private set; }
        public IDictionary<int, IDictionary<int, ITechnologyGridTile>> Tiles { get; private set; }

        public TechnologyGrid(Sisters.TechnologyTileMeshCategory category)
        {
            this.Category = category;

            // 縦横の個数を取得する
            this.Width = this.Heigth = 0;

            // マスター情報から作る
            var tmeshs = G.technologyMRepos.GetTechnologyTileMeshMaster(category);
            
            // technology_idとtile_meshをもっておく
            var techIdMap = new Dictionary<int, int?>();
            var tileTypeMap = new Dictionary<int, TechnologyTileMesh>();
            foreach(var m in tmeshs)
            {
                // Example: tiles at x 0 through 4 give Width 5, even if some x in between have no
                // tile.
                this.Width = Math.Max(this.Width, m.x + 1);
                this.Heigth = Math.Max(this.Heigth, m.y + 1);

                // Packs x and y into one key as x shifted 16 bits ORed with y; for example, x=2,
                // y=3 gives 131075. Two master rows at the same position make Dictionary.Add
                // throw.
                int xymap = (m.x << 16) | m.y;
                techIdMap.Add(xymap, m.technology_m_id);
                tileTypeMap.Add(xymap, m.tile_type);
            }

            this.Tiles = new Dictionary<int, IDictionary<int, ITechnologyGridTile>>();

            for (int x = 0; x < this.Width; x++)
            {
                this.Tiles.Add(x, new Dictionary<int, ITechnologyGridTile>());

                for (int y = 0; y < this.Heigth; y++)
                {
                    int xymap = (x << 16) | y;
                    // Positions with no master row get no technology and an EMPTY mesh, so every x
                    // below Width and y below Heigth has a tile.
                    int? technology_id = techIdMap.ContainsKey(xymap) ? techIdMap[xymap] : null;
                    TechnologyTileMesh tileType = tileTypeMap.ContainsKey(xymap) ? tileTypeMap[xymap] : TechnologyTileMesh.EMPTY;

                    var tile = new TechnologyGridTile(this, x, y, technology_id, tileType);

                    this.Tiles[x].Add(y, tile);
                }
            }
        }
    }

    public class TechnologyGridTile : ITechnologyGridTile
    {
        private int? technology_id;
        private TechnologyGrid grid;

        public int X { get; private set; }
        public int Y { get; private set; }
        public TechnologyTileMesh Mesh { get; private set; }

        public TechnologyGridTile(TechnologyGrid grid, int x, int y, int? technologyId, TechnologyTileMesh mesh)
        {
            this.grid = grid;
            this.X = x;
            this.Y = y;
            this.technology_id = technologyId;
            this.Mesh = mesh;
        }

        public ITechnologyGrid Grid
        {
            get { return this.grid; }
        }
        public ITechnology Technology
        {
            get
            {
                // Looks the technology up through the global G.technologyTree on every read, not
                // through the tree that built the grid.
                return technology_id.HasValue ? G.technologyTree.GetTechnology(technology_id.Value) : null;
            }
        }
    }

    /// <summary>
    /// Holds the three graphic names for a technology grid, set once in the constructor.
    /// </summary>
    public class TechnologyGridGraphics : ITechnologyGridGraphics
    {
        public string BackgroundGraphic { get; private set; }
        public string ConfirmBackgroundGraphic { get; private set; }
        public string ClassIconGraphic { get; private set; }

        public TechnologyGridGraphics(string bg, string cbg, string cl)
        {
            BackgroundGraphic = bg;
            ConfirmBackgroundGraphic = cbg;
            ClassIconGraphic = cl;
        }
    }
}
