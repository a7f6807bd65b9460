// Stand-in for the UI toolkit: a bitmap font that labels draw with.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
