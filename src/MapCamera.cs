/*
 * Drives a map camera that looks at the ground plane y=0 from a fixed rotation and moves it by
 * swipe, pinch, inertia and timed moves or zooms. Each frame Update runs UpdateAutoZoom,
 * UpdatePosition and then InertiaUpdate. MoveForTarget and MoveAndZoomForTarget store a start
 * position, a target and a real-time start; UpdatePosition then interpolates both the position and
 * a zoom between autoZoomStartDistance and autoZoomTargetDistance, fields it shares with
 * ZoomForTarget. Every zoom change goes through ChangeZoom, which clamps the distance and derives
 * the shadow distance. Clipped positions are rotated by -45° about Y and clamped to the movable
 * region. Subclasses tune distances, region, rotation and input through virtual members.
 */
using System;
using UnityEngine;

public class MapCamera : MonoBehaviour
{
	/// <summary>慣性停止の閾値</summary>
	private const float InertiaStopVol = 0.01f;
	/// <summary>慣性状態の列挙型</summary>
	protected enum InertiaStatus
	{
		/// <summary>
		/// Lifecycle: Scroll sets Accelerate while dragging, TouchUp turns that into MoveStart,
		/// InertiaUpdate turns MoveStart into Moving and decays it to Stop; a new touch or
		/// MoveAndZoomForTarget sets Stop directly.
		/// </summary>
		Accelerate = 0,
		MoveStart,
		Moving,
		Stop,
	}

	/// <summary>
	/// Horizontal plane through the origin with an upward normal; ray casts that miss it fall back
	/// to Vector3.zero.
	/// </summary>
	private static readonly Plane GROUND_PLANE = new Plane(Vector3.up, Vector3.zero);

	public event Action<float> OnCameraDistanceChanged;


	/// <summary>カメラをタグって動かすときの動き終了通知</summary>
	private Action moveCompCallback;

	/// <summary>MoveForTargのの開始位置</summary>
	private Vector3 startPosition;

	/// <summary>MoveForTargの終了位置</summary>
	private Vector3 targetPosition;

	/// <summary>MoveForTarget開始時間</summary>
	private float startTime;

	/// <summary>MoveForTarget完了時間</summary>
	private int movingMSec;

	/// <summary>オートズーム中フラグ</summary>
	private bool isAutoZoom;

	/// <summary>拡大縮小の完了通知</summary>
	private Action onAutoZoomComplete;

	/// <summary>拡大縮小開始時のカメラ距離</summary>
	private float autoZoomStartDistance;

	/// <summary>拡大縮小終了時のカメラ距離</summary>
	private float autoZoomTargetDistance;

	/// <summary>拡大縮小処理にかける時間</summary>
	private float autoZoomSec;

	/// <summary>拡大縮小の経過時間</summary>
	private float autoZoomCounter;

	/// <summary>カメラの進行方向</summary>
	protected Vector3 normalizedDir;

	//慣性状態

	/// <summary>慣性の状態</summary>
	protected InertiaStatus inertiaStatus = InertiaStatus.Stop;

	/// <summary>カメラの座標更新の可否</summary>
	protected bool canUpdatePosition;

	/// <summary>カメラのオフセット位置</summary>
	protected Vector3 cameraOffset;

	/// <summary>スワイプ開始時の地面上のスワイプ開始位置</summary>
	private Vector3 swipeStartPos;

	/// <summary>ズーム用のフィルター関数</summary>
	private System.Func<float, float, float, float, float> cameraEasing;

	/// <summary>Swapeの有効判定</summary>
	private bool isSwape;

	/// <summary>カメラの移動範囲</summary>
	protected Rect? movableRegion;

	/// <summary>カメラの角度</summary>
	protected Vector3? cameraRotation;

	/// <summary>カメラの移動時に適用する移動量（減少させながら移動を終える）</summary>
	private Vector3 diffMovePower = Vector3.zero;

	/// <summary>オフにした時の状態を保存しておくためのメンバー</summary>
	public Vector3? prevTargetPosition;

	/// <summary>カメラタッチのエフェクトFabReference</summary>
	private static GameObject touchEffect;

	/// <summary>NGUIのUIRoot</summary>
	private UIRoot uiRoot;

	/// <summary>画面サイズからアスペクト比を計算した値</summary>
	private float aspectRatio;

	/// <summary>MoveForTarget関数の処理の分岐フラグ</summary>
	private bool moveForTargetClip = true;

