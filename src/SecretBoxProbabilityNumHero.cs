/*
 * Count row for a rarity: rarity marks, the hero count in a localized pattern, and a height of
 * basicHeight plus marginTop when isEnableMargin is set, as the probability list does for each
 * rarity below the highest.
 */
using UnityEngine;

public class SecretBoxProbabilityNumHero : MonoBehaviour
{
    public void Setup(int rarity, int numHero, bool isEnableMargin = false)
    {
        this.rarityMarks.SetRarity(rarity);
        this.numHeroLabel.text = string.Format(DMUtility.GetDicMappedString("GACHA_GET_HERO_LIST_REALITY"), numHero);

        int height = this.basicHeight;
        if (isEnableMargin)
        {
            height += this.marginTop;
        }
        this.GetComponent<UIWidget>().height = height;
    }

    [SerializeField]
    private HeroRaritySimple rarityMarks;

    [SerializeField]
    private UILabel numHeroLabel;

    [SerializeField]
    private int basicHeight;

    [SerializeField]
    private int marginTop;
}
