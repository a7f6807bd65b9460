// Stand-in for the UI toolkit: tweens the local rotation of its object, by Euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(new Vector3(
            Mathf.Lerp(from.x, to.x, factor),
            Mathf.Lerp(from.y, to.y, factor),
            Mathf.Lerp(from.z, to.z, factor)));
    }

    public override void SetStartToCurrentValue()
    {
        from = value.eulerAngles;
    }

    public override void SetEndToCurrentValue()
    {
        to = value.eulerAngles;
    }
}
