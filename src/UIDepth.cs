using UnityEngine;

/// <summary>
/// Marks a screen whose panels take their depth from the screen stack; screens require it on their root.
/// </summary>
public class UIDepth : MonoBehaviour
{
}
