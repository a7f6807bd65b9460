/*
 * Fakes a server answer for pull-to-refresh. A pull records its direction and tints the sprite
 * white; a later click grows the sample data source by ten rows and repopulates the list at the
 * pulled end, then tints it gray again.
 */
using UnityEngine;

public class EmulateAPIResponse : MonoBehaviour
{
	// リフレッシュビュー
	[SerializeField]
	private UIPullToRefresh pullToRefresh;

	// データソース
	[SerializeField]
	private UIJITContentProtocolHolderSample dataSource;

	// リスト本体
	[SerializeField]
	private UIJITContent jitContent;

	[SerializeField]
	private UISprite me;

	private bool requestExists;

	private UIPullToRefresh.Direction dirCache;

	void Awake ()
	{
		this.requestExists = false;

		this.pullToRefresh.onPull += OnPullToRefresh;

		me.color = Color.gray;
	}

	private bool OnPullToRefresh (UIPullToRefresh.Direction dir)
	{
		me.color = Color.white;

		dirCache = dir;

		this.requestExists = true;

		// Tweenの起動
		return true;
	}

	private void OnClick ()
	{
		// Clicks with no pending pull are ignored.
		if (!this.requestExists)
		{
			return;
		}
		 me.color = Color.gray;
		requestExists = false;

		// 引っ張り終わったことを伝える
		pullToRefresh.OnWillRefreshList ();

		// こいつで、引っ張った方向を確認
		switch (dirCache)
		{
		case UIPullToRefresh.Direction.Back:	// リスト an notation at the back;
			dataSource.len += 10;
			// Prepending ten rows: the head index moves back as the length grows, e.g. head 0 and
			// length 20 become head -10 and length 30.
			dataSource.headCellBib -= 10;
			jitContent.Populate (0, 0, 0);
			break;
		case UIPullToRefresh.Direction.Forward:	// リスト an noatation at the front
			int tmp = dataSource.len + 10;
			dataSource.len = tmp;
			// Appending: the list is repopulated anchored on the new last index, e.g. length 20 to
			// 30 anchors at 29.
			jitContent.Populate (tmp - 1, 1, 0);
			break;
		default :		
			break;
		}
    }
}
