/*
 * Keeps a battle unit's thumbnail widget on the GUI layer near its model, pinning it to the screen
 * edge when the model leaves the visible area. Fetch projects the model's centre through the main
 * camera, picks a viewport point, converts it with the GUI camera and stores it through Position,
 * which also refreshes the root-local position and the world bounds. The screen-margin rates, the
 * thumbnail lift, and the camera and root caches are static and shared by every agent. They are
 * computed once by SetConstants from the first widget that gets through it, and reset by Dispose.
 * GetMovePoint then eases the real transform toward the stored target.
 */
using System;
using UnityEngine;
using BattleModel;

namespace Battle.UI
{
	/// <summary>
	/// Each instance wraps one thumbnail and the model it follows; the edge region found by the
	/// last Fetch is kept in area for CheckArea.
	/// </summary>
	public class ThumbAvoidanceAgent
	{
		[Flags]
		public enum PriorityArea
		{
			Undefine    = 0,
			InScreen    = 1<<1,

			TopLeft     = 1<<2,
			TopRight    = 1<<3,

			BottomLeft  = 1<<4,
			BottomRight = 1<<5,

			LeftTop     = 1<<6,
			LeftBottom  = 1<<7,

			RightTop    = 1<<8,
			RightBottom = 1<<9,

			Top         = TopLeft | TopRight,
			Bottom      = BottomLeft | BottomRight,
			Left        = LeftTop | LeftBottom,
			Right       = RightTop | RightBottom,

			LeftRight   = Left | Right,
			TopBottom   = Top | Bottom,
		};

		/// <summary>
		/// Pixel lift applied above the model; SetConstants converts it into
		/// OffsetThumbnailViewpointY in viewport units.
		/// </summary>
		private const int OFFSET_THUMBNAIL_Y = 92; // ユニットのサムネイルが画面外に来るとき、コマンド数分のオフセットもかけなければならない
		private const float ThresholdOfDinamicMove = 10000.0f;
		private const float MinThresholdOfDinamicMove = 9.0f;

		/// <summary>
		/// Shared counter handing out ids in creation order; Dispose sets it back to zero.
		/// </summary>
		private static int incrementCount = 0;
		private int id;
		public int ID {
			get { return this.id; }
		}

		// マルチスレッド非対応
		private GameObject cachedGameObject;
		private Transform  cachedTransform;
		private UIWidget  cachedWidget;

		private BattleUIThumbBase target;
		public BattleUIThumbBase Target {
			get { return this.target; }
		}

		private BattleBasicModel model;

		/// <summary>
		/// Target position relative to the UI root, kept in step with position and bounds by both
		/// setters.
		/// </summary>
		private Vector3 localPosition;
		public Vector3 LocalPosition
		{
			get{ return this.localPosition; }
			set
			{
				this.localPosition = value;
				this.position      = this.rootTransform.TransformPoint(this.localPosition);
				this.bounds        = this.CalcBounds(localPosition).Value;
			}
		}

		private Vector3 position;
		public Vector3 Position
		{
			get{ return this.position; }
			set
			{
				this.position      = value;
				this.localPosition = this.rootTransform.InverseTransformPoint(this.position);
				this.bounds        = this.CalcBounds(localPosition).Value;
			}
		}

		private Vector3 modelViewportPosition;
		public Vector3 ModelViewportPosition {
			get { return this.modelViewportPosition; }
		}

		private Bounds bounds;
		public Bounds PostionBounds {
			get { return this.bounds; }
		}

		public UIWidget Widget
		{
			// Widgetはマルチスレッドを想定していない
			get{ 
				if(this.cachedWidget == null) {
					this.cachedWidget = this.cachedGameObject.GetComponent<UIWidget>();
				}
				return this.cachedWidget;
			}
		}

		private PriorityArea area;

		/// <summary>
		/// Viewport range allowed for the thumbnail centre when pinned to an edge; a zero
		/// offsetMaxRate means SetConstants has not filled these yet.
		/// </summary>
		private static Vector2 offsetMaxRate = Vector2.zero;
		private static Vector2 offsetMinRate = Vector2.zero;

