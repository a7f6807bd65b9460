/*
 * Highlights the targets of battle win and lose conditions with effects and walks the main camera
 * from one target to the next. The entry points turn each condition into display objects (or, for
 * enemy squads, into hero model keys) and create an effect on each. The overloads with callbacks
 * then hand the queue to MoveCamera, which takes one target per call and plays its effect once the
 * camera arrives. MoveCameraForNextTarget advances the queue from outside; the overloads without
 * callbacks instead jump every effect to its end at once. Init deletes the effects and empties
 * both lists so a later call starts fresh.
 */
using System;
using System.Collections.Generic;
using Battle;
using BattleModel;
using DataModel;
using Sisters;
using UnityEngine;

public class TargetEffectCtrl
{
	/// <summary>
	/// Radius passed to ForceOpenEyesight around each target's center, so the target can be seen
	/// when the camera reaches it.
	/// </summary>
	private const int EyeSightOpenRange = 2; 
	/// <summary>
	/// Used only by the overloads without callbacks, which Play and then Seek to this position
	/// instead of waiting for the camera.
	/// </summary>
	private const float TargetEffectEndTime = 3000f;   //エフェクトが最後まで再生できるように大きめに設定

	private static TargetEffectCtrl instance = null;
	/// <summary>
	/// Created on first access; every caller shares the same queue, flags and callbacks through
	/// this one object.
	/// </summary>
	public static TargetEffectCtrl Instance { 
		get { 
			if (instance == null) {
				instance = new TargetEffectCtrl ();
			}
			return instance;
		} 
	}

	/// <summary>
	/// Set just before MoveForTarget and cleared in its callback; while it is set,
	/// MoveCameraForNextTarget returns false.
	/// </summary>
	private bool isCameraMoving = false;

	/// <summary>
	/// Target the camera last moved to; its effect must finish before MoveCameraForNextTarget
	/// advances.
	/// </summary>
	private DisplayObject currentTarget = null;
	/// <summary>
	/// Queue of targets still waiting for the camera; MoveCamera removes from the front, so an
	/// empty list means the last target has been reached.
	/// </summary>
	private IList<DisplayObject> battleConditionTargets = new List<DisplayObject> ();
	/// <summary>
	/// Keys of heroes marked by MarkHeroAsTarget; read by IsTargetHero and used by Init to find and
	/// delete their effects.
	/// </summary>
	private IList<string> targetHeroModelKey = new List<string>();

	/// <summary>
	/// Attached only to the effect of the last queued target, so it fires once that effect finishes
	/// playing.
	/// </summary>
	private Action onAllAnimationPlayEnd = null; //コールバックを経由してエフェクトを再生したい時
	/// <summary>
	/// Called when MoveCamera finds the queue empty, and by the early exits that reject a win
	/// condition.
	/// </summary>
	private Action onAllCameraMoveEnd = null;

	public TargetEffectCtrl ()
	{
	}

	/// <summary>
	/// Heroes are looked up again by key because only the keys are stored, while building targets
	/// keep their display objects directly.
	/// </summary>
	public void Init(){
		this.currentTarget = null;

		foreach(var heroModelKey in this.targetHeroModelKey){
			BattleBasicModel basicModel = BattleBasicModel.Get (heroModelKey);
			DisplayObject displayObject = DisplayObject.GetDisplayObject (basicModel);
			// A hero whose display object is gone, or that never got an effect, is skipped.
			if (displayObject != null && displayObject.CampaignTargetEffect != null) {
				displayObject.CampaignTargetEffect.Delete ();
			}
		}
		this.targetHeroModelKey.Clear ();

		foreach (var target in this.battleConditionTargets) {
			if (target != null && target.CampaignTargetEffect != null) {
				target.CampaignTargetEffect.Delete ();
			}
		}
		this.battleConditionTargets.Clear ();
	}

	/// <summary>
	/// Only drops references; unlike Init, it deletes no effects.
	/// </summary>
	public void OnDestroy(){
		this.currentTarget = null;
		this.targetHeroModelKey.Clear ();
		this.battleConditionTargets.Clear ();
	}

