/*
 * Drives one hero entry in the spawn ring menu. Init resolves the hero model from its key and
 * subscribes to its status changes. It also sets the type icon, cost digits, thumbnail and
 * reservation badge, and applies the current status once; OnClose unsubscribes.
 * OnHeroStatusChanged switches which sub-views are visible. Each frame, Update tints the item by
 * status and affordability, refreshes the sortie or respawn gauge, and mirrors the reservation
 * badge. A tap either sorties the hero from the owner building and moves it to the building's
 * sortie position, or, when sortie isn't possible, toggles a reservation.
 */
using BattleModel;
using Daughters;
using UnityEngine;
using System;

namespace Battle.UI
{
	/// <summary>
	/// 兵士リングメニューの各項目を制御
	/// </summary>
	public class SpawnHeroRingMenuItem : RingMenuItemBase
	{
		SpawnHeroRingMenu parentMenu;
		BattleBuildingModel ownerBuilding;
		BattleHeroModel heroModel;	// 士官モデル

		[SerializeField] GameObject heroInfoObj;
		[SerializeField] BattleUIProductionGauge productionGauge;
		[SerializeField] UISprite soldierTypeIcon;	// 歩兵・機甲・自走砲のアイコン
		[SerializeField] UIProgressBar respawnGauge;
		[SerializeField] UISprite skillGauge;
		[SerializeField] BadgeCtrl reserveIcon;

		ReserveAction reserveInfo;

