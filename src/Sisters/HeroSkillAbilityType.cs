/*
 * Lists the hero skill ability kinds; charge_time, valued 1, is the only one.
 */
namespace Sisters
{
    public enum HeroSkillAbilityType
    {
        /// <summary>
        /// 英雄の配置からスキルが有効になるまでの時間.
        /// </summary>
        charge_time = 1
    }
}
