// Stand-in for Wwise's AkAudioListener: the component that marks the game object the sound is heard from.
using UnityEngine;

public class AkAudioListener : MonoBehaviour
{
}
