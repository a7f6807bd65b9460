/*
 * Drives a worker character tied to one building through modes registered with the base MoveCtrl.
 * It first paths to a random spot near the building. After that it loops between waiting 2–4
 * seconds while facing the building's center and walking straight to another nearby spot.
 * LinkTargetBuilding must run before any of these modes or before SetStartPosition's default case.
 * Each frame, Update moves the carpenter to Leave once the linked building's status is neither
 * AVAILABLE nor RAISING_LEVEL.
 */
using UnityEngine;
using DataModel;
using Daughters;
using Sisters;
using UIDialog;

namespace Home {
	public class CarpenterCtrl : MoveCtrl {
		/// <summary>
		/// World units per second; at 60 frames per second one frame moves about 0.13 units.
		/// </summary>
		private float moveSpeed = 8.0f;

		public enum Mode {
			GoTarget,
			Wander,
			Wait,
			Leave,
			UpdatePath,
		}

		/// <summary>
		/// Set by LinkTargetBuilding. A null value skips the status check in Update, but the
		/// GoTarget, Wander and Wait init methods read its X and Y.
		/// </summary>
		DataModel.IBuilding targetBuilding;
		private WorkerObject workerObject;

		// ターゲットの場所
		private Vector3 targetPos;

		// 待ち時間
		private float waitTime;

		protected override void Awake() {
			base.Awake();
			// UpdatePath mode reuses ExecGoTarget, so after re-planning the carpenter still ends
			// in Wait on arrival. Leave has no Exec step here.
			this.SetMode ((int)Mode.GoTarget, this.InitGoTarget, this.ExecGoTarget, null);
			this.SetMode ((int)Mode.Wander, this.InitWander, this.ExecWander, null);
			this.SetMode ((int)Mode.Wait, this.InitWait, this.ExecWait, null);
			this.SetMode ((int)Mode.Leave, this.InitLeave, null, null);
			this.SetMode ((int)Mode.UpdatePath, this.InitUpdatePath, this.ExecGoTarget, null);

			// Inherited leave duration, set to 0.5 seconds; VisitorCtrl sets its own value in
			// InitLeave instead.
			this.leaveTime = 0.5f;
		}

		protected override void Start() {
			base.Start();
		}

		protected override void Update() {
			base.Update();

			// 建物がない場合は消滅させる
			if(!IsMode((int)Mode.Leave) && targetBuilding != null && targetBuilding.Status != BuildingStatus.AVAILABLE && targetBuilding.Status != BuildingStatus.RAISING_LEVEL) {
				// The IsMode guard makes the switch happen once instead of re-entering Leave on
				// every later frame.
				Change((int)Mode.Leave, true);
			}
		}

		public override void UpdatePath() {
			// targetPos is kept, so the path is recomputed toward the same spot rather than a new
			// random one.
			Change((int)Mode.UpdatePath, true);
		}

		public void LinkTargetBuilding(DataModel.IBuilding linkObj) {
			this.targetBuilding = linkObj;
		}

		/// <summary>
		/// True only when a building is linked and its BuildingId matches that of buildData; an
		/// unlinked carpenter gives false.
		/// </summary>
		public bool CheckTargetBuilding(DataModel.IBuilding buildData) {
			if (targetBuilding == null) {
				return false;
			}

			if (targetBuilding.BuildingId != buildData.BuildingId) {
				return false;
			}

			return true;
		}

		public void SetStartPosition(int startPosIndex) {
			// TownCenterの位置から右下へずらす
			var townCenter = Util.SearchTownCenter();
			var townCenterPos = Util.ConvTileToWorldPos(townCenter.X, townCenter.Y);
			int townCenterSize = Model.Instance.D.City.GetBuildingSize(townCenter.BuildingClassId);
			Vector3 startPos;
			startPos = townCenterPos;
			// Indexes 1–3 offset the town center by 10 × its building size. With size 3, index 1
			// adds 30 to x, index 2 adds 30 to z and index 3 adds both. Any other index, 0
			// included, uses the linked building's tile.
			switch (startPosIndex) {
			case 1: // 右へ10マスずらす
				startPos.x = startPos.x + 10 * townCenterSize;
				break;
			case 2: // 下へ10マスずらす
				startPos.z = startPos.z + 10 * townCenterSize;
				break;
			case 3:  // 右下へ10マスずらす
				startPos.x = startPos.x + 10 * townCenterSize;
				startPos.z = startPos.z + 10 * townCenterSize;
				break;
			default: // 生成されたときにいるポジション
				startPos = Util.ConvTileToWorldPos(this.targetBuilding.X, this.targetBuilding.Y);
				break;
			}

			this.baseObject.CachedTransform.localPosition = startPos;
		}

