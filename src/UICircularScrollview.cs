using UnityEngine;

/// <summary>
/// A circular list whose items stand in a row, itemWidth apart.
/// </summary>
public class UICircularScrollview : UICircularList
{
    public float itemWidth = 200f;

    /// <summary>Turns the list to the index over the next frames.</summary>
    public void CenterOn(int index)
    {
        CenterOn(index, false);
    }

    protected override void Place(Transform item, float offset)
    {
        item.localPosition = new Vector3(offset * itemWidth, 0f, 0f);
    }
}
