/*
 * Grows a list item's widget height from its normal value to normal plus a delta and back, either
 * at once or animated per frame, keeping the top edge fixed and pushing following items through
 * PropagateDownward. The state cycles Normal, Expanding, Expanded, Collapsing and back to Normal,
 * and each step is reported through OnStateChange. Inside a list, only one item may be expanded at
 * a time, and the list's scroll lock stays on from expand start until collapse end.
 */
using System;
using System.Collections;
using UnityEngine;

public class ListItemExpand : MonoBehaviour
{
	public enum State
	{
		Normal,
		Expanding,
		Expanded,
		Collapsing
	}

	public State state { get; private set; }
	private VerticalListItem listItem;
	public float normalHeight;
	/// <summary>
	/// Set by each StartExpanding call; StartCollapsing reuses it as its starting height.
	/// </summary>
	private float expandedHeight;

	public Action<State> OnStateChange;

	/// <summary>
	/// The ScrollLock value seen at expand start, which FinishCollapse restores.
	/// </summary>
	private bool scrollStateCache;

	private void Awake()
	{
		Initialize();
	}

	private void Initialize()
	{
		listItem = GetComponent<VerticalListItem>();
		state = State.Normal;
		// Captured once in Awake, so later outside changes to the widget height are not picked up
		// as the normal height.
		normalHeight = listItem.widget.height;
	}

	public void ResetHeight()
	{
		listItem.widget.height = (int)normalHeight;
	}

	public bool StartExpanding(float deltaHeight, float duration)
	{
		// Refused while any transition is running or already expanded, or while another item in
		// the same list is expanded.
		if (state != State.Normal ||
		    (listItem.list != null && listItem.list.ExpandedItem != null))
		{
			return false;
		}

		expandedHeight = normalHeight + deltaHeight;

		if (listItem.list != null)
		{
			listItem.list.ExpandedItem = listItem;

			scrollStateCache = listItem.list.ScrollLock;
			listItem.list.ScrollLock = true;
		}

		if (duration == 0f)
		{
			state = State.Expanding;

			if (OnStateChange != null)
			{
				OnStateChange(state);
			}

			AdjustHeightTopPinned(expandedHeight);
			listItem.PropagateDownward();

			FinishExpand();
		}
		else
		{
			StartCoroutine(ExpandCoroutine(duration));
		}

		return true;
	}

	public bool StartCollapsing(float duration)
	{
		if (state != State.Expanded)
		{
			return false;
		}

		if (duration == 0f)
		{
			state = State.Collapsing;

			if (OnStateChange != null)
			{
				OnStateChange(state);
			}

			AdjustHeightTopPinned(normalHeight);
			listItem.PropagateDownward();

			FinishCollapse();
		}
		else
		{
			StartCoroutine(CollapseCoroutine(duration));
		}

		return true;
	}

	private IEnumerator ExpandCoroutine(float duration)
	{
		state = State.Expanding;

		float elapsed = 0f;

		// The first frame only advances time, so listeners hear Expanding one frame after the call
		// has returned.
		yield return null;
		elapsed += RealTime.deltaTime;

		if (OnStateChange != null)
		{
			OnStateChange(state);
		}

		while (elapsed < duration)
		{
			// Heights are truncated to int when applied; for example, 120.7 becomes 120.
			var adjust = AdjustHeightTopPinned(Mathf.Lerp(normalHeight, expandedHeight, elapsed / duration));
			if (adjust)
			{
				listItem.PropagateUpward();
			}
			listItem.PropagateDownward();

			yield return null;
			elapsed += RealTime.deltaTime;
		}

		// Snaps to the exact target, because the loop exits once elapsed passes duration, before
		// the lerp reaches 1.
		listItem.widget.height = (int)expandedHeight;
		listItem.PropagateDownward();
		FinishExpand();
	}

	private IEnumerator CollapseCoroutine(float duration)
	{
		state = State.Collapsing;

		float elapsed = 0f;

		yield return null;
		elapsed += RealTime.deltaTime;

		if (OnStateChange != null)
		{
			OnStateChange(state);
		}

		while (elapsed < duration)
		{
			var adjust = AdjustHeightTopPinned(Mathf.Lerp(expandedHeight, normalHeight, elapsed / duration));
			if (adjust)
			{
				listItem.PropagateUpward();
			}
			listItem.PropagateDownward();

			yield return null;
			elapsed += RealTime.deltaTime;
		}

		listItem.widget.height = (int)normalHeight;
		listItem.PropagateDownward();
		FinishCollapse();
	}

	private void FinishExpand()
	{
		state = State.Expanded;

		if (OnStateChange != null)
		{
			OnStateChange(state);
		}
	}

	private void FinishCollapse()
	{
		state = State.Normal;

		if (OnStateChange != null)
		{
			OnStateChange(state);
		}

		if (listItem.list != null)
		{
			listItem.list.ScrollLock = scrollStateCache;
			listItem.list.ExpandedItem = null;
		}
	}

	/// <summary>
	/// Adjust height so that top position is same before and after.
	/// </summary>
	/// <returns>The height top pinned.</returns>
	/// <param name="passedHeight">Passed height.</param>
	private bool AdjustHeightTopPinned(float passedHeight)
	{
		// 返却値は、リストの表示領域外に飛び出してしまった場合 true。

		var adjust = false;

		Bounds oldBounds = listItem.CalculateBounds();

		listItem.widget.height = (int)passedHeight;

		Bounds newBounds = listItem.CalculateBounds();

		// Shifting by the negative rise of the top edge puts the top back; for example, a top that
		// rises 25 moves the item down 25.
		float heightDiff = newBounds.max.y - oldBounds.max.y;
		float position = -heightDiff;

		if (listItem.list != null)
		{
			// Negative when the shifted bottom would fall below the list's clip bottom; the item
			// is then moved up by that gap, and true is returned so that callers also propagate
			// upward.
			float clipped = newBounds.min.y + position - listItem.list.clipping.min.y;

			if (clipped < 0f)
			{
				position -= clipped;
				adjust = true;
			}
		}

		Vector3 p = listItem.mTrans.localPosition;
		p.y += position;
		listItem.mTrans.localPosition = p;

		return adjust;
	}
}