	public void CreateWinTargetEffect (BattleWinLoseCondition winCondition, Action allAnimationPlayCallback, Action allCameraMoveEndCallback)
	{
		// Both callbacks are stored before any check, so the early exits below can report
		// completion through onAllCameraMoveEnd; the null-condition exit calls neither.
		this.onAllAnimationPlayEnd = allAnimationPlayCallback;
		this.onAllCameraMoveEnd = allCameraMoveEndCallback;

		if (winCondition == null) {
			Debug.LogError ("BattleWinLoseCondition is null.");
			return;
		}

		List<CampaignActionType> validActionTypes = new List<CampaignActionType> () {
			CampaignActionType.all_destroy,
			CampaignActionType.destroy,
			CampaignActionType.move
		};
		// Only destroy-style and move conditions are highlighted; any other action type ends at
		// once by reporting the camera movement as done.
		if (!validActionTypes.Contains(winCondition.ActionType)) {
			if (this.onAllCameraMoveEnd != null) {
				this.onAllCameraMoveEnd ();
			}
			return;
		}
		//"移動-拠点設定"と"破壊-自陣を除く"の時はこの機能を使わない
		if(winCondition.ActionType != CampaignActionType.move){
			// These target types end the flow the same way as an invalid action type; move
			// conditions never reach this list.
			List<CampaignTargetType> invalidTargetTypes = new List<CampaignTargetType> () {
				CampaignTargetType.enemy_all_building,
				CampaignTargetType.enemy_battle_building,
				CampaignTargetType.enemy_garrison,
				CampaignTargetType.enemy_front_line,
				CampaignTargetType.enemy_siege_workshop,
				CampaignTargetType.enemy_resource_building,
				CampaignTargetType.enemy_watch_tower
			};
			if (invalidTargetTypes.Contains (winCondition.TargetType)) {
				if (this.onAllCameraMoveEnd != null) {
					this.onAllCameraMoveEnd ();
				}
				return;
			}
		}
			
		// Enemy squads are not queued for the camera: only their hero keys are recorded and
		// MoveCamera is not called, so neither callback fires on this path.
		if (winCondition.TargetType == CampaignTargetType.enemy_squad) {
			this.MarkHeroAsTarget (winCondition);
		} else {
			// Replaces the queue with this condition's targets; for example two enemy garrisons
			// give two entries that the camera visits in list order.
			this.battleConditionTargets = GetTargetsFromCondition (winCondition);
			// Vision is opened before any camera move, so each target is already shown when the
			// camera arrives.
			OpenEyesight (this.battleConditionTargets);

			foreach (var target in this.battleConditionTargets) {
				//Initでエフェクトオブジェクトを一意にしていないので、重複してAddされる場合がある。
				target.CreateTargetEffect ();
				//Play()はMoveForTargetのcallbackの中で呼んでいる
			}
			// Starts with the first target; later targets are reached through
			// MoveCameraForNextTarget.
			this.MoveCamera ();
		}
	}

	/// <summary>
	/// 敗北コマンドを受けてターゲットにエフェクトを出す
	/// </summary>
	/// <param name="loseConditions">敗北条件</param>
	public void CreateLoseTargetEffect(IList<BattleWinLoseCondition> loseConditions, Action allAnimationPlayCallback, Action allCameraMoveEndCallback)
	{
		this.onAllAnimationPlayEnd = allAnimationPlayCallback;
		this.onAllCameraMoveEnd = allCameraMoveEndCallback;
		// Unlike the win path, targets are appended to the existing queue and no vision is opened;
		// move and enemy_squad conditions add nothing.
		foreach(var loseCondition in loseConditions){
			
			// A null entry is logged and skipped, and the loop continues with the remaining
			// conditions.
			if (loseCondition == null) {
				Debug.LogError ("BattleWinLoseCondition is null.");
			} else {
				List<CampaignActionType> validActionTypes = new List<CampaignActionType> () {
					CampaignActionType.all_destroy,
					CampaignActionType.destroy
				};
				if (!validActionTypes.Contains(loseCondition.ActionType)) {
					continue;
				}
				if (loseCondition.TargetType == CampaignTargetType.enemy_squad) {
					continue;
				}

				// Null entries are dropped here because GetBuildings adds whatever
				// GetDisplayObject returns.
				IList<DisplayObject> newTargets = GetTargetsFromCondition (loseCondition);
				foreach (var target in newTargets) {
					if (target != null) {
						this.battleConditionTargets.Add (target);	//キャンセルして再度表示しに戻ってきた時に消さないといけないので
					}
				}
			}
		}

		foreach (var target in this.battleConditionTargets) {
			//Initでエフェクトオブジェクトを一意にしていないので、重複してAddされる場合がある。
			target.CreateTargetEffect ();
			//Play()はMoveForTargetのcallbackの中で呼んでいる
		}
		// If no condition produced a target, MoveCamera calls onAllCameraMoveEnd right away.
		this.MoveCamera ();
	}

