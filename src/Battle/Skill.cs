/*
 * Drives a skill cut-in UI. SetSkillInfo rewinds the child tweens, loads the texture bundle and
 * takes a depth from a counter shared by all cut-ins. It fills either the player or the enemy
 * labels and texture and hides the other side. Play starts the tweens and the sound. When the
 * background tween finishes, OnCutinEnd runs the caller's callback, rewinds the tweens and returns
 * the object to the pool. SetSkillInfo has to come before Play, which uses the tween list it
 * fills.
 */
using System;
using UnityEngine;
using BattleModel;
using Daughters;

namespace Battle
{
    public class Skill : MonoBehaviour
    {
        /// <summary>
        /// Static depth state used by GetDepth for every cut-in, so overlapping cut-ins stack
        /// instead of sharing a depth.
        /// </summary>
        private static readonly int depthIncrement = 2;
        private static readonly float resetTime = 5.0f;
        private static readonly object lockObj = new object();
        private static float elapsedTime = 0.0f;

        #region -------- SerializeField --------

        [SerializeField]
        private UISprite backGround;

        [SerializeField]
        private UILabel playerSkillNameLabel;
        [SerializeField]
        private UILabel playerSkillDetailLabel;
        [SerializeField]
        private UITextureAdvance playerHeroTexture;

        [SerializeField]
        private UILabel enemySkillNameLabel;
        [SerializeField]
        private UILabel enemySkillDetailLabel;
        [SerializeField]
        private UITextureAdvance enemyHeroTexture;

        #endregion

        #region -------- Callback --------

        /// <summary>
        /// Set by each SetSkillInfo call, replacing any earlier callback.
        /// </summary>
        private Action onCutinEnd = null;

        #endregion

        #region -------- Private --------

        /// <summary>
        /// Null before SetSkillInfo and after OnCutinEnd; Pause and Resume check for this.
        /// </summary>
        private UITweener[] allTweens;

        private GameObject mGameObject;
        private float duration = 0;

        private static int depth = 0;

        #endregion

        #region -------- Properties --------

        public GameObject CachedGameObject {
            // Looks up gameObject once and reuses it.
            get { return mGameObject == null ? mGameObject = gameObject : mGameObject; }
        }
        /// <summary>
        /// tween系すべてのinspector::duration+delayの最大値
        /// </summary>
        public float Duration {
            // Computed once, as the largest duration + delay over all tweens, including inactive
            // ones. Tweens with (0.5, 0.2) and (0.3, 0.6) give 0.7 and 0.9, so the result is 0.9.
            // If every sum is 0 it is recomputed on each read.
            get {
                if(duration == 0) {
                    // tween系の名前空間が不明だったためあえてコレを使用
                    UITweener[] tweens = CachedGameObject.GetComponentsInChildren<UITweener>(true);
                    for(int i = 0, l = tweens.Length; i < l; i++) {
                        UITweener tween = tweens[i];
                        float sum = tween.duration + tween.delay;
                        if(duration < sum)
                            duration = sum;
                    }
                }

                return duration;
            }
        }

        #endregion

