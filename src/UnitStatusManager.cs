using DataModel;

/// <summary>
/// Status texts and sprites of units as the status panels show them.
/// </summary>
public static class UnitStatusManager
{
    /// <summary>
    /// A hero's name, level, soldier count and skill, ready for labels and sprites. The skill
    /// members are empty when the hero has no skill.
    /// </summary>
    public class HeroStatus
    {
        private readonly IHero hero;

        public HeroStatus(IHero hero)
        {
            this.hero = hero;
        }

        public string HeroName
        {
            get { return hero.Name; }
        }

        public string Level
        {
            get { return hero.Level.ToString(); }
        }

        public string NumberOfSoldier
        {
            get { return hero.NumberOfSoldier.ToString(); }
        }

        public string SkillName
        {
            get { return hero.Skill != null ? hero.Skill.Name : string.Empty; }
        }

        public string SkillIcon
        {
            get { return hero.Skill != null ? DMUtility.SkillIconName(hero.Skill) : string.Empty; }
        }

        public string SkillIconFrame
        {
            get { return hero.Skill != null ? DMUtility.SkillIconFrameName(hero.Skill) : string.Empty; }
        }

        /// <summary>The button sprite the skill sits on: the same status button as the frame.</summary>
        public string SkillButtonIcon
        {
            get { return SkillIconFrame; }
        }
    }
}