	/// <summary>カメラと地面のスワイプ開始位置の長さ</summary>
	private float cameraDistance;


	/// <summary>デフォルトのカメラ距離</summary>
	public virtual float DefaultDistance { get { return 500.0f; } }
	/// <summary>最小のカメラ距離</summary>
	public virtual float MinDistance { get { return 100.0f; } }
	/// <summary>最大のカメラ距離</summary>
	public virtual float MaxDistance { get { return 1000.0f; } }

	/// <summary>デフォルト影カメラ距離</summary>
	public virtual float DefaultShadowDistance { get { return 500.0f; } }
	/// <summary>最小影カメラ距離</summary>
	public virtual float MinShadowDistance { get { return 100.0f; } }
	/// <summary>最大影カメラ距離</summary>
	public virtual float MaxShadowDistance { get { return 1000.0f; } }

	/// <summary>カメラの減速係数</summary>
	protected virtual float CameraSpeedDown { get { return 0.875f; } }
	/// <summary>カメラの移動範囲</summary>
	protected virtual Rect? GetMovableRegion { get { return movableRegion = movableRegion ?? new Rect(0f, 0f, 240f , 240f); } }
	/// <summary>カメラの角度 </summary>
	protected virtual Vector3? CameraRotation { get { return cameraRotation = cameraRotation ?? new Vector3(30f, 45f, 0f); } }

	/// <summary>カメラと地面とのスワイプ開始位置の長さ</summary>
	public float CameraDistance { get { return cameraDistance; } protected set {
			// Exact comparison keeps the event quiet when nothing changes, e.g. two
			// ChangeZoom(1200) calls clamp to 1000 and raise OnCameraDistanceChanged only once.
			if (cameraDistance == value) {
				return;
			}
			cameraDistance = value;
			if (OnCameraDistanceChanged != null) {
				OnCameraDistanceChanged( cameraDistance );
			}
		} }

    /// <summary>画面中央の地面座標</summary>
    public Vector3 ScreenCenterGroundPoint
    {
        get
        {
            // A ray from the camera along its view direction, so the hit is the ground point at
            // the centre of the view.
            Ray ray = new Ray(transform.position, transform.forward);
            float distance;
            if (GROUND_PLANE.Raycast(ray, out distance))
            {
                return ray.GetPoint(distance);
            }

            // Returned when the view direction does not hit the plane, such as when it is parallel
            // to the ground or points upward.
            return Vector3.zero;
        }
    }

	/// <summary>カメラの拡大縮小</summary>
	/// <param name="distance">目標の距離</param>
	/// <param name="zoomSec">ズーム終了までの時間（秒）</param>
	/// <param name="callback">完了時のdelegate</param>
	public void ZoomForTarget(float distance,float zoomSec = 0.0f,Action callback = null)
	{
		// 「拡大縮小中フラグ」をチェック。拡大縮小中なら処理終了
		if (isAutoZoom)
		{
			// A request made while another auto zoom runs is dropped, and its callback is never
			// called.
			return;
		}

		// 拡大縮小時間が0（ゼロ）なら目標をすぐに設定
		if (zoomSec <= 0.0f)
		{
			// Zero or negative time applies the zoom at once and calls the callback before
			// returning.
			ChangeZoom(distance);
			if (callback != null)
			{
				callback();
			}
			return;
		}

		// 拡大縮小の各変数を初期化
		isAutoZoom = true;
		// UpdateAutoZoom reads these on later frames; the zoom starts from the distance the camera
		// has now.
		onAutoZoomComplete = callback;
		autoZoomStartDistance = CameraDistance;
		autoZoomTargetDistance = distance;
		autoZoomSec = zoomSec;
		autoZoomCounter = 0f;
	}

