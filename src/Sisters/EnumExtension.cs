namespace Sisters
{
    /// <summary>
    /// Sprite names for values of the master data enums.
    /// </summary>
    public static class EnumExtension
    {
        public static string ToSpriteName(this TierType tier, bool large)
        {
            return "img-tier-" + tier + (large ? "-l" : "");
        }

        public static string ToTierIconSpriteName(this TierType tier, bool large)
        {
            return "icon-tier-" + tier + (large ? "-l" : "");
        }

        public static string ToSpriteName(this PersonTitleGrade grade, bool large)
        {
            return "icon-title-" + grade + (large ? "-l" : "");
        }

        public static string ToBGSpriteName(this PersonTitleGrade grade)
        {
            return "img-title-bg-" + grade;
        }

        // isRich asks for the variant drawn inside a rich-text label.
        private static string IconName(string group, object value, bool isRich)
        {
            return "icon-" + group + value + (isRich ? "-rich" : "");
        }

        public static string ToSpriteIconName(this SoldierCategory category, bool isRich = false)
        {
            return IconName("military-", category, isRich);
        }

        public static string ToSpriteIconName(this SoldierType type, bool isRich = false)
        {
            return IconName("soldier-", type, isRich);
        }

        public static string ToSpriteIconName(this WeaponSiegeCategory category, bool isRich = false)
        {
            return IconName("weapon-", category, isRich);
        }

        public static string ToSpriteIconName(this BattleBuildingType type, bool isRich = false)
        {
            return IconName("battle-building-", type, isRich);
        }

        public static string ToSpriteIconName(this BuildingCategory category)
        {
            return IconName("building-", category, false);
        }

        public static string ToSpriteIconName(this ResourceType type)
        {
            return IconName("", type, false);
        }

        public static string ToSpriteIconName(this HeroBonusParameterType type)
        {
            return IconName("bonus-", type, false);
        }
    }
}
