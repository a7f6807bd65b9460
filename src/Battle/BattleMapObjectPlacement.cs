using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// An object placed on the battle map: the bases and building sites of both sides, resource
    /// lands, points the AI heads for, and the trees, stones and ponds. The map's placement object
    /// names each child after its kind ("Tree1", "PlayerBase (2)", ...); the placements are kept
    /// with the current battle setting.
    /// </summary>
    public class BattleMapObjectPlacement
    {
        public enum MapObjectType
        {
            PlayerBase,
            EnemyBase,
            PlayerFrontline,
            EnemyFrontline,
            PlayerWatchtower,
            EnemyWatchtower,
            PlayerWorkshop,
            EnemyWorkshop,
            PlayerResourceBuilding,
            EnemyResourceBuilding,
            ResourceLand,
            EventPoint,
            MovePoint,
            ForbiddenArea,
            Tree0,
            Tree1,
            Tree2,
            Forest0,
            Forest1,
            Stone0,
            Stone1,
            Stone2,
            StoneArea,
            StoneAreaEx1,
            StoneAreaEx2,
            StoneAreaEx3,
            StoneAreaEx4,
            StoneAreaEx5,
            StoneAreaEx6,
            StoneAreaEx7,
            Pond,
        }

        private BattleMapObjectPlacement(Vector3 position, Quaternion rotation)
        {
            Position = position;
            Rotation = rotation;
        }

        public Vector3 Position { get; private set; }

        public Quaternion Rotation { get; private set; }

        public static void ClearObject()
        {
            DataModel.BattleCondition.MapObjectPlacement.Clear();
        }

        /// <summary>Keeps a child of the placement object under the kind its name starts with; other children are left out.</summary>
        public static void RegisterMapObject(string name, Vector3 position, Quaternion rotation)
        {
            string match = null;
            foreach (string kind in Enum.GetNames(typeof(MapObjectType)))
            {
                if (name.StartsWith(kind, StringComparison.Ordinal) && (match == null || kind.Length > match.Length))
                {
                    match = kind;
                }
            }
            if (match == null)
            {
                return;
            }
            int key = (int)(MapObjectType)Enum.Parse(typeof(MapObjectType), match);
            var placements = DataModel.BattleCondition.MapObjectPlacement;
            List<object> list;
            if (!placements.TryGetValue(key, out list))
            {
                list = new List<object>();
                placements.Add(key, list);
            }
            list.Add(new BattleMapObjectPlacement(position, rotation));
        }

        /// <summary>The placements of a kind, in the order of the placement object; null when the map has none.</summary>
        public static List<BattleMapObjectPlacement> GetList(MapObjectType type)
        {
            List<object> list;
            if (!DataModel.BattleCondition.MapObjectPlacement.TryGetValue((int)type, out list))
            {
                return null;
            }
            return list.ConvertAll(o => (BattleMapObjectPlacement)o);
        }

        /// <summary>The bundle of the model of a tree, stone or pond of the given map; null for the other kinds, which are not map scenery.</summary>
        public static string GetObjectResourceName(int mapId, MapObjectType type)
        {
            if (type < MapObjectType.Tree0)
            {
                return null;
            }
            return string.Format("map-object-{0:D4}-{1}.unity3d", mapId, type.ToString().ToLowerInvariant());
        }

        /// <summary>Half the size of the ground a piece of scenery keeps units off.</summary>
        public static int GetObjectSize(MapObjectType type)
        {
            switch (type)
            {
                case MapObjectType.Tree0:
                case MapObjectType.Tree1:
                case MapObjectType.Tree2:
                case MapObjectType.Stone0:
                case MapObjectType.Stone1:
                case MapObjectType.Stone2:
                    return 1;
                case MapObjectType.Forest0:
                case MapObjectType.Forest1:
                case MapObjectType.StoneArea:
                case MapObjectType.StoneAreaEx1:
                case MapObjectType.StoneAreaEx2:
                case MapObjectType.StoneAreaEx3:
                case MapObjectType.StoneAreaEx4:
                case MapObjectType.StoneAreaEx5:
                case MapObjectType.StoneAreaEx6:
                case MapObjectType.StoneAreaEx7:
                case MapObjectType.Pond:
                    return 4;
                default:
                    return 0;
            }
        }

        public static void SetTransform(MapObjectType type, Transform transform, Vector3 position, Quaternion rotation)
        {
            transform.localPosition = position;
            transform.localRotation = rotation;
        }
    }
}