		public void Init(SpawnHeroRingMenu parentMenu, string heroModelKey, BattleBuildingModel ownerBuilding)
		{
			this.parentMenu = parentMenu;
			heroModel = BattleBasicModel.Get(heroModelKey) as BattleHeroModel;
			this.ownerBuilding = ownerBuilding;
			productionGauge.IsNoUpdateScale = true;
			// Must be paired with the removal in OnClose; while subscribed, the model's event
			// holds a reference to this item.
			heroModel.OnHeroStatusChanged += OnHeroStatusChanged;

			SetSoldierTypeIcon();

			BattleHeroParameterModel param = heroModel.ParameterModel as BattleHeroParameterModel;
			SetBattleResourceSprite((int)Math.Round(param.ProductionCost));

			BattleHeroParameterModel heroParam = heroModel.HeroParam;
			// The thumbnail bundle is loaded synchronously only when ResourceManager knows its
			// file and doesn't already hold the bundle.
			if (ResourceManager.Contains(heroParam.HeroThumbBundleFile))
			{
				if (!ResourceManager.ReserveIfContains(heroParam.HeroThumbBundleName))
				{
					ResourceManager.AddLoadRequest<GameObject>(heroParam.HeroThumbBundleName, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
				}
			}

			// Waiting heroes start grey; Update recomputes the tint every frame after this.
			if (heroModel.Status == BattleHeroModel.HeroStatus.Waiting)
			{
				SetThumbnail(heroParam.HeroThumbBundleName, heroModel.HeroGraphicName, Color.grey);
			}
			else
			{
				SetThumbnail(heroParam.HeroThumbBundleName, heroModel.HeroGraphicName, Color.white);
			}

			reserveInfo = ReserveAction.CheckReserve(heroModel);
			if( reserveIcon != null)
			{
				// The badge is reset to 0 and shows the reservation index only for a reservation
				// that hasn't been removed.
				reserveIcon.Value = 0;
			}
			if( reserveIcon != null &&
				reserveInfo != null &&
				reserveInfo.Remove == false){
				reserveIcon.Value = reserveInfo.ReserveIndex;
			}

			// Applies the current status right away rather than waiting for the next status event.
			OnHeroStatusChanged(heroModel);

			skillGauge.color = DMUtility.GetSkillGaugeColor(param.SkillCategory);

			// Color is handled through ChangeColor here, so the button animation's own color
			// change is turned off.
			buttonAnimation.changeColor = false;
		}

		public override void OnClose()
		{
			base.OnClose();
			heroModel.OnHeroStatusChanged -= OnHeroStatusChanged;
		}

		private void Update()
		{
			// Starts white; each status branch may override it, and the ChangeColor at the end
			// applies the result.
			Color color = Color.white;
			
			if (heroModel.Status == BattleHeroModel.HeroStatus.Waiting)
			{
				// A waiting hero is grayed and dimmed when the battalion can't pay its rounded
				// production cost.
				if (!CheckBR(heroModel.ParameterModel.ProductionCost))
				{
					color = Color.gray;
					button.SetBrightnessImmediate(false);
				}
				else
				{
					button.SetBrightnessImmediate(true);
				}
			}
			else if (heroModel.Status == BattleHeroModel.HeroStatus.Sortying) // 出撃中.
			{
				color = halfAlpha;
				button.SetBrightnessImmediate(false);
			}
			else if (heroModel.Status == BattleHeroModel.HeroStatus.Preparing) // 出撃準備中.
			{
				UpdateSortieGauge();
				// * 出撃モーション中や他の兵士の出撃中はアイコンを灰色にして触れなくする
				if (ownerBuilding != null)
				{
					// A preparing hero is grayed unless it is the object this building is
					// producing right now.
					if (ownerBuilding.ProductingObject == null || ownerBuilding.ProductingObject != heroModel)
					{
						color = Color.gray;
						button.SetBrightnessImmediate(false);
					}
				}
			}
			else if (heroModel.Status == BattleHeroModel.HeroStatus.Dead)
			{
				UpdateRespawnGauge();
			}
			if (reserveIcon != null)
			{
				// A stored reservation may have been removed since, so the Remove flag decides
				// whether the badge shows.
				reserveIcon.Value = 0;
				if (reserveInfo != null &&
					reserveInfo.Remove == false)
				{
					reserveIcon.Value = reserveInfo.ReserveIndex;
				}
			}

			ChangeColor(color);
		}
		
		public override void OnMenuClick()
		{
			// Taps are ignored while the hero is sortying or preparing.
			if (heroModel.Status == BattleHeroModel.HeroStatus.Sortying ||
				heroModel.Status == BattleHeroModel.HeroStatus.Preparing)
			{
				return;
			}
			
			BattleBattalionModel battalion = BattleBattalionModel.Get(heroModel.GroupId);
			// When sortie isn't possible, the tap toggles a reservation: an existing one is
			// canceled, otherwise a new one is created and kept in reserveInfo for the badge.
			if( battalion.CanSortieHero(heroModel.ModelKey, ownerBuilding.ModelKey) == false){
				if( ReserveAction.CheckReserve(heroModel) != null ){
					// キャンセル
					ReserveAction.Cancel(heroModel);
				}else{
					// 予約
					reserveInfo = new ReserveAction(heroModel, ownerBuilding);
				}
				return;	// 出撃できない時は出撃処理しない
			}
			// The sortie command is issued first, then a forced move to the building's sortie
			// position.
			new HeroSortieCommand(heroModel, ownerBuilding);
			new ForceMoveCommand(heroModel).TargetPosition = ownerBuilding.SortiePosition;
		}

		public override void OnMenuLongTap()
		{
		}
		
		private void SetSoldierTypeIcon()
		{
			// 歩兵・機甲・自走砲のアイコンを設定する
			BattleHeroParameterModel heroModel = this.heroModel.HeroParam;
			soldierTypeIcon.spriteName = heroModel.SoldierTypeIconName;
		}

		private void OnHeroStatusChanged(BattleHeroModel aHeroModel)
		{
			switch (aHeroModel.Status)
			{
				case BattleHeroModel.HeroStatus.Waiting:
					heroInfoObj.SetActive(true);
					productionGauge.CachedGameObject.SetActive(false);
					respawnGauge.gameObject.SetActive(false);
					ChangeColor(Color.white);
					break;
				case BattleHeroModel.HeroStatus.Preparing:
					// The production gauge replaces the hero info only for the hero this building
					// is producing; other preparing heroes keep the normal view.
					if (ownerBuilding != null && ownerBuilding.ProductingObject != null && ownerBuilding.ProductingObject == heroModel)
					{
						heroInfoObj.SetActive(false);
						productionGauge.CachedGameObject.SetActive(true);
						respawnGauge.gameObject.SetActive(false);
					}
					else
					{
						heroInfoObj.SetActive(true);
						productionGauge.CachedGameObject.SetActive(false);
						respawnGauge.gameObject.SetActive(false);
					}
					ChangeColor(Color.white);
					break;
				case BattleHeroModel.HeroStatus.Sortying:
					heroInfoObj.SetActive(true);
					productionGauge.CachedGameObject.SetActive(false);
					respawnGauge.gameObject.SetActive(false);
					ChangeColor(halfAlpha);
					break;
				case BattleHeroModel.HeroStatus.Dead:
					heroInfoObj.SetActive(true);
					productionGauge.CachedGameObject.SetActive(false);
					respawnGauge.gameObject.SetActive(true);
					ChangeColor(Color.white);
					break;
			}
		}

		/// <summary>
		/// 出撃ゲージの更新.
		/// </summary>
		private void UpdateSortieGauge()
		{
			if (productionGauge == null)
			{
				return;
			}

			productionGauge.ProgressValue = heroModel.SortieProgress;

			// Remaining time is rounded up to whole seconds: 2.1 s shows as 3.
			int sec = Mathf.CeilToInt(heroModel.SortieRemainingTime);
			productionGauge.RemainingTimeLabel = TimeFormat.BuildingTime((long)sec);
		}
		
		/// <summary>
		/// 再出撃ゲージの更新.
		/// </summary>
		private void UpdateRespawnGauge()
		{
			// The gauge drains as re-sortie progresses: progress 0.25 gives 0.75.
			respawnGauge.value = 1f - heroModel.ReSortieProgress;
		}
	}
}
