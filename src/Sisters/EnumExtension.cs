namespace Sisters
{
    /// <summary>
    /// Sprite names for values of the master data enums.
    /// </summary>
    public static class EnumExtension
    {
        public static string ToSpriteName(this TierType tier, bool large = false)
        {
            return "img-tier-" + tier + (large ? "-l" : "");
        }

        public static string ToTierIconSpriteName(this TierType tier, bool large = false)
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

        /// <summary>True for the parameters where a smaller value is better (the attack interval).</summary>
        public static bool IsMinusDirection(this HeroBonusParameterType type)
        {
            return type == HeroBonusParameterType.attack_speed;
        }

        /// <summary>The dictionary key of the parameter's name.</summary>
        public static string GetParamenterName(this HeroBonusParameterType type)
        {
            return "HERO_BONUS_PARAMETER_" + type.ToString().ToUpperInvariant();
        }

        public static string ToTechnologyBackName(this SoldierAbilityType type)
        {
            return "bg-tech-ability-" + type;
        }

        /// <summary>The light behind a technology's icon, by its level.</summary>
        public static string GetTechnologyBacklightName(this TechnologyCategory category, int level)
        {
            return string.Format("bg-tech-thumb-light-lv{0}", level);
        }

        public static string GetRootSpriteName(this TechnologyTileMeshCategory category)
        {
            return "img-tech-root-" + category.ToString().ToLowerInvariant();
        }

        /// <summary>The battle object of the weapon category, whose value it shares.</summary>
        public static BattleObjectType ToBattleObjectType(this WeaponSiegeCategory category)
        {
            return (BattleObjectType)(int)category;
        }

        public static string SkillIconName(this DataModel.Skill skill)
        {
            return DMUtility.SkillIconName(skill);
        }

        public static string SkillIconFrameName(this DataModel.Skill skill)
        {
            return DMUtility.SkillIconFrameName(skill);
        }

        public static string CivilizationToIconName(this int civilizationId, int size = 0)
        {
            return DMUtility.CivilizationToIconName(civilizationId, size);
        }
    }
}
