/*
 * Rate row of the probability list: rarity marks plus the drop rate, formatted by
 * DMUtility.UINumberFormatter and placed in a localized pattern.
 */
using UnityEngine;

public class SecretBoxProbabilityRarityRate : MonoBehaviour
{
    public void Setup(int rarity, double rate)
    {
        this.rarityMarks.SetRarity(rarity);
        this.rateLabel.text = string.Format(DMUtility.GetDicMappedString("GACHA_PROBABILLITY_PURVEY_RATE"), DMUtility.UINumberFormatter(rate, true, 2u, true, DMUtility.UINFSignPlusMinus.normal, false));
    }

    [SerializeField]
    private HeroRaritySimple rarityMarks;

    [SerializeField]
    private UILabel rateLabel;
}
