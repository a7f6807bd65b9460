using UnityEngine;

/// <summary>
/// Empty receivers so long-tap and drag events can be hooked up in the editor.
/// </summary>
public class LongTapTest : MonoBehaviour
{
	public void TapDebug ()
	{
	} // void TapDebug

	public void LongTapDebug ()
	{
	} // void LongTapDebug

    // こっちは時系列なので、普通にこっちに書くのも良いかもしれない
    // こいつは UIScrollView を継承した UIJITContentBase を通知として吸収
    // してしまうので、受けられない
    private void OnDragOut (GameObject go)
	{
	} // void OnDragOut

    // こっちは時系列なので、普通にこっちに書くのも良いかもしれない
    // こいつは UIScrollView を継承した UIJITContentBase を通知として吸収
    // してしまうので、受けられない
    private void OnDragOver (GameObject go)
	{
	} // void OnDragOver

    /// <summary>
    /// Overloads without parameters, used when the message is sent with no argument.
    /// </summary>
    private void OnDragOut ()
	{
	} // void OnDragOut

    private void OnDragOver ()
	{
	} // void OnDragOver
} // class LongTapTest
