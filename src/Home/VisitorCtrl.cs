/*
 * Controls a visiting character's movement as timed modes registered with MoveCtrl. The normal
 * loop paths to a random spot and then picks Harvest, Greeting or Wait. Harvest leads to carrying
 * a load to the town center and fading out, while Greeting and Wait lead back to walking.
 * VisitorObject steers it from outside: a tap holds it in EverWait, and SearchStart shows an
 * effect for three seconds before sending it to a random border point to fade out. The static
 * mainCamera is used to turn the visitor toward the view.
 */
using UnityEngine;
using Sisters;
using DataModel;
using UIDialog;
using Daughters;

namespace Home {
	public class VisitorCtrl : MoveCtrl {
		/// <summary>
		/// World units per second, half the carpenter's speed.
		/// </summary>
		private float moveSpeed = 4.0f;

		public enum Mode {
			GoTarget,
			Harvest,
			Greeting,
			Wait,
			Carry,
			EverWait,
			SearchStart,
			SearchMove,
			Leave,
			UpdatePath,
		}

		DataModel.IBuilding targetBuilding;
		private VisitorObject visitorObject;
		private UIWidget headIconWidget;
		private GameObject headIconObject;
		Vector3 targetPos;
		/// <summary>
		/// Per-frame displacement applied by ExecLeave; it is set only when ExecSearchMove arrives.
		/// </summary>
		Vector3 targetDir;
		private float waitTime;
		/// <summary>
		/// Supplied by SearchStart and invoked then cleared in InitSearchMove.
		/// </summary>
		private System.Action searchCompCallback;
		/// <summary>
		/// Static, so all visitors share it; each Awake looks it up again by the name "Main
		/// Camera".
		/// </summary>
		private static Camera mainCamera;

		protected override void Awake() {
			base.Awake();
			this.SetMode ((int)Mode.GoTarget, this.InitGoTarget, this.ExecGoTarget, null);
			this.SetMode ((int)Mode.Harvest, this.InitHarvest, this.ExecHarvest, null);
			this.SetMode ((int)Mode.Greeting, this.InitGreeting, this.ExecGreeting, null);
			this.SetMode ((int)Mode.Wait, this.InitWait, this.ExecWait, null);
			this.SetMode ((int)Mode.Carry, this.InitCarry, this.ExecCarry, null);
			this.SetMode ((int)Mode.EverWait, this.InitEverWait, this.ExecEverWait, null);
			this.SetMode ((int)Mode.SearchStart, this.InitSearchStart, this.ExecSearchStart, null);
			this.SetMode ((int)Mode.SearchMove, this.InitSearchMove, this.ExecSearchMove, null);
			this.SetMode ((int)Mode.Leave, this.InitLeave, this.ExecLeave, null);
			// UpdatePath mode reuses ExecGoTarget, although the UpdatePath method below re-plans
			// without switching to it.
			this.SetMode ((int)Mode.UpdatePath, this.InitUpdatePath, this.ExecGoTarget, null);

			mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

			// Spawns at a random target position, which is where the first GoTarget plans from.
			this.baseObject.CachedTransform.localPosition = Util.GetRandomTargetPos();
			// VisitorObject.Create adds VisitorObject before this component, so it is found here
			// when AddComponent runs Awake.
			this.visitorObject = baseObject.GetComponent<VisitorObject>();
		}

		protected override void Start() {
			base.Start();
		}

		protected override void Update() {
			base.Update();
		}

		protected override void ShutDown() {
			base.ShutDown();
		}

		public override void UpdatePath() {
			// Runs the init step directly without changing mode, so whichever Exec is active
			// (GoTarget, Carry or SearchMove) follows a new path to the unchanged targetPos.
			InitUpdatePath();
		}

		public void LinkTargetBuilding(DataModel.IBuilding linkObj) {
			this.targetBuilding = linkObj;
		}

		/// <summary>
		/// The callback fires once, when the three-second search effect ends and the walk toward
		/// the border begins.
		/// </summary>
		public void SearchStart(System.Action callback) {
			this.searchCompCallback = callback;
			Change((int)Mode.SearchStart);
		}

		#region ターゲットへ向かう
		private void InitGoTarget() {
			Vector3 curPos = this.baseObject.CachedTransform.position;
			this.targetPos = Util.GetRandomTargetPos();
			this.path.StartPath(curPos, targetPos, this.seeker);
			this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(this.targetPos - curPos);
			this.baseObject.GetComponent<MoveObject>().SetMotionWalk();
		}

