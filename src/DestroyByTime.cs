/*
 * Counts down `time` seconds, can be paused and resumed, then raises OnComplete, removes this
 * component and, when killMe is set, destroys its GameObject.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour
{

	public float time;
	private float elapsedTime;
	private bool isPause;

	public bool killMe = true;

	public event System.Action<GameObject> OnComplete;

	public void Pause()
	{
		isPause = true;
	}

	public void Resume()
	{
		isPause = false;
	}

	// Use this for initialization
	void Start()
	{
		elapsedTime = 0;
		isPause = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (isPause)
		{
			return;
		}
		// Unscaled time keeps the countdown running while Time.timeScale is zero.
		elapsedTime += Time.unscaledDeltaTime;
		if (elapsedTime >= time)
		{
			if (OnComplete != null) OnComplete(this.gameObject);
			Destroy(this);
			if (killMe)
			{
				Destroy(this.gameObject);
			}
		}
	}

}
