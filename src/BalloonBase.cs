/*
 * Pops a UI balloon in and out. Open slides AnimRoot 16 units toward its resting spot while fading
 * it in over 0.15 s. Close reverses that, then unspawns the balloon and its AnimRoot. Initialize
 * must run first: it marks the balloon closed and places its widgets above the parent's depth.
 * While the balloon is open, the end of any single touch closes it, unless NGUI's OnPress reported
 * a press on the balloon's own collider, in which case that flag is only cleared.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public abstract class BalloonBase : MonoBehaviour {

	public UIWidget AnimRoot { get; private set; }

	private readonly float AnimDuration = 0.15f;
	private readonly Vector3 popDiff = new Vector3( 0f, 16f, 0f );

	protected bool isAnimation { get; private set; }
	protected bool isClosed { get; private set; }

	private bool balloonTap = false;

	private AbstractGoTween tween;

	protected virtual void Update() {
		if( isClosed || isAnimation ) {
			return;
		}
		if(Input.touchCount == 1) {
			Touch touch = Input.GetTouch(0);
			switch (touch.phase)
			{
			case TouchPhase.Ended:
				Close();
				break;
			}
		}
	}

	/// <summary>
	/// 初期化。
	/// </summary>
	/// <param name="parent">Parent.</param>
	public void Initialize( UIWidget animRoot, Transform parent ) {
		AnimRoot = animRoot;
		UIWidget parentUI = parent.GetComponentInParent<UIWidget> ();
		if( null != parentUI ) {
			int depth = parentUI.depth + 1;
			// A parent at depth -1 gives 0, and then the depths are left as they are.
			if ( depth != 0 ) {
				NGUIToolsAOE.SetWidgetDepthsTo ( animRoot.cachedTransform, depth);
			}
		}
		balloonTap = false;
		isAnimation = false;
		isClosed = true;
	}

	public void Open() {
		if(! isClosed || isAnimation ) {
			return;
		}

		isClosed = false;
		isAnimation = true;
		OnOpen();
		// endPos is the resting position, captured before the offset. Bottom-pivot widgets start
		// 16 units lower and rise, top-pivot ones start higher and drop, and other pivots only
		// fade.
		Vector3 endPos = AnimRoot.cachedTransform.localPosition;

		switch (AnimRoot.pivot) {
		case UIWidget.Pivot.BottomLeft:
		case UIWidget.Pivot.Bottom:
		case UIWidget.Pivot.BottomRight:
			AnimRoot.cachedTransform.localPosition -= popDiff;
			break;
		case UIWidget.Pivot.TopLeft:
		case UIWidget.Pivot.Top:
		case UIWidget.Pivot.TopRight:
			AnimRoot.cachedTransform.localPosition += popDiff;
			break;
		}

		AnimRoot.alpha = 0f;
		GoTweenConfig tweenConfig = new GoTweenConfig()
			.setEaseType(GoEaseType.QuartOut)
			.localPosition( endPos, false )
			.onBegin (tw => {
				SoundManager.Instance.PlaySE("Play_UI_BALLOON");
			})
			.onUpdate(tw => {
				// Alpha follows elapsed time linearly, so 0.075 s into 0.15 s gives 0.5, while the
				// position uses QuartOut easing.
				AnimRoot.alpha = Mathf.Lerp(0f, 1f, tw.totalElapsedTime / tw.totalDuration);
			})
			.onComplete(tw => {
				AnimRoot.alpha = 1f;
				AnimRoot.cachedTransform.localPosition = endPos;
				OnOpened();
				isAnimation = false;
			});
		tween = Go.to( AnimRoot.cachedTransform, AnimDuration, tweenConfig );
	}

	public void Close() {
		// A close that arrives during the open tween first completes and discards that tween
		// before going on.
		if( isAnimation ) {
			tween.complete();
			tween.destroy();
			tween = null;
		}
		// A touch that began on the balloon ends up here: the flag is cleared and the balloon
		// stays open.
		if(isClosed || balloonTap) {
			balloonTap = false;
			return;
		}
		isClosed = true;
		isAnimation = true;


		OnClose();
		Vector3 endPos = AnimRoot.cachedTransform.localPosition;

		switch (AnimRoot.pivot) {
		case UIWidget.Pivot.BottomLeft:
		case UIWidget.Pivot.Bottom:
		case UIWidget.Pivot.BottomRight:
			endPos -= popDiff;
			break;
		case UIWidget.Pivot.TopLeft:
		case UIWidget.Pivot.Top:
		case UIWidget.Pivot.TopRight:
			endPos += popDiff;
			break;
		}

		AnimRoot.alpha = 1f;
		GoTweenConfig tweenConfig = new GoTweenConfig()
			.setEaseType(GoEaseType.QuartOut)
			.localPosition( endPos, false )
			.onUpdate(tw => {
			AnimRoot.alpha = Mathf.Lerp(1f, 0f, tw.totalElapsedTime / tw.totalDuration);
		})
			.onComplete(tw => {
			AnimRoot.alpha = 0f;
			AnimRoot.cachedTransform.localPosition = endPos;
			OnClosed();
			isClosed = true;
			isAnimation = false;
			ResourceManager.Unspawn(gameObject);
			ResourceManager.Unspawn(AnimRoot.gameObject);
		});
		Go.to( AnimRoot.cachedTransform, AnimDuration, tweenConfig );
	}

	protected virtual void OnOpen() { }
	protected virtual void OnOpened() { }
	protected virtual void OnClose() { }
	protected virtual void OnClosed() { }

	private void OnPress( bool isPress ) {
		if( isPress ) {
			balloonTap = true;
		}
	}
}
