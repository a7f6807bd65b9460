/*
 * Pressing S loads the player's current civilization background through LoadBackgroundHelper; only
 * when that load reports it has finished is the age-advance effect spawned and set up.
 */
using UnityEngine;
using DataModel;

public class AgeAdvanceEffectTest : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            var civilization = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
            System.Action loadFinished = () =>
            {
                var spawner = AgeAdvancedEffectSpawner.Spawn();
                spawner.Setup();
            };
            LoadBackgroundHelper.Load(civilization, loadFinished);
        }
    }
}
