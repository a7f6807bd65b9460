/*
 * Draws "[env]identifer" as a bold white label at the screen's bottom-left on every GUI pass. The
 * font size scales with screen height, so 1080 pixels gives 30.
 */
using UnityEngine;

public class DebugIdentifer : MonoBehaviour {
    public string identifer = "LocalBuild";
    private void OnGUI() {
        var style = new GUIStyle();
        style.fontSize = Screen.height/36;
        style.fontStyle = FontStyle.Bold;
        style.normal.textColor = Color.white;

        var text = "[" + ApiEndPoint.env.ToString() + "]" + identifer;
        var size = style.CalcSize(new GUIContent(identifer));
        var pos = new Rect(0, Screen.height-size.y, size.x, size.y);

        GUI.Label(pos, text, style);
    }
}
