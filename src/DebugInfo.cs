/*
 * Draws a small debug box in OnGUI that shows the current BGM name from SoundManager. Because the
 * script also runs in edit mode, show and showInEditor decide whether it draws only while playing
 * or in the editor too.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// デバッグ情報表示用のスクリプト.
/// このスクリプトをアタッチしたオブジェクトを表示状態にすると、Info情報が表示される.
/// </summary>
[ExecuteInEditMode]
public class DebugInfo : MonoBehaviour
{
    /// <summary>
    /// エディタ上での表示制限
    /// </summary>
    public bool showInEditor = false;

    public bool show = true;

    public void Start() {
        // Turns off OnGUI's Layout event, which only GUILayout calls need; this script draws with
        // fixed Rects.
        useGUILayout = false;
    }

    public void Update()
    {
    }

    public void OnGUI()
    {
        if (!show
            || (!Application.isPlaying && !showInEditor)
        )
        {
            return;
        }

        StringBuilder strb = new StringBuilder();
        strb.Append ("BGM:" + SoundManager.Instance.CurBgmName);

        GUI.Box(new Rect(5, 110, 310, 100), string.Empty);
        GUI.Label(new Rect(10, 110, 1000, 100), strb.ToString());
    }
}
