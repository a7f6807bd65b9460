using Sisters;
using UnityEngine;

/// <summary>
/// Shows one passive effect of a deck: the soldier ability it raises and by how much, as a signed rate.
/// </summary>
public class DeckUnitParameterCtrl : MonoBehaviour
{
    [SerializeField]
    private UILabel abilityLabel;
    [SerializeField]
    private UILabel valueLabel;

    public void Setup(SoldierAbilityType abilityType, double rate, bool percentage)
    {
        abilityLabel.text = abilityType.ToString();
        valueLabel.text = DMUtility.UINumberFormatter(rate, percentage, 0, true, DMUtility.UINFSignPlusMinus.plusMinus, percentage);
    }
}
