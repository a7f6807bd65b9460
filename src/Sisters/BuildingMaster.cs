/*
 * Holds one row of building_m, the fixed definition of a building, as an immutable object that
 * LoadAll loads lazily. Besides the raw fields, it derives values from building_category.
 * gain_resource_type picks the produced resource for the four produce_resource categories.
 * StorageType turns that into a DataModel.ResourceType, fetching the master again by id through
 * the global repository rather than using this instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using DataModel;

namespace Sisters
{
	public class BuildingMaster 
	{
		private const string SELECT_STMT = "SELECT building_m_id, name, civilization_m_id, age, graphic, size_x, size_y, destroy_enabled, storage_enabled, sort, release_start, release_end, building_category, select_se, ambient_se FROM building_m";
		public readonly int building_m_id;
		public readonly string name;
		/// <summary>
		/// This is nullable because LoadAll maps a NULL civilization_m_id column to null.
		/// </summary>
		public readonly int? civilization_m_id;
		public readonly int age;
		public readonly string graphic;
		public readonly int size_x;
		public readonly int size_y;
		public readonly bool destroy_enabled;
		public readonly bool storage_enabled;
		public readonly int sort;
		public readonly int release_start;
		public readonly int release_end;
		public readonly BuildingCategory building_category;
		public readonly string select_se;
		public readonly string ambient_se;
		
		public BuildingMaster(int building_m_id, string name, int? civilization_m_id, int age, string graphic, int size_x, int size_y, bool destroy_enabled, bool storage_enabled, int sort, int release_start, int release_end, BuildingCategory building_category, string select_se, string ambient_se) {
			this.building_m_id = building_m_id;
			this.name = name;
			this.civilization_m_id = civilization_m_id;
			this.age = age;
			this.graphic = graphic;
			this.size_x = size_x;
			this.size_y = size_y;
			this.destroy_enabled = destroy_enabled;
			this.storage_enabled = storage_enabled;
			this.sort = sort;
			this.release_start = release_start;
			this.release_end = release_end;
			this.building_category = building_category;
			this.select_se = select_se;
			this.ambient_se = ambient_se;
		}

		public static IEnumerable<BuildingMaster> LoadAll(IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}
				using (IDataReader reader = command.ExecuteReader()){
					while (reader.Read()) {
						// Only civilization_m_id and graphic are read through IsDBNull and may
						// come back null; every other column, select_se and ambient_se included,
						// is read directly and must hold a value. Column 12 is cast to
						// BuildingCategory without a range check.
						yield return new BuildingMaster(
							reader.GetInt32(0),
							reader.GetString(1),
							reader.IsDBNull(2) ? (int?)null : reader.GetInt32(2),
							reader.GetInt32(3),
							reader.IsDBNull(4) ? (string)null : reader.GetString(4),
							reader.GetInt32(5),
							reader.GetInt32(6),
							reader.GetBoolean(7),
							reader.GetBoolean(8),
							reader.GetInt32(9),
							reader.GetInt32(10),
							reader.GetInt32(11),
							(BuildingCategory)reader.GetInt32(12),
							reader.GetString(13),
							reader.GetString(14)
						);
					}
				}
			}
		}
		
		public override string ToString() {
			return "BuildingMaster(building_m_id=" + building_m_id + ", name=" + name + ", civilization_m_id=" + civilization_m_id + ", age=" + age + ", graphic=" + graphic + ", size_x=" + size_x + ", size_y=" + size_y + ", destroy_enabled=" + destroy_enabled + ", storage_enabled=" + storage_enabled + ", sort=" + sort + ", release_start=" + release_start + ", release_end=" + release_end + ", building_category=" + building_category + ", select_se=" + select_se + ", ambient_se=" + ambient_se + ")";
		}

		public string Name
		{
			get
			{
				return Localizer.Translate(name);
			}
		}

		public int BuildingClassId { get { return building_m_id; } }
		public int SizeX { get { return size_x; } }
		public int SizeY { get { return size_y; } }
		/// <summary>
		/// The result comes from the repository's entry for BuildingClassId, not from this object's
		/// own building_category, so the two agree only when the repository returns a master with
		/// the same category.
		/// </summary>
		public DataModel.ResourceType StorageType
		{
			get
			{
				BuildingMaster classMaster = DataModelImplements.G.buildingMRepos.GetBuildingClassMaster(BuildingClassId);
				// A null gain type, which covers any category outside the four produce_resource
				// ones, maps to NONE. For example, produce_resource_stone gives stone from
				// gain_resource_type and DataModel.ResourceType.STONE here.
				if (!classMaster.gain_resource_type.HasValue) {
					return DataModel.ResourceType.NONE;
				} else {
					switch (classMaster.gain_resource_type.Value) {
					case ResourceType.food:
						return DataModel.ResourceType.FOOD;
					case ResourceType.gold:
						return DataModel.ResourceType.GOLD;
					case ResourceType.stone:
						return DataModel.ResourceType.STONE;
					case ResourceType.wood:
						return DataModel.ResourceType.WOOD;
					default:
						// Reached only for a ResourceType other than the four handled
						// above, which gain_resource_type never returns.
						throw new System.ArgumentOutOfRangeException();
					}
				}
			}
		}
		public ResourceType? gain_resource_type { get
			{
				// Each produce_resource category maps one to one to the matching lower-case
				// ResourceType member; any other category returns null, which StorageType turns
				// into NONE.
				switch (building_category) {
				case BuildingCategory.produce_resource_food:
					return ResourceType.food;
				case BuildingCategory.produce_resource_gold:
					return ResourceType.gold;
				case BuildingCategory.produce_resource_stone:
					return ResourceType.stone;
				case BuildingCategory.produce_resource_wood:
					return ResourceType.wood;
				default:
					return null;
				}
			}
		}
	}
}
