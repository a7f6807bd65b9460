/*
 * Shows a hero unit's thumbnail, placed on a player or enemy layer, and turns the hero's buffs and
 * heals into effects on it. Open spawns the prefab only when thumbnailDict has no entry for the
 * model's ModelKey. It then runs Init, which picks the panel layer, prepares the hero's thumbnail
 * bundle, sets the image and subscribes to the model's buff and heal events. Close removes those
 * subscriptions from the registered thumbnail before the base Close, so every Init needs a
 * matching Close to detach the handlers. Dead plays the death effect and sound, or fades the
 * widget out.
 */
using BattleModel;
using DataModel;
using NGTools;
using Sisters;

namespace Battle.UI
{
    /// <summary>
	/// if[Heroのサムネイル]
	/// </summary>
	public class BattleHeroThumb : BattleUIThumbBase
    {
        private BattleHeroParameterModel heroParam;

        public static BattleHeroThumb Open(UnityEngine.GameObject anchorObject, BattleBasicModel model)
        {
            BattleUIThumbBase thumb;
            // A repeated Open for a ModelKey already in the dictionary returns null and spawns
            // nothing.
            if (thumbnailDict.TryGetValue(model.ModelKey, out thumb))
            {
                return null;
            }

            var go = BattleUIController.Instance.Spawn(
                "Prefabs/SceneBattle/UI/RingMenu/BattleHeroThumb",
                BattleUIController.BattleUILayer.Thumbnail,
                true);

            var component = go.GetComponent<BattleHeroThumb>();
            component.Init(model);
            component.anchorObject = anchorObject;

            return component;
        }

        public static void Close(BattleHeroModel model)
        {
            // Without a BattleCtrl instance the method returns before it detaches handlers or
            // closes anything.
            if (BattleCtrl.Instance == null)
            {
                return;
            }

            // 死亡アニメーション中なら閉じない
            if (model.IsPlayerGroup() && model.IsSortying() && BattleCtrl.Instance.IsPlayingStatus)
            {
                return;
            }

            BattleUIThumbBase thumb;
            if (!thumbnailDict.TryGetValue(model.ModelKey, out thumb))
            {
                return;
            }

            // The handlers removed here are the same method groups that Init added, which is what
            // lets the delegate removal match them.
            BattleHeroThumb heroThumb = thumb as BattleHeroThumb;
            model.RemoveBuffHandler(heroThumb.OnBuffAdded, heroThumb.OnBuffRemoved);
            model.HeroParam.OnHealed -= heroThumb.ShowHealEffect;

            BattleUIThumbBase.Close(model);
        }

        //=================================
        // method
        //=================================
        public void Dead()
        {
            if (isShowThumb)
            {
                ShowEffect(EffectType.Dead);
                BattleSound.PlaySE("Play_SE_BATTLE_ICON_DEAD", null);

                // Widgetを非表示に
                Widget.alpha = 0;

                // No completion callback is passed to OnDead here, unlike the building thumbnail,
                // which closes itself from that callback.
                StartCoroutine(OnDead(null));
            }
            else
            {
                UIAnimationUtil.FadeOut(Widget, 0.5f, 0, GoEaseType.Linear, null);
            }
        }