		#region ターゲットへ向かう
		private void InitGoTarget() {
			Vector3 curPos = this.baseObject.CachedTransform.position;
			Vector3 targetBasePos = Util.ConvTileToWorldPos(this.targetBuilding.X, this.targetBuilding.Y);
			// Picks a point in the 20 × 20 square whose low corner is the building tile. A base of
			// (100, 0, 50) gives x in 100–120 and z in 50–70, with y flattened to 0.
			this.targetPos.x = Random.Range(targetBasePos.x, targetBasePos.x + 20f);
			this.targetPos.y = 0;
			this.targetPos.z = Random.Range(targetBasePos.z, targetBasePos.z + 20f);
			this.path.StartPath(curPos, targetPos, this.seeker);
			this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(this.targetPos - curPos);
			this.baseObject.GetComponent<MoveObject>().SetMotionWalk();
		}

		private void ExecGoTarget() {
			// Gets the next waypoint within a 1-unit tolerance, so the carpenter steps along the
			// path rather than straight at targetPos.
			Vector3 curTargetPos = this.path.GetCurrentTargetPosition(this.baseObject.CachedTransform.localPosition, 1f);

			float speed = moveSpeed * Time.deltaTime;
			Vector3 speedXZ = speed * Vector3.Normalize(curTargetPos - this.baseObject.CachedTransform.localPosition);
			this.baseObject.CachedTransform.localPosition += speedXZ;

			Vector3 lookPos = curTargetPos - this.baseObject.CachedTransform.localPosition;
			// Skips turning when already on the waypoint, since LookRotation needs a non-zero
			// direction.
			if (lookPos.sqrMagnitude > 0.0f) {
				this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(lookPos);
			}

			// 目標に到着した場合は、次の処理へ移る
			if (this.path.IsDeadEnd(this.baseObject.CachedTransform.localPosition, 1f)) {
				Change((int)Mode.Wait);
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

		#region 徘徊
		private void InitWander() {
			Vector3 pos = this.baseObject.CachedTransform.localPosition;

			Vector3 targetBasePos = Util.ConvTileToWorldPos(this.targetBuilding.X, this.targetBuilding.Y);
			// Uses the same square as InitGoTarget, but ExecWander walks straight there without
			// the seeker.
			this.targetPos.x = Random.Range(targetBasePos.x, targetBasePos.x + 20f);
			this.targetPos.y = 0;
			this.targetPos.z = Random.Range(targetBasePos.z, targetBasePos.z + 20f);

			this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(targetPos - pos);

			this.baseObject.GetComponent<MoveObject>().SetMotionWalk();
		}

		private void ExecWander() {
			float speed = moveSpeed * Time.deltaTime;
			Vector3 speedXZ = speed * Vector3.Normalize(this.targetPos - this.baseObject.CachedTransform.localPosition);
			this.baseObject.CachedTransform.localPosition += speedXZ;

			this.baseObject.CachedTransform.localRotation = Quaternion.LookRotation(this.targetPos - this.baseObject.CachedTransform.localPosition);

			// Being within 1 unit counts as arrived, after which Wait always hands back to Wander.
			if (Vector3.Distance(this.baseObject.CachedTransform.localPosition, this.targetPos) <= 1.0f) {
				Change((int)Mode.Wait);
			}
		}
		#endregion

		#region 待つ
		private void InitWait() {
			this.waitTime = Random.Range(2f, 4f);
			// Faces the building's center (tile position plus the class's center offset) rather
			// than its corner.
			Vector3 pos = Util.ConvTileToWorldPos(this.targetBuilding.X, this.targetBuilding.Y) + Util.GetBuildingCenterOffset(this.targetBuilding.BuildingClassId);
			baseObject.CachedTransform.localRotation = Quaternion.LookRotation(pos - baseObject.CachedTransform.localPosition);
			this.baseObject.GetComponent<MoveObject>().SetMotionBuilding();
		}

		private void ExecWait() {
			this.waitTime -= Time.deltaTime;
			if (this.waitTime <= 0.0f) {
				Change((int)Mode.Wander);
			}
		}
		#endregion
	}
}
