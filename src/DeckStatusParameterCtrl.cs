/*
 * Fills one deck status cell: it formats the value into the label, colours it by comparing
 * heroScaleFactor with 1, and shows or flips the passive icon by comparing technologyScaleFactor
 * with 1.
 */
using UnityEngine;

using Daughters;

public class DeckStatusParameterCtrl : MonoBehaviour
{
    [SerializeField]
    UILabelAOE valueLabel;
    [SerializeField]
    UISprite passiveIcon;

    /// <summary>
    /// A 180-degree z rotation flips the icon to show a decrease.
    /// </summary>
    readonly Vector3 RefrectAngle = new Vector3(0, 0, 180);

    public DeckStatusParameterCtrl()
    {
    }

    public void Setup(double value, double heroScaleFactor, double technologyScaleFactor, bool isLowerBetter = false, uint digital = 0)
    {
        valueLabel.Label.text = DMUtility.UINumberFormatter(value, false, digital);

        // For example, a factor of 1.2 gives the positive colour, or the negative one when
        // isLowerBetter; exactly 1 keeps the default.
        if (DMUtility.GreaterThanZero(heroScaleFactor - 1.0))
        {
            valueLabel.FontColor = isLowerBetter ? UILabelAOE.FontColorType.Negative : UILabelAOE.FontColorType.Positive;
        }
        else if (DMUtility.LessThanZero(heroScaleFactor - 1.0))
        {
            valueLabel.FontColor = isLowerBetter ? UILabelAOE.FontColorType.Positive : UILabelAOE.FontColorType.Negative;
        }
        else
        {
            valueLabel.FontColor = UILabelAOE.FontColorType.Default;
        }

        // A factor above 1 shows the icon upright, below 1 flipped, and exactly 1 hides it.
        if (DMUtility.GreaterThanZero(technologyScaleFactor - 1.0))
        {
            passiveIcon.enabled = true;
            passiveIcon.transform.localEulerAngles = Vector3.zero;
        }
        else if (DMUtility.LessThanZero(technologyScaleFactor - 1.0))
        {
            passiveIcon.enabled = true;
            passiveIcon.transform.localEulerAngles = RefrectAngle;
        }
        else
        {
            passiveIcon.enabled = false;
        }
    }
}