	/// <summary>カメラの移動</summary>
	/// <param name="target">目標の座標</param>
	/// <param name="movingMSec">移動にかける時間（ミリ秒）</param>
	/// <param name="callback">完了時のdelegate</param>
	/// <param name="isClip">目標座標をクリップするか</param>
	/// <param name="isDirect">目標座標をそのまま適用するか  isClip == falseの時のみ有効</param>
	public void MoveForTarget(Vector3 target, int movingMSec = 0, Action callback = null, bool isClip = true, bool isDirect = false)
	{
		// 計算に使う目標座標と、現在座標を保存
		startPosition = transform.position;
		// The target is the ground point to look at. With the default rotation (30,45,0),
		// normalizedDir is about (0.612,-0.5,0.612), so target (0,0,0) at distance 500 gives a
		// camera position of about (-306,250,-306).
		moveCompCallback = callback;

		//targetは【任意の地面位置】なので、そこから【カメラの位置】に変更
		targetPosition = target - normalizedDir * CameraDistance;

		//ズーム中に移動が走ったときオフセットがリセットされるので戻しを行う
		cameraOffset = targetPosition - target;
		// Setting start and target to the same distance keeps UpdatePosition from changing the
		// zoom during a move that does not zoom. A running ZoomForTarget keeps its own, so it
		// still ends at its target.
		if (!isAutoZoom)
		{
			autoZoomStartDistance = CameraDistance;
			autoZoomTargetDistance = CameraDistance;
		}


		// cameraOffset was already computed from the pulled-back position above; only the
		// destination is replaced by the raw target.
		if (isDirect)
		{
			targetPosition = target;
		}

		// 移動時間が0（ゼロ）ならすぐに移動させる
		if (movingMSec == 0 ) {
			// Immediate move: rotated into the parent frame, clamped, and the callback runs
			// synchronously.
			transform.localPosition = ClipPosition( ConvWorldToLocal( targetPosition ) );
			if (callback != null)
			{
				callback();
			}
		} else {
			// 前と同じ位置にいくTargetMove経由でくると上手く動いていない。ここだけ、開始時間を変えることで、同座標に動いていっても、移動する
			if (targetPosition != prevTargetPosition || prevTargetPosition == null) {
				// The timer restarts only for a new target; prevTargetPosition is reset to null
				// when a move completes, so a later move to the same point starts a fresh timer.
				startTime = Time.realtimeSinceStartup;
				prevTargetPosition = targetPosition;
			}

			// 開始時間、完了時間を保存。カメラ位置の個々僧可能フラグをONにして処理終了
			this.movingMSec = movingMSec;
			canUpdatePosition = true;
			moveForTargetClip = isClip;
		}


	}

	/// <summary>カメラの移動とズーム</summary>
	/// <param name='target'>Target.</param>
	/// <param name='zoomDistance'>Zoom用カメラ距離.</param>
	/// <param name='movingMSec'>Moving MS ec.</param>
	/// <param name='isEasing'>Is easing.</param>
	/// <param name="callback">完了時のdelegate</param>
	public void MoveAndZoomForTarget(Vector3 target, float zoomDistance, int movingMSec, bool isEasing = false, Action callback = null)
	{
		startPosition = transform.position;
		moveCompCallback = callback;

		//targetは【任意の地面位置】なので、そこから【カメラの位置】に変更
		targetPosition = target - normalizedDir * zoomDistance;

		//ズーム中に移動が走ったときオフセットがリセットされるので戻しを行う
		cameraOffset = targetPosition - target;
		
		// 慣性停止
		inertiaStatus = InertiaStatus.Stop;

		// Unlike MoveForTarget, the zoom endpoints are always overwritten, so UpdatePosition
		// blends the distance from the current value to zoomDistance over the same time as the
		// move.
		autoZoomStartDistance = CameraDistance;
		autoZoomTargetDistance = zoomDistance;

		// The easing stays set only until the move completes; UpdatePosition clears it, so later
		// moves are linear unless they ask again.
		if (isEasing)
		{
			cameraEasing = CameraEase;
		}

		if (movingMSec == 0) {
			transform.localPosition = ClipPosition( ConvWorldToLocal( targetPosition ) );
			ChangeZoom( zoomDistance );
			if (callback != null)
			{
				callback();
			}
		} else {
			// 前と同じ位置にいくTargetMove経由でくると上手く動いていない。ここだけ、開始時間を変えることで、同座標に動いていっても、移動する
			if (targetPosition != prevTargetPosition || prevTargetPosition == null) {
				startTime = Time.realtimeSinceStartup;
				prevTargetPosition = targetPosition;
			}

			// 開始時間、完了時間を保存。カメラ位置の個々僧可能フラグをONにして処理終了
			this.movingMSec = movingMSec;
			canUpdatePosition = true;
			// Without clipping, UpdatePosition writes world positions directly and ignores the
			// movable region.
			moveForTargetClip = false;
		}
	}

