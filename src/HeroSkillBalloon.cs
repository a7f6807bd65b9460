/*
 * Fills a hero skill tooltip with the description, duration, charges and cooldown. Passive skills
 * then have their last three labels overwritten with fixed text.
 */
using System;
using UnityEngine;

public class HeroSkillBalloon : BalloonBase
{
	[SerializeField]
	private UILabel descriptLabel;
	[SerializeField]
	private UILabel durationLabel;
	[SerializeField]
	private UILabel chargesLabel;
	[SerializeField]
	private UILabel cooldownLabel;

	public void Setup(DataModel.Skill skill)
	{
		descriptLabel.text = skill.Description;
		// Math.Round rounds halves to even, so a SkillTime of 0.4 or 0.5 counts as zero and shows
		// dashes.
		if ((int)Math.Round(skill.SkillTime) == 0)
		{
			durationLabel.text = "----";
		}
		else
		{
			durationLabel.text = string.Format(DMUtility.GetDicMappedString("HERO_DETAIL_SKILL_TIME"), (int)Math.Round(skill.SkillTime));
		}
		chargesLabel.text = string.Format("{0}", skill.SkillCountLimit);
		// Cooldown reuses the duration format key, with the charge time rounded the same way.
		cooldownLabel.text = string.Format(DMUtility.GetDicMappedString("HERO_DETAIL_SKILL_TIME"), (int)Math.Round(skill.SkillChargeTime));
		// Checked after all labels are set, so for passive skills these values replace the ones
		// above.
		if (skill.SkillType == Sisters.HeroSkillType.passive)
		{
			durationLabel.text = DMUtility.GetDicMappedString("HERO_DETAIL_SKILL_TIME_CONSTANT");
			chargesLabel.text = "----";
			cooldownLabel.text = "----";
		}
	}
}
