/*
 * Fills one hero row of the probability list with its civilization icon, skill icon and frame, and
 * name.
 */
using DataModel;
using UnityEngine;

public class SecretBoxProbabilityHero : MonoBehaviour
{
    public void Setup(IHero hero)
    {
        this.civilizationIcon.spriteName = DMUtility.CivilizationToIconName(hero.CivilizationMId, 0);
        if (hero.Skill != null)
        {
            this.skillIcon.spriteName = DMUtility.SkillIconName(hero.Skill);
            this.skillIconFrame.spriteName = DMUtility.SkillIconFrameName(hero.Skill);
        }
        else
        {
            // With no skill, the skill icon object is hidden and the frame keeps whatever sprite
            // it had.
            this.skillIcon.gameObject.SetActive(false);
        }

        this.heroNameLabel.text = hero.Name;
    }

    [SerializeField]
    private UISprite civilizationIcon;

    [SerializeField]
    private UISprite skillIcon;

    [SerializeField]
    private UISprite skillIconFrame;

    [SerializeField]
    private UILabel heroNameLabel;
}