	/// <summary>カメラのズーム</summary>
	public void ChangeZoom(float zoomAmount)
	{
		// カメラ距離を計算。カメラの最大値と最小値から補正
		CameraDistance = Mathf.Clamp(zoomAmount, MinDistance, MaxDistance);
		// Sound receives the clamped distance together with the same range.
		SoundManager.Instance.SetDistanceLevel(CameraDistance,MinDistance,MaxDistance);

		//影の描画距離
		float lerp = (CameraDistance - MinDistance) / (MaxDistance - MinDistance);
		// The shadow range follows the zoom linearly: with defaults, distance 550 gives lerp 0.5
		// and a shadow distance of 900*0.5+100 = 550.
		QualitySettings.shadowDistance = (MaxShadowDistance - MinShadowDistance) * lerp + MinShadowDistance;
	}

    /// <summary>ワールド座標をNGUIのスクリーン座標に変換</summary>
	/// <returns>変換したスクリーン座標を返す</returns>
	/// <param name="worldPosition">変換するワールド座標</param>
	public Vector3 WorldToNGUIScreen(Vector3 worldPosition)
	{
		Vector3 screenPos = camera.WorldToScreenPoint(worldPosition);
		return ScreenToNGUIScreen(screenPos);
	}
	/// <summary>スクリーン座標をNGUIのスクリーン座標に変換</summary>
	/// <returns>変換したスクリーン座標を返す</returns>
	/// <param name="screenPos">変換するスクリーン座標</param>
	public Vector3 ScreenToNGUIScreen(Vector3 screenPos)
	{
		Vector3 pos = Vector3.zero;
		// Maps the screen to -0.5..0.5 with 0 at the centre.
		float x = screenPos.x / Screen.width - 0.5f;
		float y = screenPos.y / Screen.height - 0.5f;
		UIRoot uiRoot = NGUIToolsAOE.GetUIRootComponent();
		// If the screen is wider than the UI root's manual size, height is fixed and width scales.
		// For example, with 960x640 and a 1920x1080 screen (aspect about 1.778), the width is
		// about 1138, so the right edge maps to x ≈ 569.
		if (aspectRatio > (float)uiRoot.manualWidth/(float)uiRoot.manualHeight) {
			float ny = uiRoot.manualHeight * y;
			float nw = uiRoot.manualHeight * aspectRatio;
			float nx = nw * x;
			pos = new Vector3(nx,ny,0f);
		} else {
			float nx = uiRoot.manualWidth * x;
			float nh = uiRoot.manualWidth * (1f/aspectRatio);
			float ny = nh * y;
			pos = new Vector3(nx,ny,0f);
		}

		return pos;
	}

	/// <summary>カメラの起動関数</summary>
	public virtual void Awake()
	{
		// カメラタップの使用フェクトをメモリに読み込み
		touchEffect = Resources.Load("Prefabs/Common/TapEffect/TapEffect") as GameObject;
		uiRoot = NGUIToolsAOE.GetUIRoot().GetComponent<UIRoot>();
		// Cached once; later resolution changes are not picked up by ScreenToNGUIScreen.
		aspectRatio = (float)Screen.width / (float)Screen.height;

		// マップの回転を適用した正規化した進行方向を求める
		Quaternion quat = Quaternion.Euler(CameraRotation.Value);
		normalizedDir = Vector3.Normalize(quat * Vector3.forward);
		// Must follow the normalizedDir computation, because MoveForTarget reads it; with time 0
		// the camera is placed immediately and no callback runs.
		MoveForTarget(Vector3.zero,0,null, true);

		//カメラのオフセットを保存
		cameraOffset = transform.localPosition;
		
		//カメラ距離を初期化
		CameraDistance = DefaultDistance;
		// Set directly rather than through ChangeZoom, so SoundManager is not updated here.
		QualitySettings.shadowDistance = DefaultShadowDistance;
	}

	/// <summary>フレームワークの有効化時のイベント処理</summary>
	public virtual void OnEnable()
	{
		// EasyTouch フレームワークのイベントハンドラを設定
		EasyTouch.On_SwipeStart += HandleEasyTouchOn_SwipeStart;
		EasyTouch.On_SwipeEnd += HandleEasyTouchOn_SwipeEnd;
		EasyTouch.On_Swipe += HandleEasyTouchOn_Swipe;
		EasyTouch.On_PinchIn += HandleEasyTouchOn_PinchIn;
		EasyTouch.On_PinchOut += HandleEasyTouchOn_PinchOut;
		EasyTouch.On_TouchStart += HandleEasyTouchOn_TouchStart;
		EasyTouch.On_TouchUp += HandleEasyTouchOn_TouchUp;
		EasyTouch.On_SimpleTap += HandleOn_SimpleTap;
	}

