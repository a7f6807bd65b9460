// Stand-in for the Unity engine: keyboard keys (letters take their ASCII codes).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        S = 115
    }
}
