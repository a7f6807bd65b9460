/*
 * Runs coroutines on this MonoBehaviour, and turns a delay plus callback into a coroutine that
 * waits that many seconds of scaled time and then invokes the callback once.
 */
using UnityEngine;
using System.Collections;

public class CoroutineLauncher : MonoBehaviour {

	/// <summary>
	///  コルーチンを起動する
	/// </summary>
	public void Launch(IEnumerator coroutine)
	{
		StartCoroutine(coroutine);
	}
	
	/// <summary>
	/// タイマーイベントを発行する
	/// </summary>
	public void Launch(float waitTime, System.Action executeFunc)
	{
		Launch(ExecTimerEvent(waitTime, executeFunc));
	}
	
	/// <summary>
	/// タイマーイベントを発行するコルーチン
	/// </summary>
	private IEnumerator ExecTimerEvent(float waitTime, System.Action executeFunc)
	{
		yield return new WaitForSeconds(waitTime);
		executeFunc ();
	}
}
