/*
 * Inspector-driven spawner. Setting spawn shows the notification screen for the chosen mode with
 * fixed sample text and records that a modal is open. Setting remove afterwards takes the top
 * screen off through the scene manager.
 */
using Daughters;
using UnityEngine;

public class NotificationScreenSpawner : MonoBehaviour
{
    public NotificationScreen.Mode mode;
    public bool spawn;
    public bool remove;

    private bool modalExists;

    private void Update()
    {
        if (spawn)
        {
            this.spawn = false;
            switch (mode)
            {
                case NotificationScreen.Mode.AccessLimitation:
                    NotificationScreen.ShowAccessLimitation("Access Failed", null);
                    break;
                case NotificationScreen.Mode.ForcedUpdate:
                    NotificationScreen.ShowForceUpdate("you have new version in store now");
                    break;
                case NotificationScreen.Mode.Maintenance:
                    NotificationScreen.ShowMaintenance("this screen will self-destruct in ten seconds.\n Good luck", RuntimeClock.Instance.Now + 10);
                    break;
            }
            // Recorded even when mode matches none of the cases.
            this.modalExists = true;
            // Returning here means spawn and remove set in the same frame are handled on separate
            // frames.
            return;
        }

        // Without a recorded modal, remove stays set and fires on a later frame after the next
        // spawn.
        if (remove && modalExists)
        {
            this.remove = false;
            UISceneManager.Instance.RemoveScreen();
            this.modalExists = false;
        }
    }
}
