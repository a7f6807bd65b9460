/*
 * A click repopulates the list from startAt with offset and, for a circular list, hooks OnCenter
 * to log each centered index.
 */
using UnityEngine;

public class JITContentPopulateTest : MonoBehaviour
{
	[SerializeField]
	private UIJITContent jitContent;

	[SerializeField]
	private int startAt;

	[SerializeField]
	private float offset;

	private void OnClick ()
	{
		jitContent.Populate(startAt, offset);

		if (this.jitContent is UIJITCircularContent)
		{
			(this.jitContent as UIJITCircularContent).OnCenter = delegate(int center)
			{
				Debug.LogError("center??" + center.ToString());
			};
		}
	}
}
