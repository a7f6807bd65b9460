/*
 * Steps through sprite frames on RealTime.deltaTime, with a frame interval fixed on the first
 * active tick.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class UISpriteAnimationExtend : UISpriteAnimation
{
	protected override void Update()
	{
		if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0)
		{
			mDelta += RealTime.deltaTime;

			// Computed once from mFPS, so later FPS changes are ignored.
			if (targetRate < 0f) targetRate = 1f / mFPS;

			if (targetRate < mDelta)
			{
				mDelta -= targetRate;

				// At most one frame advances per update, and a backlog of two or more intervals is
				// dropped; for example, a rate of 0.1 and a delta of 0.35 leave 0.25, which is
				// reset to 0.
				if ( mDelta - targetRate >= targetRate ) {
					mDelta = 0;
				}

				if (++mIndex >= mSpriteNames.Count)
				{
					mIndex = 0;
					mActive = mLoop;
				}

				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					if (mSnap) mSprite.MakePixelPerfect();
				}
			}
		}
	}

	private float targetRate = -1f;
}
