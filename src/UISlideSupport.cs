using System.Collections;
using UnityEngine;

public static class UISlideSupport
{
	/// <summary>
	/// 移動/類スライドアニメーション 
	/// iTween使用
	/// </summary>
	/// <param name="from">開始時位置</param>
	/// <param name="to">終了時位置</param>
	/// <param name="time">実行時間</param>
	/// <param name="delay">遅延時間</param>
	/// <param name="onComplete">移動終了時に呼ばれるメソッド名</param>
	/// <param name="target">TweenParamsを送受信するGameObject</param>
	public static void Slide( this IUITweenSupport obj, Vector3 from, Vector3 to, float time, float delay, string onComplete, GameObject target, iTween.EaseType easeType = iTween.EaseType.linear)
	{
		// The tween is named after the caller's concrete type, so StopTween() on the same object
		// can find and stop it by that name.
		string name = obj.GetType().FullName;
		obj.Slide(name, from, to, time, delay, onComplete, target, easeType);
	}

	/// <summary>
	/// 移動/類スライドアニメーション 
	/// iTween使用
	/// </summary>
	/// <param name="from">開始時位置</param>
	/// <param name="to">終了時位置</param>
	/// <param name="time">実行時間</param>
	/// <param name="delay">遅延時間</param>
	/// <param name="onComplete">移動終了時に呼ばれるメソッド名</param>
	/// <param name="target">TweenParamsを送受信するGameObject</param>
	/// <param name="moveTarget">移動させたいGameObject</param>
	public static void Slide( this IUITweenSupport obj, Vector3 from, Vector3 to, float time, float delay, string onComplete, GameObject target, GameObject moveTarget, iTween.EaseType easeType = iTween.EaseType.linear)
	{
		string name = obj.GetType().FullName;
		obj.Slide(name, from, to, time, delay, onComplete, target, moveTarget, easeType);
	}

	/// <summary>
	/// 移動/類スライドアニメーション 
	/// iTween使用
	/// </summary>
	/// <param name="name">TweenParams名</param>
	/// <param name="from">開始時位置</param>
	/// <param name="to">終了時位置</param>
	/// <param name="time">実行時間</param>
	/// <param name="delay">遅延時間</param>
	/// <param name="onComplete">移動終了時に呼ばれるメソッド名</param>
	/// <param name="target">TweenParamsを送受信するGameObject</param>
	public static void Slide( this IUITweenSupport obj, string name, Vector3 from, Vector3 to, float time, float delay, string onComplete, GameObject target, iTween.EaseType easeType = iTween.EaseType.linear )
	{
		// The start position is set directly before the tween runs, so the slide always begins at
		// from, whatever position it had before.
		target.transform.localPosition = from;
		Hashtable tweenParams = obj.TweenMoveParams( name, to, time, delay, onComplete, target );
		// This overrides the easing from TweenMoveParams, so the caller's easeType is the one
		// iTween uses.
		tweenParams["easetype"] = easeType;
		obj.TweenMoveTo( target, tweenParams );
	}

	/// <summary>
	/// 移動/類スライドアニメーション 
	/// iTween使用
	/// </summary>
	/// <param name="name">TweenParams名</param>
	/// <param name="from">開始時位置</param>
	/// <param name="to">終了時位置</param>
	/// <param name="time">実行時間</param>
	/// <param name="delay">遅延時間</param>
	/// <param name="onComplete">移動終了時に呼ばれるメソッド名</param>
	/// <param name="target">TweenParamsを送受信するGameObject</param>
	/// <param name="moveTarget">移動させたいGameObject</param>
	public static void Slide( this IUITweenSupport obj, string name, Vector3 from, Vector3 to, float time, float delay, string onComplete, GameObject target, GameObject moveTarget, iTween.EaseType easeType = iTween.EaseType.linear)
	{
		// Here the object that moves and the object that receives the oncomplete callback are
		// different, so from is applied to moveTarget.
		moveTarget.transform.localPosition = from;
		Hashtable tweenParams = obj.TweenMoveParams( name, to, time, delay, onComplete, target );
		tweenParams["easetype"] = easeType;
		// iTween moves moveTarget, but the completion message still goes to target through
		// oncompletetarget.
		obj.TweenMoveTo( moveTarget, tweenParams );
	}
}
