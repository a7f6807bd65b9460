/*
 * Animation component that forwards a destroy signal to one registered handler; a new handler
 * replaces the old one.
 */
namespace Battle
{
using System;

using UnityEngine;

public class MilitaryUnitAnimation
	: MonoBehaviour
{
	private Action onDestroyMotionEvent;

	public void SetOnDestroyFromMotionEvent(Action handler)
	{
		this.onDestroyMotionEvent = handler;
	}

	public void NewEvent(AnimationEvent args)
	{
	}

	private void OnDestroyFromMotionEvent()
	{
		if (this.onDestroyMotionEvent != null)
		{
			this.onDestroyMotionEvent();
		}
	}
}

} // namespace Battle
