/*
 * Shows one hero's skill in the ring menu: an icon, a remaining/limit counter built from digit
 * sprites, and a grayout overlay whose fill follows the skill's state. Open caches the parent menu
 * and the hero's BattleHeroParameterModel and measures the grayout's usable height. It then calls
 * SetIcomView, which builds the fixed parts and evaluates the gauge once through UpdateSkillgauge.
 * UpdateSkillgauge sets needUpdate while an ability's duration runs or a reload is in progress,
 * and Update re-runs it every frame until a branch clears the flag. Tapping issues a
 * UseSkillCommand and closes the parent menu, unless the skill can't be used now or is passive.
 */
using BattleModel;
using Sisters;
using UnityEngine;

namespace Battle.UI
{
	/// <summary>
	/// 戦闘マーカとユニット間に線で接続した画面(HeroRingMenu)で
	/// スキルの表示を行うためのクラス
	/// </summary>
	public class HeroRingMenuSkillItem : RingMenuItemBase
	{
		/// <summary> スキルアイコンを表示するスプライト </summary>
		[SerializeField] private UISprite spSkillIcon;
		/// <summary> スキルの未所持状況を表示するスプライト </summary>
		[SerializeField] private UISprite spGrayout;
		/// <summary> スキルの状態に応じた横線 </summary>
		[SerializeField] private UISprite spLine;
		/// <summary> 枠 </summary>
		[SerializeField] private UISprite spFrame;
		/// <summary> スキルの残り回数表示用のNumSpriteを内包したゲームオブジェクト </summary>
		[SerializeField] private UISmartGrid numRoot;
		/// <summary> 横方向に配置するスキルの数値用NumSprite </summary>
		[SerializeField] private UISprite[] spNums;
		/// <summary> スキルが全敵対象のものか表示するスプライト </summary>
		[SerializeField] private UISprite allSkillIcon;

		/// <summary> スキルがアビリティ化かの文字列 </summary>
		private readonly string ActiveSkillFrame = "btn-skill-active";
		/// <summary> スキルがアビリティ未化かの文字列 </summary>
		private readonly string ProgressingSkillFrame = "btn-skill-progressing";
		/// <summary> スラッシュの文字列 </summary>
		private readonly string Slash = "txt-num-slash";
		/// <summary> 親になるHeroRingMenu </summary>
		HeroRingMenu parentMenu;
		/// <summary> 使用する士官のパラメータ情報 </summary>
		BattleHeroParameterModel param;
		/// <summary> パディングを除いたスプライトの高さ </summary>
		float lineHeight;
		/// <summary> Updateが必要か </summary>
		bool needUpdate;

		/// <summary>
		/// Polls only while needUpdate is set; the usable and deactivated branches clear it, and
		/// polling then stops.
		/// </summary>
		void Update()
		{
			if (!needUpdate)
			{
				return;
			}
			UpdateSkillgauge();
		}

		/// <summary>
		/// 表示を開始
		/// </summary>
		/// <param name="parentMenu"> 親にあたるHeroRingMenu </param>
		public void Open(HeroRingMenu parentMenu)
		{
			this.parentMenu = parentMenu;
			param = parentMenu.HeroModel.ParameterModel as BattleHeroParameterModel;
			// Cleared before the gauge is evaluated, so a reused item doesn't keep polling for a
			// previous hero.
			needUpdate = false;
			numRoot.gameObject.SetActive(false);

			// Despite its name, this sums the vertical (top and bottom) padding of the grayout
			// sprite.
			int paddingWidth = 0;
			UISpriteData atlasSprite = spGrayout.GetAtlasSprite();
			if (atlasSprite.hasPadding)
			{
				paddingWidth += atlasSprite.paddingBottom + atlasSprite.paddingTop;
			}
			// Example: grayout height 100 with top padding 4 and bottom padding 6 gives lineHeight
			// 90, which UpdateReloadingSkill uses to place the reload line.
			lineHeight = spGrayout.height - paddingWidth;
			SetIcomView();
		}

		/// <summary>
		/// 士官ダイアログでのクリック時の処理
		/// </summary>
		public override void OnMenuClick()
		{
			// Passive skills, and skills the hero can't use right now, ignore taps.
			if (!parentMenu.HeroModel.CanUseSkill() ||
				param.SkillType == HeroSkillType.passive)
			{
				return;
			}

			// The new command instance is not stored.
			new UseSkillCommand(parentMenu.HeroModel);
			if (parentMenu != null)
			{
				parentMenu.Close();
			}
		}

		/// <summary>
		/// No use.
		/// </summary>
		public override void OnMenuLongTap()
		{
		}