		/// <summary>
		/// Viewport box that decides whether the model counts as on screen; it is narrower than the
		/// edge range.
		/// </summary>
		private static Vector2 modelScreenOutJudgeMaxRate = Vector2.zero;
		private static Vector2 modelScreenOutJudgeMinRate = Vector2.zero;

		private static float OffsetThumbnailViewpointY = 0;

		private static BattleCamera cachedBattleCamera;

		private static Camera cachedMainCamera;
		private static Transform cachedRootTransform;

		private BattleCamera battleCamera
		{
			get {
				if(cachedBattleCamera == null) {
					cachedBattleCamera = mainCamera.GetComponent<BattleCamera>();
				}
				return cachedBattleCamera;
			}
		}

		private Camera mainCamera // マルチスレッド非対応
		{
			get{ return cachedMainCamera ?? (cachedMainCamera = Camera.main); }
		}

		private Transform rootTransform
		{
			get{ return cachedRootTransform ?? (cachedRootTransform = UISceneManager.Instance.Root.transform); }
		}

		public bool IsSelect
		{
			get{
				return this.target.CurrentDisplayMode == BattleUIThumbBase.DisplayMode.Extended;
			}
		}

		#region アニメーション関連
		public bool IgnoreOverlap
		{
			get{
				return !this.target.isShowThumb;
			}
		}

		private bool isNeedShowOutOfScreen
		{
			get{
				return this.target.isShowThumb;
			}
		}

		private bool isNeedAnimMove
		{
			get{
				return BattleCtrl.Instance!= null && BattleCtrl.Instance.IsBattle && target.isShowThumb;
			}
		}

		private bool isOverMinThreshold
		{
			get{
				// Squared distance, so 9 means the thumbnail lags its target by more than 3 local
				// units.
				return (this.LocalPosition - this.cachedTransform.localPosition).sqrMagnitude > MinThresholdOfDinamicMove;
			}
		}
		#endregion

		public ThumbAvoidanceAgent (BattleUIThumbBase target, BattleBasicModel model)
		{
			this.target = target;
			this.model = model;
			this.cachedGameObject = target.gameObject;
			this.cachedTransform  = target.transform;
			this.id = incrementCount;
			incrementCount++;

			// When a camera, the root or the widget is not ready yet, the agent keeps default
			// positions until a later Fetch succeeds.
			if(this.SetConstants()) {
				if(Widget.panel == null)
					Widget.CreatePanel();
				
				this.Fetch();
				// Snaps straight to the target so the first GetMovePoint does not ease in from the
				// prefab's position.
				this.cachedTransform.position = this.position;
			}
		}
			
		/// <summary>
		/// Clears the shared caches so the next agent recomputes them for the current cameras and
		/// screen.
		/// </summary>
		public static void Dispose()
		{
			offsetMaxRate  = Vector2.zero;
			offsetMinRate  = Vector2.zero;
			modelScreenOutJudgeMaxRate = Vector2.zero;
			modelScreenOutJudgeMinRate = Vector2.zero;
			OffsetThumbnailViewpointY = 0;
			cachedBattleCamera = null;
			cachedMainCamera = null;
			cachedRootTransform = null;
			incrementCount = 0;
		}

		/// <summary>
		/// While the battle runs and the thumbnail is shown, a moving camera gives a point halfway
		/// to the target. Otherwise the point moves 5 percent of the way once the gap passes the
		/// threshold, so current x 0 and target x 100 give 5. In every other case the target is
		/// returned as is.
		/// </summary>
		public Vector3 GetMovePoint()
		{
			Vector3 GetPerformancePoint = this.position;
			if(this.isNeedAnimMove) {
				if(this.battleCamera.IsCameraMoving)
					GetPerformancePoint = this.cachedTransform.position * 0.5f + this.position * 0.5f;
				else if(this.isOverMinThreshold)
					GetPerformancePoint = this.cachedTransform.position * 0.95f + this.position * 0.05f;
			}
			return GetPerformancePoint;
		}