        /// <summary>
        /// サムネイルのセットアップ
        /// </summary>
        protected override void Init(BattleBasicModel model)
        {
            BattleHeroModel heroModel = model as BattleHeroModel;
            this.heroParam = heroModel.HeroParam;

            // ヒーローのサムネイルはプレイヤーと敵の出て来る場所が違う
            if (model.IsPlayerGroup())
            {
                // Player heroes use PlayerHeroThumbnail and enemies use EnemyHeroThumbnail.
                // PanelLayer is assigned before base.Init is called, so it is already set when the
                // base setup runs.
                this.PanelLayer = BattleUIController.BattleUILayer.PlayerHeroThumbnail;
            }
            else
            {
                this.PanelLayer = BattleUIController.BattleUILayer.EnemyHeroThumbnail;
            }

            // Base
            base.Init(model);
            // When ResourceManager knows the bundle file, the thumbnail bundle is reserved if
            // present. Otherwise it is requested with Synchronous priority and an OnLevelChange
            // lifetime. Both happen before SetThumbnail reads from that bundle name.
            if (ResourceManager.Contains(this.heroParam.HeroThumbBundleFile))
            {
                if (!ResourceManager.ReserveIfContains(this.heroParam.HeroThumbBundleName))
                {
                    ResourceManager.AddLoadRequest<UnityEngine.GameObject>(this.heroParam.HeroThumbBundleName, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
                }
            }
            // サムネイル画像
            SetThumbnail(this.heroParam.HeroThumbBundleName, this.heroParam.HeroGraphicName);


            // Close undoes these subscriptions; if Close is skipped, the model keeps calling into
            // this thumbnail.
            heroModel.SetBuffHandler(OnBuffAdded, OnBuffRemoved);
            heroModel.HeroParam.OnHealed += ShowHealEffect;

            if (Widget != null)
            {
                Widget.alpha = 1f;
            }

            // 設定画面の内容を反映させます
            ResetAnchors();
        }

        protected override UnityEngine.Material GetMaterial()
        {
            // Instantiate gives each thumbnail its own copy of DoubleSpriteMat, so changes to one
            // thumbnail's material do not reach the shared asset or other thumbnails.
            return UnityEngine.Object.Instantiate(DoubleSpriteMat) as UnityEngine.Material;
        }

        /// <summary>
        /// タイプアイコン
        /// </summary>
        protected override void SetTypeIcon()
        {
            this.typeIcon.spriteName = this.heroParam.SoldierTypeIconName;
        }

        /// <summary>
        /// 効果表示追加
        /// </summary>
        /// <param name="buff"></param>
        private void OnBuffAdded(Buff buff)
        {
            // An invincibility buff shows the Invincibility effect as well as the positive or
            // negative effect that every buff gets.
            if (buff.BuffTarget == SkillStateChangeTarget.invincible)
            {
                ShowEffect(EffectType.Invincibility);
            }

            if (buff.IsDebuff)
            {
                ShowEffect(EffectType.NegativeSkill);
            }
            else
            {
                ShowEffect(EffectType.PositiveSkill);
            }
        }

        /// <summary>
        /// 効果表示削除
        /// </summary>
        /// <param name="buff"></param>
        private void OnBuffRemoved(Buff buff)
        {
            if (buff.BuffTarget == SkillStateChangeTarget.invincible)
            {
                // effectDict holds one effect per type. The entry is removed from the dictionary
                // before Dispose, so the dictionary is not left holding a disposed effect.
                if (this.effectDict.ContainsKey(EffectType.Invincibility))
                {
                    EffectBase effect = this.effectDict[EffectType.Invincibility];
                    this.effectDict.Remove(EffectType.Invincibility);
                    effect.Dispose();
                }
            }

            if (buff.IsDebuff)
            {
                if (this.effectDict.ContainsKey(EffectType.NegativeSkill))
                {
                    EffectBase effect = this.effectDict[EffectType.NegativeSkill];
                    this.effectDict.Remove(EffectType.NegativeSkill);
                    effect.Dispose();
                }
            }
            else
            {
                if (this.effectDict.ContainsKey(EffectType.PositiveSkill))
                {
                    EffectBase effect = this.effectDict[EffectType.PositiveSkill];
                    this.effectDict.Remove(EffectType.PositiveSkill);
                    effect.Dispose();
                }
            }
        }

        /// <summary>
        /// 回復発動時、アイコンにアニメーションを表示する
        /// </summary>
        /// <param name="healValue"></param>
        private void ShowHealEffect(int healValue)
        {
            // The heal amount is not used; every heal shows the same Healing effect.
            ShowEffect(EffectType.Healing);
        }
    }
}
