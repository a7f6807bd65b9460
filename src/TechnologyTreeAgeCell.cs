/*
 * Positions and sizes the age marker at the left of a technology tree row and labels it with the
 * age as a numeral.
 */
using UnityEngine;

/// <summary>
/// 技術ツリーの年代表示
/// </summary>
public class TechnologyTreeAgeCell : MonoBehaviour
{
    [SerializeField]
    UILabel ageLabel;
    [SerializeField]
    UIWidget widget;

    // 固定値
    private readonly float space = 40f;
    private readonly float width = 68f;

    public void Setup(Vector3 pos, int age)
    {
        // Centres the 68-unit-wide marker to the left of the cells with a 40-unit gap. If
        // CellOffset.x were 100, x = -(100 + 68) / 2 - 40 = -124. Only x is replaced; y and z come
        // from the caller.
        var x = -(TechnologyTreeCellBase.CellOffset.x + width) / 2 - space;
        pos.x = x;
        this.transform.localPosition = pos;

        // 本体の大きさの調整
        widget.width = (int)this.width;
        widget.height = (int)TechnologyTreeCellBase.CellOffset.y;

        // 年代の数字を表示
        ageLabel.text = GetAgeText(age);
    }

    private string GetAgeText(int age)
    {
        switch (age)
        {
            case 1:
                return "Ⅰ";
            case 2:
                return "Ⅱ";
            case 3:
                return "Ⅲ";
            case 4:
                return "Ⅳ";
            case 5:
                return "Ⅴ";
            case 6:
                return "Ⅵ";
            case 7:
                return "Ⅶ";
            case 8:
                return "Ⅷ";
            case 9:
                return "Ⅸ";
            case 10:
                return "Ⅹ";
            default:
                // Ages 1 to 10 become single Roman numeral characters. Any other value, such as 11
                // or 0, is shown as plain digits.
                return age.ToString();
        }
    }
}
