/*
 * Click handler that closes any open ring menu, hides the AI change UI, opens the build menu, then
 * notifies the main camera's battle camera.
 */
using UnityEngine;

namespace Battle.UI
{
    public class BuildButton : MonoBehaviour
    {
        public void OnBuildClick()
        {
            if (RingMenuBase.Current != null)
            {
                RingMenuBase.Current.Close();
            }
            BattleUIAllChangelAI.Hide();

            BuildRingMenu.Open();
            BattleCamera cam = (BattleCamera)Camera.main.GetComponent<BattleCamera>();
            cam.SendDeviateMessageToDisplayObject();
        }
    }
}
