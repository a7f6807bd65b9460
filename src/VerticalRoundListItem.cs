/*
 * A list row that takes selectedHeight while the list's centerLine falls inside it and
 * unselectedHeight otherwise, and reports each change to observers. Move, MoveTo and the two
 * Reposition overrides place the row, decide its selection and then propagate along the prev/next
 * links. A horizontal slide value is staggered per row by a delay taken from dataID, and the slide
 * coroutines write one shared raw value down both link chains each frame.
 */
using UnityEngine;
using System.Collections;

public class VerticalRoundListItem : VerticalListItem
{
	#region シリアライズフィールド	###################################################
	[SerializeField]
	private float selectedHeight;
	[SerializeField]
	private float unselectedHeight;
	#endregion ####################	シリアライズフィールド	#############################

	#region 実装用フィールド、プロパティ	#######################################
	
	/// <summary>
	/// アイテムが選択状態かどうか	
	/// </summary>
	private bool mIsSelected;

	/// <summary>
	/// 高さ更新したかどうか	
	/// </summary>
	bool heightSelectionSynched = false;

	/// <summary>
	/// 横方向の位置（最終的に左・右に分かれる）	
	/// </summary>
	private float mHrzntlPos = 1.0f;
	#endregion ####################	実装用フィールド、プロパティ	#########################

	#region 公開プロパティ
	public float HorizontalPos {
		get {
			return mHrzntlPos;
		}
		set {
			// The raw value is remapped so each row covers its range after its own delay: with
			// dataID 0 (delay 0.5), raw 0.75 gives Clamp01(2*0.25) = 0.5.
			mHrzntlPos = Mathf.Clamp01 (2.0f*(value - delay));
			UpdateHorizontalPosition ();
		}
	}
	/// <summary>
	/// Drops by 0.09375 per dataID, so dataID 4 gives 0.125 and starts sliding earlier than dataID
	/// 0.
	/// </summary>
	float delay { get { return 0.5f - dataID * 0.09375f; } }
	#endregion

	#region VerticalListItem実装
	#region 公開メソッド
	// 再帰的な接続参照しているアイテムの横位置を調整する
	public void InvokeAdjustXPos () {
		// Inverts the setter's mapping to recover the shared raw value; at the clamped ends 0 or 1
		// the stored value passes unchanged. Example: 0.5 with delay 0.5 gives 0.75.
		float raw = (0 < mHrzntlPos && mHrzntlPos < 1) ? mHrzntlPos * 0.5f + delay : mHrzntlPos;
		SetPrevXPosRecursively (raw);
		SetNextXPosRecursively (raw);
	}
	/// <summary>
	/// Walks prev links one item at a time and stops at the first link that is null or not a round
	/// item.
	/// </summary>
	void SetPrevXPosRecursively (float xpos) {
		if (prev == null) return;
		VerticalRoundListItem round = prev as VerticalRoundListItem;
		if (round == null) return;
		round.HorizontalPos = xpos;
		round.SetPrevXPosRecursively (xpos);
	}
	void SetNextXPosRecursively (float xpos) {
		if (next == null) return;
		VerticalRoundListItem round = next as VerticalRoundListItem;
		if (round == null) return;
		round.HorizontalPos = xpos;
		round.SetNextXPosRecursively (xpos);
	}
	#endregion

	#region 非公開メソッド
	/// <summary>
	/// オブジェクトの横方向の位置を変更する
	/// </summary>
	private void UpdateHorizontalPosition () {
		Vector3 pos = mTrans.localPosition;
		mTrans.localPosition = pos;
	}
	#endregion
	#endregion

	#region 選択・非選択状態の取扱い
	public override void Initialize (int dataId, string name, bool isResourceManaged) {
		base.Initialize(dataId, name, isResourceManaged);
		// Clearing the flag makes the next SetSelected apply the height and notify even when the
		// value equals the old state.
		heightSelectionSynched = false;
	}
	public bool IsSelected {
		get {
			return heightSelectionSynched ? mIsSelected : false;
		}
	}
	public void SetSelected(bool value) {
		if (heightSelectionSynched && value == mIsSelected) return;
		mIsSelected = value;
		widget.height = (int)(value? selectedHeight: unselectedHeight);
		if(observers != null)
			observers.Invoke(VerticalListItem.ItemEvent.SelectionState, value?1:0);
		heightSelectionSynched = true;
	}
	#endregion