	/// <summary>フレームワークの無効化時のイベント処理</summary>
	public virtual void OnDisable()
	{
		// EasyTouch フレームワークのイベントハンドラを設定解除
		EasyTouch.On_SwipeStart -= HandleEasyTouchOn_SwipeStart;
		// Each handler added in OnEnable is removed here, so repeated enable and disable cycles
		// never register one twice on the static events.
		EasyTouch.On_SwipeEnd -= HandleEasyTouchOn_SwipeEnd;
		EasyTouch.On_Swipe -= HandleEasyTouchOn_Swipe;
		EasyTouch.On_PinchIn -= HandleEasyTouchOn_PinchIn;
		EasyTouch.On_PinchOut -= HandleEasyTouchOn_PinchOut;
		EasyTouch.On_TouchStart -= HandleEasyTouchOn_TouchStart;
		EasyTouch.On_TouchUp -= HandleEasyTouchOn_TouchUp;
		EasyTouch.On_SimpleTap -= HandleOn_SimpleTap;
	}

	/// <summary>カメラ更新関数</summary>
	public virtual void Update()
	{
		// UpdatePosition runs after UpdateAutoZoom and may call ChangeZoom too, so during a timed
		// move its interpolated distance is the one left for the frame.
		UpdateAutoZoom(Time.deltaTime);
		UpdatePosition();
		// 慣性移動の移動処理
		// 慣性移動中はそれが優先され、１タッチ移動は行われない
		InertiaUpdate();
	}

	/// <summary>EasyTouchプロトコル処理ハンドラ</summary>
	/// <param name="gesture">Gesture.</param>
	public virtual void HandleOn_SimpleTap( Gesture gesture )
	{

	}

	/// <summary>EasyTouchプロトコル処理ハンドラ</summary>
	/// <param name="gesture">Gesture.</param>
	public virtual void HandleEasyTouchOn_TouchStart( Gesture gesture ) {
		// タッチ時に慣性をとめる
		inertiaStatus = InertiaStatus.Stop;
	}
	/// <summary>EasyTouchプロトコル処理ハンドラ</summary>
	/// <param name="gesture">Gesture.</param>
	public virtual void HandleEasyTouchOn_TouchUp( Gesture gesture ) {
		// Only a drag that went through Scroll (Accelerate) becomes inertia on release; a plain
		// tap leaves the status unchanged.
		if (inertiaStatus == InertiaStatus.Accelerate) {
			inertiaStatus = InertiaStatus.MoveStart;
		}
		//スワイプのみの移動を行わない
		if (isSwape) {
			isSwape = false;
			swipeStartPos = Vector3.zero;
		}
	}

	/// <summary>EasyTouchプロトコル処理ハンドラ</summary>
	/// <param name="gesture">Gesture.</param>
	public virtual void HandleEasyTouchOn_SwipeStart( Gesture gesture ) {
		// The ground point under the finger becomes the anchor that MoveParallel measures against.
		isSwape = true;
		swipeStartPos = ScreenPointToGroundPoint( gesture.position );
	}
	/// <summary>EasyTouchプロトコル処理ハンドラ</summary>
	/// <param name="gesture">Gesture.</param>
	public virtual void HandleEasyTouchOn_SwipeEnd( Gesture gesture ) {
		isSwape = false;
		swipeStartPos = Vector3.zero;
	}
	/// <summary>EasyTouchプロトコル処理ハンドラ</summary>
	/// <param name="gesture">Gesture.</param>
	public virtual void HandleEasyTouchOn_Swipe( Gesture gesture ) {
		// Sets the anchor on the first Swipe event if SwipeStart did not, or after TouchUp cleared
		// it.
		if (isSwape == false) {
			isSwape = true;
			swipeStartPos = ScreenPointToGroundPoint( gesture.position );
		}
	}

