using UnityEngine;

/// <summary>
/// The bar shown while the player looks at another player's town: that player's civilization, age, name and
/// civilization level.
/// </summary>
public class OtherHomeExploreBar : MonoBehaviour
{
    [SerializeField] private UISprite civIcon;
    [SerializeField] private UILabel ageLabel;
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UILabel levelLabel;

    public void Show(int civilizationId, int age, string personName, int level)
    {
        civIcon.spriteName = DMUtility.CivilizationToIconName(civilizationId, 0);
        ageLabel.text = DMUtility.AgeToRomanNum(age);
        nameLabel.text = personName;
        levelLabel.text = level.ToString();
        gameObject.SetActive(true);
    }
}
