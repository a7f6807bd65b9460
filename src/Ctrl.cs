/*
 * Draws an on-screen Restart button that reloads the scene at build index 0.
 */
using UnityEngine;

public class Ctrl : MonoBehaviour
{

    void Start()
    {

    }

    void OnGUI()
    {
        if (GUILayout.Button("Restart", GUILayout.Width(128), GUILayout.Height(64)))
        {
            Application.LoadLevel(0);
        }
    }
}