        public void SetSkillInfo(string bundleName, string spriteName, string skillName, string skillDetail, bool player, Action onCutinEnd = null)
        {
            this.onCutinEnd = onCutinEnd;

            UITweener tweener = backGround.GetComponent<UITweener>();
            // Wired only when a callback is given; earlier listeners are removed so a reused
            // instance does not fire them. Without a callback the tween never calls OnCutinEnd, so
            // the tweens are not rewound or unspawned here.
            if (tweener != null && onCutinEnd != null)
            {
                tweener.onFinished.Clear();
                EventDelegate.Add(tweener.onFinished, OnCutinEnd);
            }

            // tween系のコンポーネントを持った子階層が見つからない場合は省く
            this.allTweens = this.CachedGameObject.GetComponentsInChildren<UITweener>();
            for(int i = 0, l = allTweens.Length; i < l; i++) {
                allTweens[i].ResetToBeginning();
            }

            // 使いまわしによってはこれが必要
            // cutin専用のアセットバンドルなので当関数と一対一になる
            ResourceManager.AddLoadRequest(bundleName, PriorityEnum.Synchronous, LifeTimeEnum.Short);

            // The background takes the base depth and the labels and texture the next one;
            // GetDepth steps by 2 so the next cut-in draws above both.
            int baseDepth = GetDepth();
            backGround.depth = baseDepth;
            int childrenDepth = baseDepth + 1;

            // カットインプレイ中にdepth(浅)ゲージでdepthを更新する
            if (player)
            {
                // 味方はanchor座標に表示
                // 敵は各ui群の親に表示で問題ない
                playerSkillNameLabel.enabled = true;
                playerSkillDetailLabel.enabled = true;
                playerHeroTexture.enabled = true;

                enemySkillNameLabel.enabled = false;
                enemySkillDetailLabel.enabled = false;
                enemyHeroTexture.enabled = false;

                backGround.spriteName = "bg-skill-cutin-player";
                playerHeroTexture.Category = UITextureAdvance.Type.CutIn;
                playerHeroTexture.mainTexture = ResourceManager.Get<Texture2D>(bundleName);
                playerHeroTexture.Key = spriteName;
                playerSkillNameLabel.text = skillName;
                playerSkillDetailLabel.text = skillDetail;
                playerHeroTexture.depth = childrenDepth;
                playerSkillNameLabel.depth = childrenDepth;
                playerSkillDetailLabel.depth = childrenDepth;
            }
            else
            {
                playerSkillNameLabel.enabled = false;
                playerSkillDetailLabel.enabled = false;
                playerHeroTexture.enabled = false;

                enemySkillNameLabel.enabled = true;
                enemySkillDetailLabel.enabled = true;
                enemyHeroTexture.enabled = true;

                backGround.spriteName = "bg-skill-cutin-enemy";
                enemyHeroTexture.Category = UITextureAdvance.Type.CutIn;
                enemyHeroTexture.mainTexture = ResourceManager.Get<Texture2D>(bundleName);
                enemyHeroTexture.Key = spriteName;
                enemySkillNameLabel.text = skillName;
                enemySkillDetailLabel.text = skillDetail;
                enemyHeroTexture.depth = childrenDepth;
                enemySkillNameLabel.depth = childrenDepth;
                enemySkillDetailLabel.depth = childrenDepth;
            }
        }
        public void Play()
        {
            for (int i = 0, l = this.allTweens.Length; i < l; i++)
                this.allTweens[i].PlayForward();

            BattleSound.PlaySE("Play_SE_CUTIN_SKILL");
        }

        public void Pause()
        {
            // Disabling the tweens halts their progress without rewinding them.
            if(this.allTweens == null) return;

            for(int i = 0, l = this.allTweens.Length; i < l; i++)
                this.allTweens[i].enabled = false;
        }

        public void Resume()
        {
            if(this.allTweens == null) return;

            for(int i = 0, l = this.allTweens.Length; i < l; i++)
                this.allTweens[i].enabled = true;
        }

        private void OnCutinEnd()
        {
            if (onCutinEnd != null)
                onCutinEnd();

            // Tweens are rewound so the pooled object starts from the beginning when it is used
            // again.
            for (int i = 0, l = this.allTweens.Length; i < l; i++)
                this.allTweens[i].ResetToBeginning();

            this.allTweens = null;

            // The object is unspawned only when the pool has it marked as in use.
            if (ResourceManager.IsContainsUsed(CachedGameObject))
                ResourceManager.Unspawn(CachedGameObject);
        }

        /// <summary>
        /// Raises the shared depth by 2 on each call and returns it plus 60. The first call returns
        /// 62 and the next within 5 seconds of battle time returns 64. After a gap longer than
        /// resetTime the depth restarts at 0, so the call returns 60.
        /// </summary>
        private static int GetDepth()
        {
            lock (lockObj)
            {
                // A stored time of 0 is treated as never set and taken from the current battle
                // time.
                if (elapsedTime == 0.0f)
                {
                    elapsedTime = BattleModel.BattleTimer.elapsedTime;
                }

                var elapsedDiff = BattleModel.BattleTimer.elapsedTime - elapsedTime;
                if (elapsedDiff > resetTime)
                {
                    depth = -depthIncrement;
                }

                depth += depthIncrement;
                elapsedTime = BattleModel.BattleTimer.elapsedTime;
            }

            return depth + 60;
        }
    }
}
