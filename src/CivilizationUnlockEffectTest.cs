/*
 * Pressing S spawns a civilization unlock effect and sets it up, once for each key press.
 */
using UnityEngine;

public class CivilizationUnlockEffectTest : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            var spawner = CivilizationUnlockEffectSpawner.Spawn();
            spawner.Setup();
        }
    }
}