	public void CreateWinTargetEffect (BattleWinLoseCondition winCondition)
	{
		// Both callbacks are cleared first, so none left from an earlier call fire later.
		this.onAllAnimationPlayEnd = null;
		this.onAllCameraMoveEnd = null;
		if (winCondition == null) {
			Debug.LogError ("BattleWinLoseCondition is null.");
			return;
		}

		List<CampaignActionType> validActionTypes = new List<CampaignActionType> () {
			CampaignActionType.all_destroy,
			CampaignActionType.destroy,
			CampaignActionType.move
		};
		if (!validActionTypes.Contains(winCondition.ActionType)) {
			return;
		}
		//"移動-拠点設定"と"破壊-自陣を除く"の時はこの機能を使わない
		if (winCondition.ActionType != CampaignActionType.move) {

			List<CampaignTargetType> invalidTargetTypes = new List<CampaignTargetType> () {
				CampaignTargetType.enemy_all_building,
				CampaignTargetType.enemy_battle_building,
				CampaignTargetType.enemy_garrison,
				CampaignTargetType.enemy_front_line,
				CampaignTargetType.enemy_siege_workshop,
				CampaignTargetType.enemy_resource_building,
				CampaignTargetType.enemy_watch_tower
			};
			if (invalidTargetTypes.Contains (winCondition.TargetType)) {
				if (this.onAllCameraMoveEnd != null) {
					this.onAllCameraMoveEnd ();
				}
				return;
			}
		}

		if (winCondition.TargetType == CampaignTargetType.enemy_squad) {
			this.MarkHeroAsTarget (winCondition);
		} else {
			this.battleConditionTargets = GetTargetsFromCondition (winCondition);
			this.OpenEyesight (this.battleConditionTargets);

			foreach (var target in this.battleConditionTargets) {
				//Initでエフェクトオブジェクトを一意にしていないので、重複してAddされる場合がある。
				target.CreateTargetEffect ();
				// No camera callback will start this effect, so it is played here and moved
				// straight to its end state.
				target.CampaignTargetEffect.Play ();
				target.CampaignTargetEffect.Seek (TargetEffectEndTime);
			}
		}
	}

	/// <summary>
	/// 敗北コマンドを受けてターゲットにエフェクトを出す
	/// </summary>
	/// <param name="loseConditions">敗北条件</param>
	public void CreateLoseTargetEffect(IList<BattleWinLoseCondition> loseConditions)
	{
		this.onAllAnimationPlayEnd = null;
		this.onAllCameraMoveEnd = null;
		// Appends targets like the callback version, then shows every queued effect at its end at
		// once instead of moving the camera.
		foreach(var loseCondition in loseConditions){
			
			if (loseCondition == null) {
				Debug.LogError ("BattleWinLoseCondition is null.");
			} else {
				List<CampaignActionType> validActionTypes = new List<CampaignActionType> () {
					CampaignActionType.all_destroy,
					CampaignActionType.destroy
				};
				if (!validActionTypes.Contains(loseCondition.ActionType)) {
					continue;
				}
				if (loseCondition.TargetType == CampaignTargetType.enemy_squad) {
					continue;
				}

				IList<DisplayObject> newTargets = GetTargetsFromCondition (loseCondition);
				foreach (var target in newTargets) {
					if (target != null) {
						this.battleConditionTargets.Add (target);	//キャンセルして再度表示しに戻ってきた時に消さないといけないので
					}
				}
			}
		}

		foreach (var target in this.battleConditionTargets) {
			//Initでエフェクトオブジェクトを一意にしていないので、重複してAddされる場合がある。
			target.CreateTargetEffect ();
			target.CampaignTargetEffect.Play ();
			target.CampaignTargetEffect.Seek (TargetEffectEndTime);
		}
	}

	//誘導コントローラから呼ばれる
	/// <summary>
	/// エフェクト再生終了後にこのメソッドをコールし、次のターゲットに移動する
	/// </summary>
	public bool MoveCameraForNextTarget(){
		//enemy_squadで２つ以上の敵ユニットを勝敗条件にしている場合、次へ進むボタンが表示されるがここに来ないように
		if (this.isCameraMoving) {
			return false;
		}

		// With no current target, or one without an effect, it moves on immediately.
		if (this.currentTarget != null && this.currentTarget.CampaignTargetEffect != null && !this.currentTarget.CampaignTargetEffect.IsAnimationEnd()) {
			return false;
		}

		// Returning true means a step was started; with an empty queue that step is only the
		// onAllCameraMoveEnd call.
		this.MoveCamera ();
		return true;
	}