		private void ExecGoTarget() {
			Vector3 curTargetPos = this.path.GetCurrentTargetPosition(this.baseObject.CachedTransform.localPosition, 1f);

			float speed = moveSpeed * Time.deltaTime;
			Vector3 speedXZ = speed * Vector3.Normalize(curTargetPos - this.baseObject.CachedTransform.localPosition);
			this.baseObject.CachedTransform.localPosition += speedXZ;

			var lookPos = curTargetPos - this.baseObject.CachedTransform.localPosition;
			if (lookPos.sqrMagnitude > 0.0f) {
				this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(lookPos);
			}

			// 目標に到着した場合は、次の処理へ移る
			if (this.path.IsDeadEnd(this.baseObject.CachedTransform.localPosition, 1f)) {
				// Unity's integer Random.Range excludes the maximum, so Range(1, 4) yields Harvest
				// (1), Greeting (2) or Wait (3) and never Carry.
				Change(UnityEngine.Random.Range((int)Mode.Harvest, (int)Mode.Carry));
			}
		}
		#endregion

		#region 経路を更新する
		private void InitUpdatePath() {
			Vector3 curPos = this.baseObject.CachedTransform.position;

			this.path.StartPath(curPos, targetPos, this.seeker);
			this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(targetPos - curPos);
			this.baseObject.GetComponent<MoveObject>().SetMotionWalk();
		}
		#endregion

		#region 収穫
		private void InitHarvest() {
			// Harvest lasts 2–4 seconds and always moves on to Carry.
			this.waitTime = Random.Range(2f, 4f);
			this.baseObject.GetComponent<MoveObject>().SetMotionHarvest();
		}

		private void ExecHarvest() {
			this.waitTime -= Time.deltaTime;
			if (this.waitTime <= 0.0f) {
				Change((int)Mode.Carry);
			}
		}
		#endregion

		#region 挨拶
		private void InitGreeting() {
			this.waitTime = Random.Range(2f, 4f);
			this.baseObject.GetComponent<MoveObject>().SetMotionGreeting();
			// Takes the camera's x and z with the visitor's own y, so the turn stays horizontal.
			Vector3 targetLookPos = new Vector3 (mainCamera.transform.position.x, this.baseObject.CachedTransform.localPosition.y, mainCamera.transform.position.z);
			this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(targetLookPos - this.baseObject.CachedTransform.localPosition);
		}

		private void ExecGreeting() {
			this.waitTime -= Time.deltaTime;
			if (this.waitTime <= 0.0f) {
				Change((int)Mode.Wait);
			}
		}

		private void InitWait() {
			// Fixed 1-second idle before a new random target is chosen.
			this.waitTime = 1f;
			this.baseObject.GetComponent<MoveObject>().SetMotionIdle();
		}

		private void ExecWait() {
			this.waitTime -= Time.deltaTime;
			if (this.waitTime <= 0.0f) {
				Change((int)Mode.GoTarget);
			}
		}
		#endregion

		#region 荷物を運ぶ
		private void InitCarry() {
			Vector3 curPos = this.baseObject.CachedTransform.position;
			// This local shadows the field, so the carry destination is near the town center
			// rather than the linked building.
			var targetBuilding = Util.SearchTownCenter();
			Vector3 targetBasePos = Util.ConvTileToWorldPos(targetBuilding.X, targetBuilding.Y);
			// Picks a random point in a 30 × 30 square from the town center's tile corner; a base
			// at (0, 0, 0) gives x and z each in 0–30.
			this.targetPos.x = Random.Range(targetBasePos.x, targetBasePos.x + 30f);
			this.targetPos.y = 0;
			this.targetPos.z = Random.Range(targetBasePos.z, targetBasePos.z + 30f);

			this.path.StartPath(curPos, targetPos, this.seeker);
			this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(this.targetPos - curPos);
			this.baseObject.GetComponent<MoveObject>().SetMotionCarring();
		}

		private void ExecCarry() {
			Vector3 curTargetPos = this.path.GetCurrentTargetPosition(this.baseObject.CachedTransform.localPosition, 1f);

			float speed = moveSpeed * Time.deltaTime;
			Vector3 speedXZ = speed * Vector3.Normalize(curTargetPos - this.baseObject.CachedTransform.localPosition);
			this.baseObject.CachedTransform.localPosition += speedXZ;
			var lookPos = curTargetPos - this.baseObject.CachedTransform.localPosition;
			if (lookPos.sqrMagnitude > 0.0f) {
				this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(lookPos);
			}

			// 目標に到着した場合は、次の処理へ移る
			if (this.path.IsDeadEnd(this.baseObject.CachedTransform.localPosition, 1f)) {
				// Carry ends the visitor's cycle, because Leave fades it out and shuts it down.
				Change((int)Mode.Leave);
			}
		}
		#endregion