		/// <summary>
		/// 使用するスキルを示すアイコンの表示を行う
		/// </summary>
		private void SetIcomView()
		{
			// Without a skill, the skill icon sprite is left unchanged; only the frame, grayout
			// and counter are set.
			if (!param.HasSkill)
			{
				spFrame.spriteName = ProgressingSkillFrame;
				spGrayout.gameObject.SetActive(true);
				numRoot.gameObject.SetActive(false);
			}
			else
			{
				spSkillIcon.spriteName = param.SkillGraphicName;
				if (param.SkillType == HeroSkillType.passive)
				{
					spFrame.spriteName = ProgressingSkillFrame;
					spGrayout.gameObject.SetActive(false);
					numRoot.gameObject.SetActive(false);
				}
				else if (param.SkillType == HeroSkillType.active)
				{
					// Digits are written right to left from the array's last slot. Example: limit
					// 3 and remaining 12 fill the slots from the end with 3, slash, 2, 1, which
					// reads "12/3".
					int slotFromRight = 1;
					int limit = param.SkillCountLimit;
					while (limit != 0)
					{
						spNums[spNums.Length - slotFromRight].spriteName = string.Format("txt-num-{0}", (limit % 10));
						spNums[spNums.Length - slotFromRight].gameObject.SetActive(true);
						limit /= 10;
						slotFromRight++;
					}

					spNums[spNums.Length - slotFromRight].spriteName = Slash;
					spNums[spNums.Length - slotFromRight].gameObject.SetActive(true);
					slotFromRight++;

					// A zero count would skip the digit loop, so a single 0 is written explicitly.
					if(param.SkillRemainCount == 0)
					{
						spNums[spNums.Length - slotFromRight].spriteName = string.Format("txt-num-{0}", 0);
						spNums[spNums.Length - slotFromRight].gameObject.SetActive(true);
						slotFromRight++;
					}
					else
					{
						limit = param.SkillRemainCount;
						while (limit != 0)
						{
							spNums[spNums.Length - slotFromRight].spriteName = string.Format("txt-num-{0}", (limit % 10));
							spNums[spNums.Length - slotFromRight].gameObject.SetActive(true);
							limit /= 10;
							slotFromRight++;
						}
					}
					
					// slotFromRight now points one slot left of the last written one. Every slot
					// from there down to index 0 is hidden, so digits left over from a longer
					// earlier value disappear.
					for (int count = (spNums.Length - slotFromRight); count >= 0; count--)
					{
						spNums[count].gameObject.SetActive(false);
					}
					numRoot.gameObject.SetActive(true);
					allSkillIcon.cachedGameObject.SetActive(param.HasAllTargetSkill);
					spGrayout.gameObject.SetActive(true);
					// Evaluates the gauge once right away; this sets needUpdate when per-frame
					// updates are needed.
					UpdateSkillgauge();
				}
			}
		}

		/// <summary>
		/// スキルゲージ更新
		/// </summary>
		void UpdateSkillgauge()
		{
			// Branch order matters: usable first, then out of uses, then an ability's duration
			// running, then reloading. Any other state is shown as deactivated.
			if (param.CanUseSkill())
			{
				spGrayout.fillAmount = 0;
				spLine.gameObject.SetActive(false);
				spFrame.spriteName = ActiveSkillFrame;
				needUpdate = false;
			}
			else if (param.SkillRemainCount == 0)
			{
				UpdateSkillGaugeDeactive();
			}
			else if (param.SkillEndTimeLimit > 0f)// spanアビリティ実行中
			{
				// During the ability's duration the icon is fully grayed with the progressing
				// frame, and polling continues so its end is noticed.
				spLine.gameObject.SetActive(false);
				spGrayout.fillAmount = 1;
				spFrame.spriteName = ProgressingSkillFrame;
				needUpdate = true;
			}
			else if (param.SkillReloadTimeLimit > 0f)// CT中
			{
				UpdateReloadingSkill();
			}
			else
			{
				UpdateSkillGaugeDeactive();
			}
		}

		/// <summary>
		/// 無効
		/// </summary>
		void UpdateSkillGaugeDeactive()
		{
				// Full grayout with the active frame and polling stops; Update won't refresh the
				// gauge again until something calls UpdateSkillgauge.
				spGrayout.fillAmount = 1;
				spLine.gameObject.SetActive(false);
				spFrame.spriteName = ActiveSkillFrame;
				needUpdate = false;
		}

		/// <summary>
		/// リロード
		/// </summary>
		void UpdateReloadingSkill()
		{
			// The grayout shrinks as the reload progresses: progress 0.25 gives fillAmount 0.75.
			spGrayout.fillAmount = 1f - param.GetSkillReloadProgress();
			spLine.gameObject.SetActive(true);
			// The line sits at a height proportional to progress: with lineHeight 90 and progress
			// 0.25, y = 90 × (0.25 − 0.5) = −22.5.
			spLine.transform.localPosition = new Vector3(0, lineHeight * (param.GetSkillReloadProgress() - 0.5f), 0);
			// Lerp maps fill 0..1 onto −1..1, and asin then cos gives the chord width of a circle
			// at that height. Fill 0.5 → 0 → cos 0 = 1 (full width); fill 1 → 1 → cos(π/2) = 0 (no
			// width).
			float radian = Mathf.Asin(Mathf.Lerp(-1f, 1f, spGrayout.fillAmount));
			spLine.width = (int)(Mathf.Cos(radian) * spGrayout.width);
			spFrame.spriteName = ActiveSkillFrame;
			needUpdate = true;
		}
	}
}
