using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// What one side knows of the ground: where buildings stand and which places it must not go
    /// to (obstacles of the map, places its units could not reach). An area is a square of the
    /// given half size around its centre on the ground plane.
    /// </summary>
    public class BattleObjectMapInfo
    {
        private struct Area
        {
            public Vector3 Center;
            public int Size;

            public Area(Vector3 center, int size)
            {
                Center = center;
                Size = size;
            }

            public bool Overlaps(Vector3 position, int size)
            {
                return Mathf.Abs(Center.x - position.x) <= Size + size && Mathf.Abs(Center.z - position.z) <= Size + size;
            }
        }

        private static readonly Dictionary<int, BattleObjectMapInfo> infos = new Dictionary<int, BattleObjectMapInfo>();

        private readonly List<Area> buildings = new List<Area>();
        private readonly List<Area> inviolables = new List<Area>();

        public BattleObjectMapInfo(int groupId)
        {
            infos[groupId] = this;
        }

        /// <summary>One map for each side of the battle about to start.</summary>
        public static void Initialize()
        {
            infos.Clear();
            new BattleObjectMapInfo(DataModel.BattleCondition.MyArmy.GroupID);
            new BattleObjectMapInfo(DataModel.BattleCondition.EnemyArmy.GroupID);
        }

        public static BattleObjectMapInfo Get(int groupId)
        {
            BattleObjectMapInfo info;
            infos.TryGetValue(groupId, out info);
            return info;
        }

        public static void AllMapAddBuilding(Vector3 position, int size)
        {
            foreach (var info in infos.Values)
            {
                info.buildings.Add(new Area(position, size));
            }
        }

        public static void AllMapRemoveBuilding(Vector3 position, int size)
        {
            foreach (var info in infos.Values)
            {
                info.buildings.RemoveAll(a => a.Size == size && a.Center.x == position.x && a.Center.z == position.z);
            }
        }

        public static void AllMapAddInviolability(Vector3 position, int size)
        {
            foreach (var info in infos.Values)
            {
                info.inviolables.Add(new Area(position, size));
            }
        }

        public static void AddInviolability(int groupId, Vector3 position, int size)
        {
            var info = Get(groupId);
            if (info != null)
            {
                info.inviolables.Add(new Area(position, size));
            }
        }

        /// <summary>True when the side must not go to the position.</summary>
        public static bool CheckInviolability(int groupId, Vector3 position)
        {
            var info = Get(groupId);
            return info != null && info.CheckInviolability(position, 0);
        }

        public bool CheckBuilding(Vector3 position, int size)
        {
            return buildings.Exists(a => a.Overlaps(position, size));
        }

        public bool CheckInviolability(Vector3 position, int size)
        {
            return inviolables.Exists(a => a.Overlaps(position, size));
        }

        /// <summary>True when a node of the path grid in the square is blocked.</summary>
        public bool CheckGraphNode(Vector3 position, int size)
        {
            var nodes = AOEPathFinder.Instance.GetAreaNodes(new Bounds(position, new Vector3(size * 2, size * 2, size * 2)));
            return nodes.Exists(n => !n.Walkable);
        }
    }
}