	/// <summary>EasyTouchプロトコル処理ハンドラ</summary>
	/// <param name="gesture">Gesture.</param>
	public virtual void HandleEasyTouchOn_PinchIn( Gesture gesture ) {
		// Pinch is ignored while input is blocked, while an auto zoom runs, or during a timed move
		// that has a completion callback; timed moves without a callback can be overridden.
		if (CanReceiveInput() == false || isAutoZoom || (canUpdatePosition && moveCompCallback != null))
		{
			return;
		}

		//ズーム範囲に入れる
		ChangeZoom(CameraDistance + gesture.deltaPinch);
		// The centre point is read before the camera moves, so re-placing the camera at the new
		// distance keeps the same ground point in the middle of the view.
		MoveForTarget( ScreenCenterGroundPoint ,0,null, true);


	}
	/// <summary>EasyTouchプロトコル処理ハンドラ</summary>
	/// <param name="gesture">Gesture.</param>
	public virtual void HandleEasyTouchOn_PinchOut( Gesture gesture ) {
		if (CanReceiveInput() == false || isAutoZoom || (canUpdatePosition && moveCompCallback != null))
		{
			return;
		}

		// Opposite sign from PinchIn: here the distance shrinks, moving the camera closer.
		ChangeZoom(CameraDistance - gesture.deltaPinch);
		MoveForTarget( ScreenCenterGroundPoint ,0,null, true);
	}

	/// <summary>カメラの慣性による移動処理</summary>
	protected void InertiaUpdate() {
		if (inertiaStatus == InertiaStatus.MoveStart) {
			inertiaStatus = InertiaStatus.Moving;
		}
		if (inertiaStatus == InertiaStatus.Moving) {
			// Inertia keeps applying the last drag displacement, scaled by CameraSpeedDown each
			// frame.
			Vector3 resultPosition = transform.localPosition - diffMovePower;
			transform.localPosition = ClipPosition(resultPosition);
			// Compared squared, so motion stops below a length of 0.1. A length of 4 decays as
			// 4*0.875^n and stops after about 28 frames; the decay is per frame, not per second.
			if (diffMovePower.sqrMagnitude > InertiaStopVol) {
				diffMovePower *= CameraSpeedDown;
			} else {
				inertiaStatus = InertiaStatus.Stop;
				diffMovePower = Vector3.zero;
			}
		}
	}

	/// <summary>カメラの向きを考慮して座標を変換</summary>
	/// <returns>変換したローカル座標を返す</returns>
	/// <param name="target">変換するワールド座標</param>
	protected Vector3 ConvWorldToLocal(Vector3 target)
	{
		// The -45° yaw is a constant here; it does not read CameraRotation.
		return Quaternion.Euler(0, -45, 0) * target;
	}

	/// <summary>移動入力によるスクロール</summary>
	/// <param name="gesture">Gesture.</param>
	protected void Scroll(Gesture gesture) {
		Vector3 pos = MoveParallel(gesture);
		transform.localPosition = ClipPosition(pos);
		// Marks that a drag happened so the next TouchUp can start inertia.
		inertiaStatus = InertiaStatus.Accelerate;
	}

	/// <summary>スワイプ位置に応じた座標を求める</summary>
	/// <returns>求めた座標を返す</returns>
	/// <param name="gesture">ジェスチャ情報</param>
	protected Vector3 MoveParallel(Gesture gesture) {
		Vector3 curPos = ScreenPointToGroundPoint( gesture.position );
		// Finger motion on the ground since the anchor; moving the camera by the opposite amount
		// keeps the anchored point under the finger.
		Vector3 diffWorldMove = curPos - swipeStartPos;

		//慣性移動量の更新
		diffWorldMove = ConvWorldToLocal(diffWorldMove);
		// The latest displacement is kept as the inertia velocity that InertiaUpdate applies after
		// release.
		diffMovePower = diffWorldMove;
		Vector3 ret = transform.localPosition - diffWorldMove;
		return ret;
	}

	/// <summary>ウィンドウ座標をMapの座標系に変換後移動可能な範囲に座標の修正を行う</summary>
	/// <returns>修正後の座標を返す</returns>
	/// <param name="position">移動する座標.</param>
	protected Vector3 ClipPosition(Vector3 position) {
		// 移動可能エリアを計算して補正後の座標を返す

		Rect region = (Rect)GetMovableRegion;

		// The region bounds the looked-at ground point, so the clamp is shifted by the offset.
		// With defaults, cameraOffset (-306,250,-306) becomes about (0,250,-433), so x stays in
		// 0..240 and z in about -433..-193.
		Vector3 offsetWorld = ConvWorldToLocal(cameraOffset);

		// Region x and y map to local x and z; the height (y) is never clamped.
		float clipedX = Mathf.Clamp(position.x,region.xMin + offsetWorld.x, region.xMax+ offsetWorld.x);
		float clipedZ = Mathf.Clamp(position.z,region.yMin + offsetWorld.z, region.yMax+ offsetWorld.z);

		//クリップ結果の格納
		position.x = clipedX;
		position.z = clipedZ;

		return  position;
	}

