namespace Sisters
{
    public enum BuildingCategory
    {
        invalid = 0,
        town_center = 1,
        main_building = 2,
        produce_resource_food = 11,
        produce_resource_wood = 12,
        produce_resource_stone = 13,
        produce_resource_gold = 14,
        pool_resource = 20,
        produce_soldier_militia = 31,
        produce_soldier_spearman = 32,
        produce_soldier_archer = 33,
        produce_soldier_cavalry = 34,
        pool_soldier = 40,
        marketplace = 50,
        embassy = 60,
        wonder = 70,
        decoration = 80,
        expand_object = 90
    }
}