		#region その場に残る
		// （徘徊させるとその場所では会えなくなってしまうので）
		private void InitEverWait() {
			this.baseObject.GetComponent<MoveObject>().SetMotionIdle();
			Vector3 targetLookPos = new Vector3 (mainCamera.transform.position.x, this.baseObject.CachedTransform.localPosition.y, mainCamera.transform.position.z);
			this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(targetLookPos - this.baseObject.CachedTransform.localPosition);
		}

		/// <summary>
		/// Does nothing each frame; the visitor stays put until VisitorObject changes the mode
		/// after its dialog closes.
		/// </summary>
		private void ExecEverWait() {
		}
		#endregion

		#region 探索へ向かう
		private void InitSearchStart() {
			// 探索開始エフェクトを表示させる
			this.headIconObject = ResourceManager.Spawn("Movies/NGUI_eff/TownText/tt005/tt005_prefab",
				NGUIToolsAOE.GetUIRoot().transform, CategoryEnum.Default);
			this.headIconWidget = this.headIconObject.GetComponent<UIWidget>() as UIWidget;
			Utility.SetLayerRecursively(gameObject, LayerConst.Character);
			// Anchors the effect to VisitorObject's CenterPointObj, and ExecSearchStart re-anchors
			// it each frame so it follows the visitor.
			NGUIToolsAOE.SetWidgetAnchorsToGameObject(headIconWidget, this.visitorObject.CenterPointObj, 0);

			// Three seconds of effect before the visitor sets off.
			this.waitTime = 3;
		}

		private void ExecSearchStart() {
			if (this.headIconObject) {
				NGUIToolsAOE.SetWidgetAnchorsToGameObject(headIconWidget, this.visitorObject.CenterPointObj, 0);
			}

			this.waitTime -= Time.deltaTime;
			if (this.waitTime <= 0.0f) {
				Change((int)Mode.SearchMove);

				// エフェクトを非表示にする
				ResourceManager.Unspawn(this.headIconObject);
				this.headIconObject = null;
				this.headIconWidget = null;
			}
		}

		private void InitSearchMove() {
			Vector3 curPos = this.baseObject.CachedTransform.position;
			// The destination is a random border position, so the visitor walks toward the map
			// edge.
			targetPos = Util.GetRandomBorderPos();
			this.path.StartPath(curPos, targetPos, this.seeker);
			this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(targetPos - curPos);
			this.baseObject.GetComponent<MoveObject>().SetMotionWalk();
			if (this.searchCompCallback != null) {
        this.searchCompCallback();
        // Cleared after the call, so entering SearchMove again does not fire it a second time.
        this.searchCompCallback = null;
			}
		}

		private void ExecSearchMove() {
			Vector3 curTargetPos = this.path.GetCurrentTargetPosition(this.baseObject.CachedTransform.localPosition, 1f);

			float speed = moveSpeed * Time.deltaTime;
			Vector3 speedXZ = speed * Vector3.Normalize(curTargetPos - this.baseObject.CachedTransform.localPosition);
			this.baseObject.CachedTransform.localPosition += speedXZ;

			var lookPos = curTargetPos - this.baseObject.CachedTransform.localPosition;
			if (lookPos.sqrMagnitude > 0.0f) {
				this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(lookPos);
			}

			// 目標に到着した場合は、次の処理へ移る
			if (this.path.IsDeadEnd(this.baseObject.CachedTransform.localPosition, 1f)) {
				// Keeps the last frame's step as the exit direction; ExecLeave applies it each
				// frame, so the visitor keeps moving the same way while fading.
				this.targetDir = speedXZ;
				Change((int)Mode.Leave);
			}

		}
		#endregion

		protected override void InitLeave() {
			// Fades over three seconds, instead of the carpenter's 0.5.
			this.leaveTime = 3f;
			this.baseObject.ChangeAlphaDiffuseShader();
		}

		private void ExecLeave() {
			this.leaveTime -= Time.deltaTime;
			if (this.leaveTime <= 0.0f) {
				// ShutDown runs on the first frame the timer reaches zero, and the position update
				// below still runs that frame.
				ShutDown();
			} else {
				// Alpha follows the remaining seconds, dropping from 3 toward 0.
				this.baseObject.SetAlpha(this.leaveTime);
			}

			this.baseObject.CachedTransform.localPosition += this.targetDir;
			this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(this.targetDir);
		}
	}
}