	#region public座標取扱い
	public override void Move(Vector3 delta) {
		// 選択判定
		Vector3 tgtpos = mTrans.localPosition;
		tgtpos += delta;
		mTrans.localPosition = tgtpos;
		// Selected when centerLine lies within half of unselectedHeight above or below the new y;
		// e.g. y 100 with unselectedHeight 40 selects for centerLine 80 to 120.
		SetSelected(
			tgtpos.y - unselectedHeight * 0.5f <= list.centerLine && 
			list.centerLine <= tgtpos.y + unselectedHeight*0.5f
			);

		// Upward or zero movement propagates upward first, downward movement downward first.
		if(0 <= delta.y) {
			PropagateUpward();
			PropagateDownward();
		}else {
			PropagateDownward();
			PropagateUpward();
		}
		UpdateHorizontalPosition();
	}
	public override void MoveTo(Vector3 pos) {
		// 選択判定
		mTrans.localPosition = pos;
		SetSelected(
			pos.y - unselectedHeight * 0.5f <= list.centerLine && 
			list.centerLine <= pos.y + unselectedHeight*0.5f
			);
		PropagateUpward();
		PropagateDownward();
		UpdateHorizontalPosition();
	}
	#endregion
	
	#region 非公開座標取扱い
	protected override void RepositionOnNext() {
		float boundY = next.CalculateBounds().max.y + list.padding;
		Vector3 tgtpos = mTrans.localPosition;
		// Tests centerLine against the slot an unselected row would fill above boundY; a selected
		// row is centred on the taller selectedHeight. Example: boundY 100, heights 40/80,
		// centerLine 120 gives y 140.
		if(boundY <= list.centerLine && list.centerLine <= boundY + unselectedHeight) {
			tgtpos.y = boundY + selectedHeight*0.5f;
			SetSelected(true);
		}else {
			tgtpos.y = boundY + unselectedHeight*0.5f;	
			SetSelected(false);
		}
		mTrans.localPosition = tgtpos;
		UpdateHorizontalPosition();
		PropagateUpward();
	}
	protected override void RepositionUnderPrev() {
		float boundY = prev.CalculateBounds().min.y - list.padding;
		Vector3 tgtpos = mTrans.localPosition;
		if(boundY - unselectedHeight <= list.centerLine && list.centerLine <= boundY) {
			tgtpos.y = boundY - selectedHeight*0.5f;
			SetSelected(true);
		}else {
			tgtpos.y = boundY - unselectedHeight*0.5f;
			SetSelected(false);
		}
		mTrans.localPosition = tgtpos;
		UpdateHorizontalPosition();
		PropagateDownward();
	}
	#endregion

	#region アニメーション集
	/// <summary>
	/// スライダー位置が右にいるとき、時間を掛けて左に移動させる
	/// </summary>
	/// <param name="callback">このコルーチン終了時に一度だけ呼ばれる。</param>
	/// <returns>スライドアウトできれば、trueを返す。</returns>
	public bool StartSlideOut(System.Action callback = null) {
		// Starts only from the left end, when HorizontalPos is at most 0.
		if(0 < HorizontalPos) return false;
		StartCoroutine(SlideOut(callback));
		return true;
	}

	IEnumerator SlideOut(System.Action callback) {
		const float kDuration = 0.5f;
		float elapsed = 0;
		yield return null;	// delayの処理がUpdateだから。
		elapsed += RealTime.deltaTime;	// 間に合わないとNaNになるので、加算する
		while(elapsed < kDuration) {
			float tgtPos = elapsed / kDuration;
			// Each row remaps this shared value through its own delay, so rows move at staggered
			// times; the final 1.0 maps any row whose delay is at most 0.5 to 1.
			HorizontalPos = tgtPos;
			SetPrevXPosRecursively(tgtPos);
			SetNextXPosRecursively(tgtPos);
			yield return null;
			elapsed += RealTime.deltaTime;
		}
		HorizontalPos = 1.0f;
		// 途中にdelayによる動きが出るため、再設定
		SetPrevXPosRecursively(1.0f);
		SetNextXPosRecursively(1.0f);	

		if(callback != null)
			callback();
	}

	/// <summary>
	/// スライダー位置がセンターより左にいる時、時間を掛けて右に移動させて終了する。
	/// </summary>
	/// <returns>スライドインできるならば、trueを返す。</returns>
	public bool StartSlideIn() {
		// Starts only when HorizontalPos is at least 1, then runs the raw value from 1 down to 0
		// over 0.5 seconds of RealTime.
		if(HorizontalPos < 1) return false;
		StartCoroutine(SlideIn());
		return true;
	}

	IEnumerator SlideIn() {
		const float kDuration = 0.5f;
		float remaining = kDuration;
		yield return null;	// delayの処理がUpdateだから。
		remaining -= RealTime.deltaTime;	// 間に合わないとNaNになるので、減算する
		while(0 < remaining) {
			float tgtPos = remaining / kDuration;
			HorizontalPos = tgtPos;
			SetPrevXPosRecursively(tgtPos);
			SetNextXPosRecursively(tgtPos);
			yield return null;
			remaining -= RealTime.deltaTime;
		}
		HorizontalPos = 0.0f;
		SetPrevXPosRecursively(0.0f);
		SetNextXPosRecursively(0.0f);
	}
	#endregion
}
