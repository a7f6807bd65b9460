/*
 * Setting trigger shows a notification banner built from text1 and text2, either at once or, with
 * delayedTrigger, two seconds later.
 */
using Daughters;
using UnityEngine;

public class NotificationBannerTest : MonoBehaviour
{
    public bool trigger;

    [SerializeField]
    private string text1;

    [SerializeField]
    private string text2;

    [SerializeField]
    private bool delayedTrigger;

    private void Awake()
    {
        trigger = false;
    }

    private void Update()
    {
        if (!trigger)
        {
            return;
        }
        trigger = false;
        if (delayedTrigger)
        {
            // Invoke finds the method by its name string, so renaming Fire breaks the delayed
            // path.
            Invoke("Fire", 2f);
        }
        else
        {
            this.Fire();
        } 
    } // void Update

    private void Fire()
    {
        NotificationBanner.Show(Concat(text1, text2), delegate {}, true);   
    }

    private string Concat(string lhs, string rhs)
    {
        // A null or empty rhs gives lhs alone; otherwise the two are joined across a newline.
        return string.IsNullOrEmpty(rhs) ? lhs : lhs + "\n" + rhs;
    } // string Concat
} // class NotificationBannerTest
