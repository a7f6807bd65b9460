using UnityEngine;

/// <summary>
/// A circular list whose items stand round a plate seen edge on: the centred item in front, the others turned
/// away by degreesPerItem each.
/// </summary>
public class UICircularPlate : UICircularList
{
    public float radius = 300f;
    public float degreesPerItem = 30f;

    protected override void Place(Transform item, float offset)
    {
        float angle = offset * degreesPerItem * Mathf.Deg2Rad;
        item.localPosition = new Vector3(Mathf.Sin(angle) * radius, 0f, (1f - Mathf.Cos(angle)) * radius);
    }
}
