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
    }
}