	/// <summary>タップボタン座標から【タッチ】か【オート移動】を判定</summary>
	/// <returns>true : 【オート移動】/ false : 【タッチ】</returns>
	/// <param name="gesture">ジェスチャー情報</param>
	/// <param name="rate">外枠の割合</param>
	/// <param name="pos">オート移動先座標</param>
	protected bool IsAutoScrollArea(Gesture gesture, float rate,Vector3 pos)
	{
		//渡された座標が表示範囲内かチェック
		Vector3 render = camera.WorldToViewportPoint(pos);

		//割合から座標を決める
		float x = (float)Screen.height * rate;
		// The border is sized from the screen height and converted to a width fraction, so both
		// margins have the same pixel size. At 1920x1080 and rate 0.1, it is 108 px: x outside
		// 0.056..0.944 or y outside 0.1..0.9 is true.
		float tmp = (x / (float)Screen.width);

		//rectInputの外側ならオートスクロールエリアと判定
		if(render.x > (1f - tmp) || render.x < tmp || render.y > (1f - rate) || render.y < rate)
		{
			return true;
		}
		return false;
	}

	/// <summary>自動スクロール処理</summary>
	protected virtual Vector3 MoveAutoScroll(Gesture gesture, float speed, bool isFlip = false) {
		// Returns a position without applying it; the step is the vector from the touched ground
		// point to the view centre, scaled by speed.
		Vector3 pos = ScreenPointToGroundPoint( gesture.position );

		//画面中央の座標求める
		Vector3 center = ScreenCenterGroundPoint;

		//地面上の移動量の測定
		Vector3 groundMove = (center - pos) * speed;

		// ZオフセットをY軸からZ座標に変換したので、ここで地面に着地するように調整
		groundMove.y = 0;

		// isFlip reverses the direction of the step.
		if (isFlip == true) {
			return transform.position - groundMove;
		} else {
			return transform.position + groundMove;
		}

	}

	/// <summary>タップしたスクリーン座標から地面に描画された時の座標を求める</summary>
	/// <returns>座標を返す</returns>
	/// <param name="point">スクリーン座標</param>
	protected Vector3 ScreenPointToGroundPoint( Vector2 point ) {
		// If the ray misses the ground, the result is Vector3.zero, which the pinch and swipe code
		// then treats as a real ground point.
		Ray ray = this.GetComponent<Camera>().ScreenPointToRay( point );

		float distance;
		if (GROUND_PLANE.Raycast(ray, out distance))
		{
			return ray.GetPoint(distance);
		}

		return Vector3.zero;
	}

	/// <summary>EasyTouchのタッチインジケータを出す</summary>
	/// <param name="touchPos">エフェクトを出すスクリーン座標</param>
	protected void ShowTouchEffect(Vector2 touchPos) {
		// The effect becomes a child of the UI root, placed in NGUI coordinates from
		// ScreenToNGUIScreen.
		GameObject effect = NGUITools.AddChild(uiRoot.gameObject,touchEffect);
		effect.transform.localPosition = ScreenToNGUIScreen( touchPos );
		SoundManager.Instance.PlaySE("Play_UI_TAP");

	}

	/// <summary>カメラが入力を受けてよいかどうか</summary>
	protected virtual bool CanReceiveInput()
	{
		// The base camera always accepts input; subclasses override this to block pinch zoom.
		return true;
	}