		public void Fetch()
		{
			if(!this.SetConstants()) return;

			// Viewport coordinates run from 0 to 1, with (0.5, 0.5) at the centre.
			var modelPos = this.GetModelPositionAsViewpoint();

			this.modelViewportPosition = modelPos - new Vector3(0.5f, 0.5f);

			// The two tests split the viewport along two diagonals into top, left, right and
			// bottom wedges. For example, with x 0.1, y 0.5 and maxY 0.9, cond1 is true (0.09 <=
			// 0.5) and cond2 is false (0.81 > 0.5), which gives the left edge.
			var cond1 = modelPos.x * offsetMaxRate.y <= modelPos.y;
			var cond2 = (1.0f - modelPos.x) * offsetMaxRate.y <= modelPos.y;
			var inScreen = this.IsBetween(modelPos.x, modelScreenOutJudgeMinRate.x, modelScreenOutJudgeMaxRate.x)
				&& this.IsBetween(modelPos.y, modelScreenOutJudgeMinRate.y, modelScreenOutJudgeMaxRate.y);

			var camera = BattleCtrl.Instance.GuiCamera;

			if(this.isNeedShowOutOfScreen) {
				if(inScreen) {
					modelPos.y += OffsetThumbnailViewpointY;
					modelPos.z  = 0;
					this.Position = camera.ViewportToWorldPoint(modelPos); // 必ずModel位置より上に来る
				} else if(cond1 == cond2) {
					if(cond1)
						modelPos.y = offsetMaxRate.y;
					else
						modelPos.y = offsetMinRate.y;
					modelPos.x = Mathf.Clamp(modelPos.x, offsetMinRate.x, offsetMaxRate.x);
					modelPos.z  = 0;
					this.Position = camera.ViewportToWorldPoint(modelPos);
				} else if(cond1 != cond2) {
					if(cond1)
						modelPos.x = offsetMinRate.x;
					else
						modelPos.x = offsetMaxRate.x;
					modelPos.y = Mathf.Clamp(modelPos.y, offsetMinRate.y, offsetMaxRate.y);
					modelPos.z  = 0;
					this.Position = camera.ViewportToWorldPoint(modelPos);
				}
			} else {
				modelPos.y += OffsetThumbnailViewpointY;
				modelPos.z  = 0;
				this.Position = camera.ViewportToWorldPoint(modelPos); // 必ずModel位置より上に来る
			}

			// FetchArea receives the adjusted point, so it classifies the thumbnail's placement
			// rather than the raw model position.
			this.FetchArea(modelPos, cond1, cond2, inScreen);
		}

		public bool IsInScreenLimit(Vector3 localPosition)
		{
			Camera guiCamera = UICamera.currentCamera;
			// The local point is mapped through the thumbnail's own transform, not the UI root,
			// before the viewport test against the edge range.
			var vpos = guiCamera.WorldToViewportPoint(this.cachedTransform.TransformPoint(localPosition));
			bool result = 
				this.IsBetween(vpos.x, offsetMinRate.x, offsetMaxRate.x)
				&& this.IsBetween(vpos.y, offsetMinRate.y, offsetMaxRate.y);

			return result;
		}

		public bool CheckArea(PriorityArea check)
		{
			// Any shared bit counts, so CheckArea(Top) holds for both TopLeft and TopRight.
			return (this.area & check) != PriorityArea.Undefine;
		}

		public Bounds? CalcBounds(Vector3 lpos)
		{
			if(this.rootTransform == null) {
				return null;
			}

			var pivotOffset = this.Widget.pivotOffset;

			// pivotOffset is a 0 to 1 fraction of the size: pivot 0.5, width 100 and x 0 give left
			// -50 and right 50.
			float left   = lpos.x - pivotOffset.x * this.Widget.width;
			float bottom = lpos.y - pivotOffset.y * this.Widget.height;
			float right  = left   + this.Widget.width;
			float top    = bottom + this.Widget.height;

			var localVertexs = new Vector3[]{
				new Vector3(left, bottom), // leftBottom
				new Vector3(left, top),    // leftTop
				new Vector3(right, top),   // rightTop
				new Vector3(right, bottom),// rightBottom
			};

			var localToWorld = this.rootTransform.localToWorldMatrix;
			// Starts from one corner and grows to hold the other three, which gives an
			// axis-aligned world box even if the root is rotated or scaled.
			var bounds = new Bounds(localToWorld.MultiplyPoint3x4(localVertexs[0]), Vector3.zero);
			for (int i = 1; i < 4; ++i) {
				bounds.Encapsulate(localToWorld.MultiplyPoint3x4(localVertexs[i]));
			}

			return bounds;
		}

