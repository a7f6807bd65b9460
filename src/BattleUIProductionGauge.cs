/*
 * Controls a build gauge made of a progress bar, a remaining-time label and a row of reserve
 * badges. Unless IsNoUpdateScale is set, LateUpdate shrinks the widget as the main BattleCamera
 * zooms out. It redoes that work only when the camera distance differs from the cached one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 建造ゲージコントローラ.
/// </summary>
[RequireComponent( typeof( UIWidget ) )]
public class BattleUIProductionGauge : MonoBehaviour
{

	[SerializeField]
	protected UILabel remainingTimeLabel;		//<! ビルド残り時間

	[SerializeField]
	protected UIProgressBar progressGauge;		//<! プログレスバー

	[SerializeField]
	private BadgeCtrl[] reserveIcons;   //!< リザーブアイコン 

	[SerializeField]
	private UISmartGrid gridReserveIcon;	  //!< リザーブアイコングリッド

	private UIWidget widget;

	private GameObject cacheGameObject;

	//スケーリング指定
	public bool IsNoUpdateScale; 

	//カメラが更新されていない場合はスケーリングを処理しない
	private float prevCameraDistance = 0f;

	Battle.BattleCamera battleCamera;

	#region 変数

	public UIWidget Widget
	{
		get
		{
			if ( widget == null )
			{
				widget = GetComponent<UIWidget>();
			}
			return widget;
		}
	}

	/// <summary>キャッシュ済みGameObjectです.</summary>
	public GameObject CachedGameObject
	{
		get { return cacheGameObject ?? ( cacheGameObject = gameObject ); }
	}

	/// <summary>建造ゲージ.</summary>
	public float ProgressValue
	{
		get{ return this.progressGauge.value; }
		set{ this.progressGauge.value = value; }
	}

	/// <summary>残り時間ラベル.</summary>
	public string RemainingTimeLabel
	{
        get{ return this.remainingTimeLabel.text;}
		set{ this.remainingTimeLabel.text = value; }
	}

	#endregion

	#region MonoBehaviour

	// 固有のメソッド

	//カメラの倍率でスケーリングするようにした
	void LateUpdate()
	{
		if ( IsNoUpdateScale )
			return;
		var camera = battleCamera ?? ( battleCamera = Camera.main.GetComponent<Battle.BattleCamera>() );
		// prevCameraDistance is the cache; OnDisable sets it to -1 so the scale is recomputed
		// after the gauge is enabled again.
		if ( prevCameraDistance == camera.CameraDistance )
			return;
		prevCameraDistance = camera.CameraDistance;
		var distance = prevCameraDistance - camera.MinDistance;
		var rate = camera.MaxDistance - camera.MinDistance;
		// Scale runs from 1 at MinDistance to 0.5 at MaxDistance, clamped by Mathf.Lerp; with min
		// 10, max 30 and distance 20 it is 0.75. Only x and y change.
		var scale = Mathf.Lerp( 1f, 0.5f, distance / rate );
        var localScale = Widget.cachedTransform.localScale;
		localScale.x = localScale.y = scale;
        Widget.cachedTransform.localScale = localScale;
	}

	/// <summary>
	/// 削除.
	/// </summary>
	protected void OnDestroy()
	{
		this.cacheGameObject = null;
	}


	void OnDisable()
	{
		prevCameraDistance = -1f;
	}

	#endregion
	
	/// <summary>
	/// リザーブアイコン設定
	/// </summary>
	public void SetReserveIcon( List<int> id)
	{
		if ( id == null )
			return ;

		var index = 0;
		var idCount = id.Count;

		// Badges take the ids in order and the rest get 0, and extra ids are dropped: ids 5, 7
		// with three badges give 5, 7, 0. A null list leaves the badges unchanged.
		for ( int i = 0, imax = reserveIcons.Length; i < imax; i++ )
		{
			var badgeCtrl = reserveIcons[i];
			
			if ( index < idCount )
			{
				badgeCtrl.Value = id[index];
				index ++;
			}
			else
			{
				badgeCtrl.Value = 0;
			}
		}

		if ( gridReserveIcon != null )
		{
			gridReserveIcon.Reposition();
		}
	}
}
