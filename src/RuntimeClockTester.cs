/*
 * Keeps the RuntimeClock singleton through the IClock interface after Start; Update does nothing.
 */
using UnityEngine;

public class RuntimeClockTester : MonoBehaviour
{
    #region instance

    IClock clock;

    void Start()
    {
        var r = RuntimeClock.Instance;
        clock = r;
    }

    void Update()
    {

    } // void Update

    #endregion instance
} // class RuntimeClockTester
