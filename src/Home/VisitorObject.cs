/*
 * Builds a visitor character asynchronously and handles taps on it, with VisitorCtrl attached to
 * drive its movement. Create loads the civilization's model bundle if needed, then assembles
 * model, collider, this component, head icon, animation and controller in that order, and passes
 * the result to a callback. A head icon anchored to a point above the model shows the visitor's
 * treasure-request status. A tap opens a treasure-result dialog when the status is NOT_RECEIVED,
 * and otherwise a friend dialog that can request a search. The camera view saved on the tap is
 * restored when the dialog closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataModel;
using Daughters;
using UnityEngine;
using UIDialog;
using Sisters;

namespace Home {
	public class VisitorObject : MoveObject {
		private WorkerHeadIcon headIcon;
		private UIWidget headIconWidget;
		private GameObject headIconObject;
		private GameObject headIconRenderObject;

		[SerializeField]
		private int HeadIconOffset = 40;
		[SerializeField]
		private int CameraMoveTime = 200;

		private ICityVisitor visitor;
		/// <summary>
		/// Person ID kept so SetAgainCityVisitorData can find this visitor's fresh record.
		/// </summary>
		private int parsonId;
		/// <summary>
		/// CenterPointObj sits eight units up, and taps zoom the camera to this same point.
		/// </summary>
		protected Vector3 centerOffset = new Vector3(0f, 8f, 0f);
		private GameObject currentDialog;

    /// <summary>
    /// Camera ground point and distance captured on a tap and restored by ReturnCamera.
    /// </summary>
    private Vector3 backupCameraPos;
    private float backupCameraDistance;

    public GameObject CenterPointObj { get ; private set;}

		public VisitorCtrl Ctrl { set; get; }

		/// <summary>
		/// Coroutine that must be run with StartCoroutine; the callback receives the finished
		/// object at least one frame after the start.
		/// </summary>
		public static IEnumerator Create(ICityVisitor visitor, System.Action<VisitorObject> callback) {
			WaitForEndOfFrame weof = new WaitForEndOfFrame();

			// AssetBundleのダウンロード
			string abName = DMUtility.CivilizationToWorkerBundleName(visitor.Person.MainCivilizationID) + ".unity3d";
			// Polls at each frame end until the cache callback clears isLoading; a bundle already
			// present skips the wait.
			if (!ResourceManager.Contains(abName)) {
				var isLoading = true;
        ResourceManager.CacheAssetBundle(
          new string[] { abName },
          CategoryEnum.Home,
          (System.Type t, string n) =>
          {
							isLoading = false;
						});

				while (isLoading) {
					yield return weof;
				}
			}

			// ヒーロー素体を作る
			GameObject rootModel = new GameObject("Visitor");
			// ユニットモデルの生成
			string assetBundleName = DMUtility.CivilizationToWorkerBundleName(visitor.Person.MainCivilizationID); 
			string textureBundleName = DMUtility.CivilizationToWorkerBundleName(visitor.Person.MainCivilizationID, true, false, true) + "-friend"; 
			string animationControllerPath = DMUtility.GetWorkerAnimationControllerResourcePath(visitor.Person.MainCivilizationID);
			IMotionData motionEventData = Model.Instance.D.MotionEventService.GetWorkerMotionEventData(visitor.Person.MainCivilizationID);

			// ボディの作成
			// キャラクタを小さくしたいので、スケールを指定している（HomeCtrlだけだと、カメラのWebspaceとリンクしているので小さくしづらい）
			var createResult = MoveObject.MaterialManager.CreateUnitModel(
				assetBundleName, textureBundleName, HorseModelType.none, HorseTextureType.none, rootModel,
				UnitMaterialManager.ColorType.None, 2.4f);

			// The collider spans 0–8 vertically on a 4 × 4 footprint, so its top meets
			// centerOffset.
			var collider = rootModel.AddComponent<BoxCollider>();
			collider.center = new Vector3(0f, 4f, 0f);
			collider.size = new Vector3(4f, 8f, 4f);

			// 最後にコンポーネントを付与（変な初期化を防ぐため）
			var selfComponent = rootModel.AddComponent<VisitorObject>();
			selfComponent.ModelObject = rootModel;
			selfComponent.BodyObject = createResult.Unit;
			selfComponent.SetParent(rootModel, null);

			// Visitor data must be set before InitHeadIcon, which reads visitor.Status through
			// SetVisitorHeadIcon.
			selfComponent.SetCityVisitorData (visitor);
			selfComponent.InitHeadIcon();
			yield return weof;

			// アニメーションの付与
			selfComponent.InitAnimation(
				animationControllerPath,
				createResult.Unit,
				motionEventData);

			// Adding the controller runs its Awake at once, which looks up this VisitorObject and
			// moves the model to a random spot; that is why it comes after the setup above.
			selfComponent.Ctrl = rootModel.AddComponent<VisitorCtrl>();

			// レイヤーをキャラクターに設定
			Utility.SetLayerRecursively(rootModel, LayerConst.Character);

			callback(selfComponent);
		}

		void SetCityVisitorData(ICityVisitor visitor) {
			this.visitor = visitor;
			this.parsonId = this.visitor.Person.ID;
		}

		void SetAgainCityVisitorData() {
			// Replaces the stored visitor with the first list entry whose person ID matches; with
			// no match the old data stays.
			var visitorList = Model.Instance.D.AllianceService.GetCityVisitorList ();
			foreach (var cityVisitor in visitorList) {
				if (cityVisitor.Person.ID == this.parsonId) {
					SetCityVisitorData (cityVisitor);
					break;
				}
			}
		}

		/// <summary>
		/// ヘッドIconインスタンス生成
		/// </summary>
		void InitHeadIcon() {
			this.headIconObject = ResourceManager.Spawn ("Prefabs/SceneHome/UI/WorkerHeadIcon"
				, NGUIToolsAOE.GetUIRoot().transform
				, CategoryEnum.Default
				, true
			);
			this.headIcon = this.headIconObject.GetComponent<WorkerHeadIcon>() as WorkerHeadIcon;
			// Tapping the icon goes through the same OnSimpleTap as tapping the character.
			this.headIcon.OnClickCallback = this.OnSimpleTap;
			// Child point that moves with the model; the icon, the dialogs and VisitorCtrl's
			// search effect all anchor to it.
			this.CenterPointObj = new GameObject("_CenterPoint");
			this.CenterPointObj.transform.parent = this.CachedTransform;
			this.CenterPointObj.transform.localPosition = centerOffset;
			headIconRenderObject = CenterPointObj;
			Utility.SetLayerRecursively(gameObject, LayerConst.Character);
			NGUIToolsAOE.SetWidgetAnchorsToGameObject(headIcon.Widget, headIconRenderObject, 0);
			SetVisitorHeadIcon();

			// The icon starts hidden when HomeCtrl is in CtrlOther.
			if (HomeCtrl.Instance.CurrentStatus == HomeCtrl.Status.CtrlOther) {
				Sleep ();
			}
		}

		/// <summary>
		/// ヘッドIcon削除
		/// </summary>
		void HideHeadIcon() {
			// Returns early when the icon is already removed, so repeated calls do nothing.
			if (headIcon == null) { return; }

			ResourceManager.Unspawn(headIconObject);
			// Nulling headIconRenderObject also stops Update from re-anchoring.
			headIconRenderObject = null;
			headIconObject = null;
			headIcon = null;
		}

		void SetVisitorHeadIcon() {
			// Reactivated first so that a later call after a status change shows the icon again;
			// REQUESTED then hides it.
			this.headIconObject.SetActive (true);
			switch (this.visitor.Status) {
			case TreasureRequestStatus.REQUESTED:
				this.headIconObject.SetActive (false);
				break;
			case TreasureRequestStatus.AVAILABLE:
			case TreasureRequestStatus.ALREADY_MAX:
				this.headIcon.mark.spriteName = "icon-friend-m";
				break;
			case TreasureRequestStatus.NOT_RECEIVED:
				this.headIcon.mark.spriteName = "icon-exploration-m";
				break;

			default:
				// Any status outside these four throws.
				throw new UnityException("should not happen!");
			}
		}

		/// <summary>
		/// 今出てるダイアログを削除する
		/// </summary>
		void DestoryCurrentDialog() {
			if (this.currentDialog != null) {
				ResourceManager.Unspawn(this.currentDialog);
				this.currentDialog = null;
			}
		}

    void ReturnCamera(System.Action callback = null)
    {
      var cameraCtrl = HomeCtrl.Instance.CameraCtrl;
      // Restores the values saved by OnSimpleTap, so a tap must have come first.
      cameraCtrl.ChangeZoomMoveForTarget(backupCameraPos, backupCameraDistance, CameraMoveTime, callback, true);
    }

    //
    // MoveObject
    //

    public void Sleep() {
			// Unity's object test skips an icon that is null or already destroyed.
			if (this.headIconObject) {
				this.headIconObject.SetActive (false);
			}
		}

		public void WakeUp() {
			if (this.headIconObject) {
				this.headIconObject.SetActive (true);
			}
		}

		public override void Update () {
			base.Update ();
			if (this.headIcon != null &&
			    this.headIconRenderObject != null) {
				// Re-anchored every frame so the icon tracks the walking model.
				NGUIToolsAOE.SetWidgetAnchorsToGameObject (this.headIcon.Widget, this.headIconRenderObject, 0);
			}
		}

    //
    // クリック
    //

		public override void OnSimpleTap() {
			// 移動中なら何もしない
			if (this.visitor.Status == TreasureRequestStatus.REQUESTED) {
				return;
			}

      // Once a tap has set EverWait, further taps are ignored until a dialog's close handler
      // changes the mode; the search and leave modes ignore taps as well.
      if (this.Ctrl.IsMode((int)VisitorCtrl.Mode.EverWait)
          || this.Ctrl.IsMode((int)VisitorCtrl.Mode.SearchStart)
          || this.Ctrl.IsMode((int)VisitorCtrl.Mode.SearchMove)
          || this.Ctrl.IsMode((int)VisitorCtrl.Mode.Leave)) {
        return;
      }

      var cameraCtrl = HomeCtrl.Instance.CameraCtrl;

			var centerPos = this.CachedTransform.localPosition + centerOffset;
      // Saved before zooming so that ReturnCamera can restore the view.
      backupCameraPos = cameraCtrl.ScreenCenterGroundPoint;
      backupCameraDistance = cameraCtrl.CameraDistance;
      cameraCtrl.ChangeZoomMoveForTarget(centerPos, cameraCtrl.MinDistance, CameraMoveTime);
      // EverWait holds the visitor in place while the dialog is open.
      this.Ctrl.Change((int)VisitorCtrl.Mode.EverWait);

			// 探索状態へはff
			if (this.visitor.Status != TreasureRequestStatus.NOT_RECEIVED) {
				// For NOT_RECEIVED the icon stays visible, because the success path plays its
				// effect.
				headIconObject.SetActive (false);
			}

			//
			// リクエストボタンが表示されているダイアログの表示
			//

			// 探索をしていなければ
			if (this.visitor.Status == TreasureRequestStatus.NOT_RECEIVED) {
				// ダイアログを表示する
				visitor.ReceiveTreasure((IReceiveTreasureResult result) => {
					// On failure, closing the dialog removes the icon for good and starts
					// SearchMove directly, without the search effect or a callback, and then
					// returns the camera.
					if(result.IsSuccess == false) {
						this.headIconObject.SetActive(false);
						this.currentDialog = ResourceManager.Spawn("Prefabs/SceneHome/UI/HomeVisitorFailedDialog",
							NGUIToolsAOE.GetUIRoot().transform, CategoryEnum.Default);
						NGUIToolsAOE.SetWidgetAnchorsToGameObject(this.currentDialog.GetComponent<UIWidget>(), this.headIconRenderObject, HeadIconOffset);
						var visitorDialog = this.currentDialog.GetComponent<HomeVisitorFailedDialog>();

						visitorDialog.SetDialogData(this.visitor, result.NewRewards);
						visitorDialog.OpenDialog(() => {
							HideHeadIcon();
							this.Ctrl.Change((int)VisitorCtrl.Mode.SearchMove, false);
							DestoryCurrentDialog();

							ReturnCamera();
						});
					} else {
						// アイコンを演出わ再生する感じにする（ここでやっているだけで、見た目通りになっていないので、見た目通りにするのが良い）
						HomeCtrl.Instance.EventStart();
						this.headIcon.PlayEffect(() => {
							this.currentDialog = ResourceManager.Spawn("Prefabs/SceneHome/UI/HomeVisitorSuccessDialog",
								NGUIToolsAOE.GetUIRoot().transform, CategoryEnum.Default);
							NGUIToolsAOE.SetWidgetAnchorsToGameObject(this.currentDialog.GetComponent<UIWidget>(), this.headIconRenderObject, HeadIconOffset);
							var visitorDialog = this.currentDialog.GetComponent<HomeVisitorSuccessDialog>();

							visitorDialog.SetDialogData(this.visitor, result.NewRewards);
							visitorDialog.OpenDialog(() => {	// 遷移時
								HomeCtrl.Instance.EventEnd();

							}, () => {	// 閉じる時
                HideHeadIcon();
                this.Ctrl.Change((int)VisitorCtrl.Mode.SearchMove, false);
                DestoryCurrentDialog();

                ReturnCamera();
              });
						});
					}
        });

				// Played right after ReceiveTreasure is called, whatever its result.
				SoundManager.Instance.PlaySE("Play_SE_TT006_TREASURE_TAP");
			} else {
				// その他のリクエストボタンが出ているときはこのダイアログ
				this.currentDialog = ResourceManager.Spawn("Prefabs/SceneHome/UI/HomeVisitorFriendDialog",
					NGUIToolsAOE.GetUIRoot().transform, CategoryEnum.Default);
				NGUIToolsAOE.SetWidgetAnchorsToGameObject(this.currentDialog.GetComponent<UIWidget>(), this.headIconRenderObject, HeadIconOffset);
				var visitorDialog = this.currentDialog.GetComponent<HomeVisitorFriendDialog>();

				var heroIcon = DMUtility.HeroThumbnailToAssetBundle(visitor.Person.IconGraphic, false);
				heroIcon = Utility.ConvAssetBundleName(heroIcon, heroIcon, true);
				UIAtlas uiAtlas = null;
				// The atlas is used only if its bundle is already held; otherwise the dialog
				// receives a null atlas.
				if (ResourceManager.ReserveIfContains(heroIcon)) {
					uiAtlas = ResourceManager.Get<GameObject>(heroIcon, CategoryEnum.Default).GetComponent<UIAtlas>() as UIAtlas;
				}

				visitorDialog.SetDialogData(this.visitor, uiAtlas, this.visitor.Status);
				visitorDialog.OpenDialog((result) => {
					if (result == HomeVisitorFriendDialog.ResultType.RequestSearch) {
						// The dialog stays open until TreasureRequest completes; the refreshed
						// record then replaces the stale visitor data.
						this.visitor.TreasureRequest(() => {
							this.SetAgainCityVisitorData();
							this.HideHeadIcon();
							this.DestoryCurrentDialog();

							HomeCtrl.Instance.EventStart();
							// EventEnd waits for both the three-second search effect and the
							// camera return, because this callback only runs when SearchMove
							// begins.
							this.Ctrl.SearchStart(() => {
								// 探索開始時にカメラを戻す
								ReturnCamera(() => {
									HomeCtrl.Instance.EventEnd();
								});
							});
						});
					}
					else {
						// Any other result restores the status icon and sends the visitor back to
						// walking.
						this.SetVisitorHeadIcon();
						this.Ctrl.Change((int)VisitorCtrl.Mode.GoTarget, false);
						this.DestoryCurrentDialog();

            ReturnCamera();
          }
				});

				SoundManager.Instance.PlaySE("Play_UI_BALLOON");
			}
		}

		public void SetHeadIconDepth(int depth) {
			if (this.headIconWidget == null) {
				return;
			}
			headIcon.SetDepth(depth);
		}
	}
}