	/// <summary>拡大縮小処理</summary>
	/// <param name="elapsedTime">経過時間</param>
	private void UpdateAutoZoom(float elapsedTime)
	{
		// 「拡大縮小中フラグ」をチェック。拡大縮小中でないなら処理終了
		if (!isAutoZoom)
		{
			return;
		}

		// 経過時間を足して、目標の時間に達したかチェック
		autoZoomCounter += elapsedTime;
		// Caps the counter so the last frame lands exactly on the target. Example: zooming 500 to
		// 1000 over 2 s with 0.5 s elapsed gives rate 0.25 and distance 625.
		autoZoomCounter = autoZoomCounter > autoZoomSec ? autoZoomSec : autoZoomCounter;

		// 目的の時間に達していたらカメラ距離を目的の距離に
		if (autoZoomCounter >= autoZoomSec)
		{
			ChangeZoom(autoZoomTargetDistance);
		}
		else
		{
			// カメラの距離を再計算し、カメラに適用
			float diff = autoZoomTargetDistance - autoZoomStartDistance;
			float rate = autoZoomCounter / autoZoomSec;
			diff = diff * rate;

			ChangeZoom(autoZoomStartDistance + diff);
		}

		// 目的の時間に達しているなら、終了通知を呼ぶ
		if (autoZoomCounter < autoZoomSec)
		{
			return;
		}
		// Cleared before the callback runs.
		isAutoZoom = false;
		Action completeCallback = onAutoZoomComplete;
		onAutoZoomComplete = null;
		if (completeCallback != null)
		{
			// The callback is cleared before it runs so that it fires only once; isAutoZoom is
			// reset before the call, so a ZoomForTarget call made inside the callback starts a new zoom.
			completeCallback();
		}
	}

	/// <summary>StandardEaseement_IOS7 イージング</summary>
	/// <returns>移動量を返す</returns>
	/// <param name="t">現在時間</param>
	/// <param name="b">開始座標</param>
	/// <param name="c">移動距離</param>
	/// <param name="d">移動終了時間</param>
	private float CameraEase(float t, float b, float c, float d)
	{
		// t is normalized to 0..1 by t/=d; ts is its square and tc its cube.
		float ts=(float)(t/=d)*t;
		float tc=ts*t;

		// At t = 0 this returns b. At t = 1 the coefficients sum to about 1.00001, so it returns
		// about b + c. UpdatePosition passes b = 0 and c = 1 to get a rate.
		return b+c*(3.795f*tc*ts + -13.9325f*ts*ts + 20.38f*tc + -15.08999f*ts + 5.8475f*t);
	}

	/// <summary>カメラの座標修正</summary>
	private void UpdatePosition()
	{
		// カメラの座標が書き換え可能かのフラグをチェック
		if (!canUpdatePosition)
		{
			return;
		}

		// 開始から現在時間まで、経過時間を計算して、移動処理の経過時間を計算
		float time = (Time.realtimeSinceStartup - startTime) * 1000f;

		float movingTime = movingMSec;
		// Linear progress in milliseconds of real time. movingMSec is non-zero here, because both
		// callers set canUpdatePosition only on the non-zero path.
		float rate = time / movingTime;

		// 移動終了時間を経過していたら
		if (cameraEasing != null)
		{
			if (time > movingTime)
			{
				// Time is capped so the easing is evaluated no later than its end point.
				time = (float)movingTime;
			}
			rate = cameraEasing(time, 0f, 1f, movingTime);
		}
		// On completion the camera snaps exactly to the target, and the zoom goes to its exact
		// target.
		if (rate >= 1.0f)
		{
			// 目標値の座標をカメラに適用し、カメラの座標の中から書き換えフラグをOFF
			if (moveForTargetClip) {
				transform.localPosition = ClipPosition( ConvWorldToLocal(targetPosition) );
			} else {
				transform.position = targetPosition;
			}

			canUpdatePosition = false;
			ChangeZoom( autoZoomTargetDistance );
			// Cleared so the next move to the same target restarts the timer in MoveForTarget or
			// MoveAndZoomForTarget.
			prevTargetPosition = null;

			// 移動完了通知が設定されていたら、呼んで通知を消す
			if (moveCompCallback != null)
			{
				moveCompCallback();
				moveCompCallback = null;
			}
			cameraEasing = null;
		}
		else
		{
			// 移動の割合から、座標を計算。カメラに適用
			Vector3 pos = (targetPosition - startPosition) * rate + startPosition;

			// The zoom advances at the same rate as the position. For a plain MoveForTarget with
			// no auto zoom, the start and target distances are equal, so the distance stays put.
			ChangeZoom(((autoZoomTargetDistance - autoZoomStartDistance) * rate + autoZoomStartDistance) );
			if (moveForTargetClip) {
				transform.localPosition = ClipPosition( ConvWorldToLocal( pos ) );
			} else {
				transform.position = pos;
			}
		}
	}
}
