/*
 * Detects a swipe on the background. While pressed, drag deltas add up in movePos and Update adds
 * up the press time; a release within 0.31 seconds whose total movement is longer than 50 units is
 * passed to LoadingStoryScreen.OnSwipe.
 */
using UnityEngine;

/// <summary>
/// 文明情報を見る画面の背景用
/// </summary>
public class LoadingStoryBackground : MonoBehaviour {
	[SerializeField] private LoadingStoryScreen loadingStoryScreen;
	bool isPressDown;
	Vector2 movePos = Vector2.zero;
	float swipeDuration = 0.31f;
	float time = 0f;

	void OnPress(bool isPress)
	{
		isPressDown = isPress;

		if (isPress)
		{
			movePos = Vector2.zero;
			time = 0f;
		}
		else
		{
			if (time < swipeDuration)
			{
				// Squared length is compared with 50 squared: a drag of (30, 40) gives 2500, which
				// is not greater, so it is not a swipe.
				var length2 = movePos.x * movePos.x + movePos.y * movePos.y;
				if(length2 > (50f * 50f))
					loadingStoryScreen.OnSwipe(movePos);
			}
			else
				time = 0f;
		}
	}

	/// <summary>
	/// スワイブされたカウント
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		if (isPressDown)
			movePos += delta;
	}

	void Update()
	{
		if (isPressDown)
			time += Time.deltaTime;
	}
}