		private bool SetConstants()
		{
			var guiCamera = BattleCtrl.Instance.GuiCamera;
			if(UISceneManager.Instance.Root == null || this.mainCamera == null || guiCamera == null || this.battleCamera == null || this.Widget == null)
				return false;

			// Runs only for the first agent after start-up or Dispose, so all later agents reuse
			// margins sized from that agent's widget.
			if(offsetMaxRate == Vector2.zero) {
				var guiRoot = NGUIToolsAOE.GetUIRootComponent();

				// （ただしOFFSET_THUMBNAIL_Yのみピーク位置.yの値を返し、ビューポート座標上に来るようオフセットされる）
				var vpos = new Vector3(0, ThumbAvoidanceAgent.OFFSET_THUMBNAIL_Y/guiRoot.pixelSizeAdjustment, 0);
				OffsetThumbnailViewpointY = guiCamera.ScreenToViewportPoint(vpos).y;

				// （最大x位置:幅の半分＋右マージン、最小x位置：幅の半分＋左マージン、中央値：押される少し前＋見易さの為の上マージン）
				// 最大yスクリーンサイズ－（高さ＋左下原点位置への補正＋見易さの為の上マージン）
				vpos = new Vector3( guiCamera.pixelWidth-(this.Widget.width*0.5f+16)/guiRoot.pixelSizeAdjustment, guiCamera.pixelHeight - (this.Widget.height*0.5f+58)/guiRoot.pixelSizeAdjustment);
				offsetMaxRate = (Vector2)guiCamera.ScreenToViewportPoint(vpos);
				vpos = new Vector3( (this.Widget.width*0.5f+16)/guiRoot.pixelSizeAdjustment, (this.Widget.height*0.5f+16)/guiRoot.pixelSizeAdjustment);
				offsetMinRate = (Vector2)guiCamera.ScreenToViewportPoint(vpos);

				vpos = new Vector3( guiCamera.pixelWidth-(this.Widget.width+16)/guiRoot.pixelSizeAdjustment,
									guiCamera.pixelHeight - (this.Widget.height+48+ThumbAvoidanceAgent.OFFSET_THUMBNAIL_Y)/guiRoot.pixelSizeAdjustment);
				modelScreenOutJudgeMaxRate = (Vector2)guiCamera.ScreenToViewportPoint(vpos);

				vpos = new Vector3( (this.Widget.width+16)/guiRoot.pixelSizeAdjustment, 0);
				modelScreenOutJudgeMinRate = (Vector2)guiCamera.ScreenToViewportPoint(vpos);
			}

			return true;
		}

		private Vector3 GetModelPositionAsViewpoint()
		{
			var screenPosition = this.mainCamera.WorldToViewportPoint(model.CenterPosition);
			// A negative z means the model is behind the camera; negating mirrors x and y so the
			// point falls on the opposite side.
			if(screenPosition.z < 0)
				screenPosition = -screenPosition;
			return screenPosition;
		}

		// 視点座標原点は画面の中心
		private void FetchArea(Vector3 vieportPos, bool cond1, bool cond2, bool inScreen)
		{
			this.area = PriorityArea.Undefine;
			// Moves the origin to the screen centre, so the sign of x or y picks the half within
			// each wedge.
			vieportPos -= new Vector3(0.5f, 0.5f);

			if(cond1) {
				if(cond2) {
					if(vieportPos.x > 0)
						this.area |= PriorityArea.TopRight;
					else
						this.area |= PriorityArea.TopLeft;
				} else {
					if(vieportPos.y > 0)
						this.area |= PriorityArea.LeftTop;
					else
						this.area |= PriorityArea.LeftBottom;
				}
			} else {
				if(cond2) {
					if(vieportPos.y > 0)
						this.area |= PriorityArea.RightTop;
					else
						this.area |= PriorityArea.RightBottom;
				} else {
					if(vieportPos.x > 0)
						this.area |= PriorityArea.BottomRight;
					else
						this.area |= PriorityArea.BottomLeft;
				}
			}

			if(inScreen)
				this.area |= PriorityArea.InScreen;
		}

		private bool IsBetween(float value, float min, float max)
		{
			// Both ends are inclusive.
			return min <= value && value <= max;
		}
	}
}
