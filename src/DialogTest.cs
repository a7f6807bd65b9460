/*
 * Setting trigger opens one common dialog with the serialized main text and three button labels
 * and styles, then destroys this GameObject, so each instance fires at most once.
 */
using UnityEngine;

public class DialogTest : MonoBehaviour
{
	public bool trigger;

	[SerializeField]
	private string mainText;

	[SerializeField]
	private string text0;

	[SerializeField]
	private UICommonDialog.ButtonStyle style0;

	[SerializeField]
	private string text1;

	[SerializeField]
	private UICommonDialog.ButtonStyle style1;

	[SerializeField]
	private string text2;

	[SerializeField]
	private UICommonDialog.ButtonStyle style2;

	private void Awake ()
	{
		trigger = false;
	} // void Awake

	private void Update ()
	{
		if (trigger)
		{
			trigger = false;
			// The callback ignores which button index was pressed.
			UICommonDialog.Show(mainText, style0, text0, style1, text1, style2, text2, delegate(int btnNo) {}, true, null);
			Destroy(gameObject);
		}
	} // void Update
} // class DialogTest
