/*
 * Works out building resource output from master data. A speed factor is built from the effects of
 * unlocked technologies, and it scales a building level's hourly production. That hourly rate then
 * sets how many seconds the storage pool takes to fill, so callers pass the factor from the first
 * method into the other two.
 */
using System.Collections.Generic;
using DataModel;
using Sisters;
using ResourceType = Sisters.ResourceType;

namespace DataModelImplements
{
    public class BuildingUtil
    {
        #region 生産の計算

        public static double GetStorageSpeedFactor(ResourceType resource_type, IList<int> unlocked_technologies = null, int? ignore_technology = null)
        {
            int effect_rate = 0;
            foreach (var record in G.technologyMRepos.GetTechnologyInteriorProductionMaster(resource_type))
            {
                // The ignored technology is skipped even when it is unlocked; with a null unlocked
                // list nothing is summed at all.
                if ((ignore_technology != null) && (record.technology_m_id == ignore_technology))
                {
                    continue;
                }
                else if ((unlocked_technologies != null) && (unlocked_technologies.Contains(record.technology_m_id)))
                {
                    effect_rate += record.effect_rate;
                }
            }
            return 1.0 + Permillion.ToRate(effect_rate);
        }

        //1時間に獲得できる資源の量を計算
        public static double ProducePerHourCalculation(int building_class_id, int level, double storage_speed_factor)
        {
            BuildingResourceGainMaster building_resource_gain_record = G.buildingMRepos.GetBuildingResourceGainMaster(building_class_id, level);
            // A class and level with no master row produce nothing.
            if (building_resource_gain_record == null)
            {
                return 0.0;
            }
            else
            {
                return building_resource_gain_record.produce_per_hour * storage_speed_factor;
            }
        }

        //保管庫が一杯になるまでの秒数
        public static int PeriodFillStorageCalculation(int building_class_id, int level, double storage_speed_factor)
        {
            BuildingResourceGainMaster building_resource_gain_record = G.buildingMRepos.GetBuildingResourceGainMaster(building_class_id, level);
            if (building_resource_gain_record == null)
            {
                return 0;
            }
            else
            {
                var ppm = ProducePerHourCalculation(building_class_id, level, storage_speed_factor);
                // Fill time is pool_amount divided by the hourly rate, in hours, then rounded to
                // seconds; pool 1000 at 500 per hour gives 2 hours, or 7200.
                return (int)System.Math.Round(System.TimeSpan.FromHours((double)building_resource_gain_record.pool_amount / ppm).TotalSeconds);
            }
        }
    }
    #endregion
}