	public bool IsTargetHero(string heroModelKey){
		// Exact key match against the keys recorded by MarkHeroAsTarget; always false after Init.
		return this.targetHeroModelKey.Contains (heroModelKey);
	}

	private void MarkHeroAsTarget(BattleWinLoseCondition condition)
	{
		// all_destroy, and destroy with TargetId -1, mark every enemy-group hero; destroy with an
		// id marks each hero whose master id equals it, whatever its group. Other action types add
		// nothing, and keys are appended, so repeated calls can add the same key twice.
		List<BattleHeroModel> heroModels = BattleHeroModel.HeroModels;
		//全滅
		if (condition.ActionType == CampaignActionType.all_destroy) {
			//全む(同盟内すべての敵)
			for (int i = 0, count = heroModels.Count; i < count; i++) {
				var model = heroModels [i];
				if (model.IsEnemyGroup ()) {
					this.targetHeroModelKey.Add (model.ModelKey);
				}
			}
		} else if (condition.ActionType == CampaignActionType.destroy) {
			//敵撃破
			if (condition.TargetId != -1) {
				//特定
				for (int i = 0, count = heroModels.Count; i < count; i++) {
					BattleHeroModel model = heroModels [i];
					if (model.HeroParam.HeroMasterId == condition.TargetId) {
						this.targetHeroModelKey.Add (model.ModelKey);
					}
				}
			} else {
				//全む(同盟内すべての敵)
				for (int i = 0, count = heroModels.Count; i < count; i++) {
					var model = heroModels [i];
					if (model.IsEnemyGroup ()) {
						this.targetHeroModelKey.Add (model.ModelKey);
					}
				}
			}
		}
	}

	private void MoveCamera(){
		// For example, with the queue [A, B] the first call targets A and plays its effect without
		// a callback; the next call targets B and, since the queue is then empty, B's finished
		// effect calls onAllAnimationPlayEnd.
		if (this.battleConditionTargets.Count > 0) {
			
			this.currentTarget = this.battleConditionTargets [0];
			this.battleConditionTargets.RemoveAt (0);
			
			BattleCamera battleCamera = Camera.main.GetComponent <BattleCamera>();
			this.isCameraMoving = true;
			battleCamera.SendDeviateMessageToDisplayObject ();
			// 1000 is passed to MoveForTarget along with the target's center; the callback runs on
			// arrival and is the only place isCameraMoving is cleared.
			battleCamera.MoveForTarget (this.currentTarget.ModelAdaptor.CenterPosition, 1000, delegate() {
				this.isCameraMoving = false;
				// A target without an effect just ends the move, so onAllAnimationPlayEnd never
				// fires if the last target has no effect.
				if(this.currentTarget.CampaignTargetEffect != null){
					if (this.battleConditionTargets.Count != 0) {
						this.currentTarget.CampaignTargetEffect.Play ();
					} else {
						this.currentTarget.CampaignTargetEffect.Play (delegate() {
							if (this.onAllAnimationPlayEnd != null) {
								this.onAllAnimationPlayEnd ();
							}
						});
					}
				}
			}/*callback*/, 
				true/*isDirectionChange*/,
				false/*isAllDirectionChange*/
			);
		} else {
			if (this.onAllCameraMoveEnd != null) {
				this.onAllCameraMoveEnd ();
			}
		}
	}

	private void OpenEyesight(IList<DisplayObject> targetList){
		foreach (var target in targetList) {
			// Vision is opened for the player's army group, so targets inside the fog become
			// visible.
			BattleEyeSightModel.Instance.ForceOpenEyesight (BattleCondition.MyArmy.GroupID, target.ModelAdaptor.CenterPosition, EyeSightOpenRange);
			target.ShowWithinEyesight ();
		}
	}

