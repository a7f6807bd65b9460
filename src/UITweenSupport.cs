/*
 * Extension helpers for IUITweenSupport that build iTween option tables for value, move and scale
 * tweens and that start or stop those tweens. Each Params method returns a fresh Hashtable whose
 * keys iTween reads, and the matching play method hands that table to iTween. The name stored in
 * the table is what StopTweenByName matches.
 */
using System.Collections;
using UnityEngine;

public static class UITweenSupport
{
	/// <summary>
	/// iTweenのパラメータに基づいて、値を変化させるアニメーションを再生
	/// </summary>
	public static void TweenValueTo( this IUITweenSupport obj, Hashtable tweenParams )
	{
		// The tween runs on the object stored as the completion target, so the table must carry
		// one under that key, as TweenValueParams sets it.
		GameObject target = tweenParams["oncompletetarget"] as GameObject;
		iTween.ValueTo( target, tweenParams );
	}

	/// <summary>
	/// iTweenの値を変化させるためのアニメーションパラメータを作成
	/// </summary>
	/// <param name="name">TweenParams名</param>
	/// <param name="from">開始地点</param>
	/// <param name="to">終了地点</param>
	/// <param name="time">アニメーションにかける時間 (秒)</param>
	/// <param name="delay">アニメーション開始に要する遅延時間 (秒)</param>
	/// <param name="onUpdate">値の更新時に呼ばれるメソッド名</param>
	/// <param name="onComplete">完了時に呼ばれるメソッド名</param>
	/// <param name="target">TweenParamsを送受信するGameObject</param>
	public static Hashtable TweenValueParams( this IUITweenSupport obj, string name, float from, float to, float time, float delay, string onUpdate, string onComplete, GameObject target )
	{
		Hashtable tweenParams = new Hashtable();
		// The name lets StopTweenByName stop this tween later.
		tweenParams["name"] = name;
		tweenParams["from"] = from;
		tweenParams["to"] = to;
		tweenParams["time"] = time;
		tweenParams["delay"] = delay;
		tweenParams["onupdate"] = onUpdate;
		// The same object receives both the update and the completion messages, which are called
		// by method name.
		tweenParams["onupdatetarget"] = target;
		tweenParams["oncomplete"] = onComplete;
		tweenParams["oncompletetarget"] = target;

		return tweenParams;
	}

	/// <summary>
	/// iTweenのパラメータに基づいて、移動アニメーションを再生
	/// </summary>
	public static void TweenMoveTo( this IUITweenSupport obj, GameObject moveTarget, Hashtable tweenParams)
	{
		iTween.MoveTo( moveTarget, tweenParams );
	}

	/// <summary>
	/// 移動アニメーション用パラメータを作成
	/// </summary>
	/// <param name="to">終了地点</param>
	/// <param name="time">アニメーションにかける時間 (秒)</param>
	/// <param name="delay">アニメーション開始に要する遅延時間 (秒)</param>
	/// <param name="onComplete">移動終了時に呼ばれるメソッド名</param>
	/// <param name="target">TweenParamsを送受信するGameObject</param>
	public static Hashtable TweenMoveParams( this IUITweenSupport obj, string name, Vector3 to, float time, float delay, string onComplete, GameObject target )
	{
		Hashtable tweenParams = new Hashtable();
		tweenParams["name"] = name;
		// With islocal set to true, the target position is read as a local position, which matches
		// the localPosition that Slide sets before starting.
		tweenParams["position"] = to;
		tweenParams["time"] = time;
		tweenParams["delay"] = delay;
		tweenParams["oncomplete"] = onComplete;
		tweenParams["oncompletetarget"] = target;
		tweenParams["islocal"] = true;

		return tweenParams;
	}

	/// <summary>
	/// iTweenのパラメータに基づいて、拡大縮小アニメーションを再生
	/// </summary>
	public static void TweenScaleTo( this IUITweenSupport obj, Hashtable tweenParams)
	{
		// As in TweenValueTo, the scaled object is the completion target taken from the table.
		GameObject target = tweenParams["oncompletetarget"] as GameObject;
		iTween.ScaleTo( target, tweenParams );
	}

	/// <summary>
	/// 拡大縮小アニメーション用パラメータを作成
	/// </summary>
	/// <param name="to">終了時の大きさ</param>
	/// <param name="time">アニメーションにかける時間 (秒)</param>
	/// <param name="delay">アニメーション開始に要する遅延時間 (秒)</param>
	/// <param name="onComplete">拡大縮小終了時に呼ばれるメソッド名</param>
	/// <param name="target">TweenParamsを送受信するGameObject</param>
	public static Hashtable TweenScaleParams( this IUITweenSupport obj, string name, Vector3 to, float time, float delay, string onComplete, GameObject target )
	{
		Hashtable tweenParams = new Hashtable();
		tweenParams["name"] = name;
		tweenParams["scale"] = to;
		tweenParams["time"] = time;
		tweenParams["delay"] = delay;
		tweenParams["oncomplete"] = onComplete;
		tweenParams["oncompletetarget"] = target;
		tweenParams["islocal"] = true;

		return tweenParams;
	}

	/// <summary>
	/// オブジェクトが動かしているTweenを止める
	/// </summary>
	public static void StopTween( this IUITweenSupport obj )
	{
		// Uses the runtime type's full name, the same default name that the Slide overloads
		// without a name argument give their tweens.
		string name = obj.GetType().FullName;
		obj.StopTweenByName( name );
	}

	/// <summary>
	/// オブジェクトが動かしているTweenを止める
	/// </summary>
	public static void StopTweenByName( this IUITweenSupport obj, string name )
	{
		// Matching is by name alone, and obj itself plays no part in it.
		iTween.StopByName( name );
	}
}
