/*
 * Attaches a controller to a BattleTargetEffect's target GameObject, reusing the one already
 * there. Setup binds the effect, sets the hero flag and resets the play-once flag. Play and
 * PlayOnce start the effect, and Update keeps hero effects unrotated. Update also calls a one-shot
 * end callback when the effect reports it has finished. Delete disposes the effect, and later
 * calls then do nothing.
 */
using System;
using UnityEngine;
using Daughters;

/*
 * ターゲットの効果クラス
*/
public class TargetEffect : MonoBehaviour
{
    /*
     * ターゲットエフェクト
    */
    private BattleTargetEffect effect = null;
    private bool isHero = false;

    public static TargetEffect Setup(BattleTargetEffect effect, bool isHero = false)
    {
        TargetEffect targetEffect = effect.Target.GetComponent<TargetEffect>();
        if (targetEffect == null)
        {
            targetEffect = effect.Target.AddComponent<TargetEffect>();
        }

        targetEffect.effect = effect;
        targetEffect.isHero = isHero;
        // A re-bound effect can be started again by PlayOnce.
        targetEffect.alreadyPlay = false;
        return targetEffect;
    }

    public void Delete()
    {
        if (this.effect != null)
        {
            this.effect.Dispose();
            this.effect = null;
        }
    }

    /*
     * エフェクトの開始
    */
    public void Play()
    {
        if (this.effect != null)
        {
            this.effect.Play();
            this.alreadyPlay = true;
        }
    }

    public void Play(Action animationEndCallback)
    {
        this.onAnimationEnd = animationEndCallback;
        Play();
    }

    /**
     * １回のみエフェクトを開始
    **/
    private bool alreadyPlay = false;

    public void PlayOnce()
    {
        // Stays blocked until Setup binds an effect again.
        if (alreadyPlay) return;
        Play();
    }

    /*
     * 再生位置の変更
    */
    public void Seek(float seekTime)
    {
        if (this.effect != null)
        {
            this.effect.Seek(seekTime);
        }
    }
    
    /*
     * アニメーションの再生が終了したか
    */
    public bool IsAnimationEnd()
    {
        if (this.effect != null)
        {
            return this.effect.IsEnd();
        }
        // With no effect this returns false, so a pending end callback is never called.
        return false;
    }
    /*
     * エフェクトをポーズにする
    */
    public void Pause()
    {
        if (effect != null)
            this.effect.Pause();
    }

    /*
     * エフェクトのポーズを解除する
    */
    public void Resume()
    {
        if (effect != null)
            this.effect.Resume();
    }

    private void Update()
    {
        if (isHero && effect != null)
        {
            // Keeps a hero's effect upright in the world whatever the parent's rotation.
            effect.CachedTransform.rotation = Quaternion.identity;
        }

        if (onAnimationEnd != null && IsAnimationEnd())
        {
            onAnimationEnd();
            // Cleared after the call so the callback runs only once.
            this.onAnimationEnd = null;
        }
    }

    private Action onAnimationEnd = null;
}