	private IList<DisplayObject> GetTargetsFromCondition(BattleWinLoseCondition condition){
		IList<DisplayObject> result = new List<DisplayObject> ();
		// Move conditions always resolve to the single move target area, or to nothing if it has
		// no display object, whatever the target type is.
		if (condition.ActionType == CampaignActionType.move) {
			DisplayObject moveArea = DisplayObject.GetDisplayObject (BattleMoveTargetAreaModel.TargetArea); 
			if (moveArea != null) {
				result.Add (moveArea);
			}
			return result;
		}

		// Types without a case, such as enemy_squad, leave the result as the empty list created
		// above.
		switch (condition.TargetType) {
		case CampaignTargetType.enemy_all_building:
			result = GetBuildings (false);
			break;
		case CampaignTargetType.enemy_battle_building:
			// Battle buildings are every building except garrisons; GetType compares the exact
			// runtime type, so subclasses of the listed models do not match.
			result = GetBuildings (false, (BattleBuildingModel model) => {
				return model.GetType () != typeof(BattleGarrisonModel);
			});
			break;
		case CampaignTargetType.enemy_front_line:
			result = GetBuildings (false, (BattleBuildingModel model) => {
				return model.GetType () == typeof(BattleFrontlineBaseModel);
			});
			break;
		case CampaignTargetType.enemy_garrison:
			result = GetBuildings (false, (BattleBuildingModel model) => {
				return model.GetType () == typeof(BattleGarrisonModel);
			});
			break;
		case CampaignTargetType.enemy_resource_building:
			result = GetBuildings (false, (BattleBuildingModel model) => {
				return model.GetType () == typeof(BattleResourceBuildingModel);
			});
			break;
		case CampaignTargetType.enemy_siege_workshop:
			result = GetBuildings (false, (BattleBuildingModel model) => {
				return model.GetType () == typeof(BattleWorkshopModel);
			});
			break;
		case CampaignTargetType.enemy_watch_tower:
			result = GetBuildings (false, (BattleBuildingModel model) => {
				return model.GetType () == typeof(BattleWatchTowerModel);
			});
			break;
		case CampaignTargetType.player_all_building:
			result = GetBuildings (true);
			break;
		case CampaignTargetType.player_battle_building:
			result = GetBuildings (true, (BattleBuildingModel model) => {
				return model.GetType () != typeof(BattleGarrisonModel);
			});
			break;
		case CampaignTargetType.player_front_line:
			result = GetBuildings (true, (BattleBuildingModel model) => {
				return model.GetType () == typeof(BattleFrontlineBaseModel);
			});
			break;
		case CampaignTargetType.player_garrison:
			result = GetBuildings (true, (BattleBuildingModel model) => {
				return model.GetType () == typeof(BattleGarrisonModel);
			});
			break;
		case CampaignTargetType.player_resource_building:
			result = GetBuildings (true, (BattleBuildingModel model) => {
				return model.GetType () == typeof(BattleResourceBuildingModel);
			});
			break;
		case CampaignTargetType.player_siege_workshop:
			result = GetBuildings (true, (BattleBuildingModel model) => {
				return model.GetType () == typeof(BattleWorkshopModel);
			});
			break;
		case CampaignTargetType.player_watch_tower:
			result = GetBuildings (true, (BattleBuildingModel model) => {
				return model.GetType () == typeof(BattleWatchTowerModel);
			});
			break;	
		}

		return result;
	}

	private IList<DisplayObject> GetBuildings(bool isPlayerBuilding, Func<BattleBuildingModel, bool> optionalCondition = null){
		IList<DisplayObject> result = new List<DisplayObject> ();
		List<BattleBuildingModel> buildings = BattleBuildingModel.BuildingModels;
		// Scans every building model in list order, so targets are queued in the same order as
		// BuildingModels.
		for (int i = 0, count = buildings.Count; i < count; i++) {
			BattleBuildingModel built = buildings [i];
			if (this.IsTargetBuilding (built, isPlayerBuilding, optionalCondition)) {
				result.Add (DisplayObject.GetDisplayObject (built));
			}
		}
		return result;
	}

	private bool IsTargetBuilding(BattleBuildingModel building, bool isPlayerBuilding, Func<BattleBuildingModel, bool> optionalCondition)
	{
		// Side is checked with IsEnemyGroup and IsPlayerGroup; a building in neither group passes
		// for both sides.
		if(isPlayerBuilding && building.IsEnemyGroup()){
			return false;
		}
		if (!isPlayerBuilding && building.IsPlayerGroup ()) {
			return false;
		}
		// The predicate decides only after the side check; with none, every building on that side
		// qualifies.
		if (optionalCondition != null) {
			return optionalCondition (building);
		}
		return true;
	}
}
