/*
 * Runs a given action after lag seconds by starting a coroutine on this component, so the delay
 * follows scaled game time.
 */
using UnityEngine;
using System.Collections;

// リモートの呼び出しが早すぎると感じる時
public class LagMakerForDebug : MonoBehaviour {
    public float lag = 2.0f;
    public void WaitAndThenDo(System.Action action)
    {
        StartCoroutine(WaitAndThenDoCoroutine(action));
    }
    IEnumerator WaitAndThenDoCoroutine(System.Action action)
    {
        yield return new WaitForSeconds(lag);
        action();
    }
}
