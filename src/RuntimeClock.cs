/*
 * Keeps a game clock anchored to server time. SetTime records the server time together with the
 * device's real time since startup, and each Update adds the elapsed real seconds to that server
 * time. One instance persists across scenes, and Model.Instance.OnClock is called whenever the
 * computed time changes.
 */
using UnityEngine;

public interface IClock {
	long Now { get; }

	void SetTime ( long serverTime );
}

/**
 * クライアントのインゲーム内時間を補正するクラス
 */
public class RuntimeClock : MonoBehaviour, IClock {
	private float ourTimeAtSync;
	private long serverTimeAtSync;
	private long timeOfThisFrame;

	private bool isAdjusted;

	private static RuntimeClock instance;

	public float factor = 1f;
	public int tick = 0;

	private float lastFactor;

	private bool isTampered;
	private float timeLastFrame;
	private float cumulativeTamperedTime; // 合計の歪曲した描写時間

	// Unity

	void Awake ( ) {
		// タイトルシーンから渡す必要があるのでシーンを跨いでも破棄されないようにしておく
		DontDestroyOnLoad ( gameObject );
	}

	void Start ( ) {
		Update ( );
	}

	void Update ( ) {
		float now = Time.realtimeSinceStartup;
		long thisFrame = timeOfThisFrame;

		// Elapsed seconds are truncated; e.g. synced to 1000 at realtime 5.0, realtime 7.6 gives
		// (long)2.6 + 1000 = 1002.
		timeOfThisFrame = ( long ) ( now - ourTimeAtSync ) + serverTimeAtSync;

		if ( thisFrame != timeOfThisFrame && Model.Instance != null ) {
			Model.Instance.OnClock ( );
		}
	}

	public long Now {
		get {
			return timeOfThisFrame;
		}
	}

	public void SetTime ( long serverTime ) {
		serverTimeAtSync = serverTime;
		ourTimeAtSync = Time.realtimeSinceStartup;
		isAdjusted = true;
	}

	[System.Diagnostics.Conditional ( "DEBUG" )]
	public void SetDeviceTime ( ) {
		this.SetTime ( TimeUtil.UTUtcNow );
	}

	public static RuntimeClock Instance {
		get {
			if ( instance == null ) {
				instance = new GameObject ( "RuntimeClock" ).AddComponent<RuntimeClock> ( );
			}
			return instance;
		}
	}
}
