/*
 * Plays the secret box draw animation and handles taps on it. SetUp must run first: it stores the
 * result, takes the CompAndGacha on this object, puts the gained hero's and material textures on
 * its units, picks the star prefab for the rarity and starts a sound chosen by rarity tier. Update
 * checks each frame whether taps are allowed and, on release of the primary button, advances the
 * movie: a tap during Play skips to the end, and a tap at Finish stops the sound, opens the hero
 * detail result and clears spawned objects. The back key acts like a tap.
 */
using System.Collections.Generic;
using DataModel;
using Daughters;
using UnityEngine;

/// <summary>
/// ガチャ演出動画
/// </summary>
public class SecretBoxMovie : UISceneNode
{
    /// <summary>
    /// Set in SetUp; CanTapScreen only reads it after confirming secretBoxResult, which SetUp
    /// assigns in the same call.
    /// </summary>
    private CompAndGacha base_;

    public override string Name
    {
        get
        {
            return "Gacha";
        }
    }

    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.Animation;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.Attributes = UISceneAttributes.Animation;
    }

    public void SetUp(SecretBoxResult secretBoxResult, Texture2D gainHeroTex, IList<Texture2D> subs)
    {
        this.secretBoxResult = secretBoxResult;
        this.base_ = base.GetComponent<CompAndGacha>();
        this.base_.unit.material.mainTexture = gainHeroTex;
        // Sub textures fill material units in order; units beyond subs.Count keep their texture
        // and extra textures are ignored.
        for (int i = 0; i < this.base_.materialUnits.Length; i++)
        {
            if (i < subs.Count)
            {
                this.base_.materialUnits[i].material.mainTexture = subs[i];
            }
        }

        // Rarity is 1-based: rarity 1 uses stars[0] and rarity 5 uses stars[4], so rarity must lie
        // between 1 and stars.Length.
        this.base_.spawnInfos[1].resource = this.stars[secretBoxResult.GainHero.Rarity - 1];

        // Thresholds are checked from highest down, so a rarity takes the first tier it reaches;
        // one at or above super rare gets the SR sound even though it also meets the lower
        // thresholds. The stop and skip sounds below use the same order.
        if (secretBoxResult.GainHero.Rarity >= Model.Instance.D.Constant.SECRET_BOX_RARITY_SUPER_RARE)
        {
            SoundManager.Instance.PlaySE("Play_SE_GACHA_RARE_SR", this.gameObject);
        }
        else if (secretBoxResult.GainHero.Rarity >= Model.Instance.D.Constant.SECRET_BOX_RARITY_RARE_PLUS)
        {
            SoundManager.Instance.PlaySE("Play_SE_GACHA_RARE_Rplus", this.gameObject);
        }
        else if (secretBoxResult.GainHero.Rarity >= Model.Instance.D.Constant.SECRET_BOX_RARITY_RARE)
        {
            SoundManager.Instance.PlaySE("Play_SE_GACHA_RARE", this.gameObject);
        }
        else
        {
            SoundManager.Instance.PlaySE("Play_SE_GACHA_NORMAL", this.gameObject);
        }
    }

    private void Update()
    {
        if (!this.CanTapScreen())
        {
            return;
        }

        // True only on the frame the primary button is released, so holding does not repeat the
        // tap.
        if (Input.GetMouseButtonUp(0))
        {
            this.OnTapScreen();
        }
    }

    private bool CanTapScreen()
    {
        if (this.secretBoxResult == null)
        {
            return false;
        }

        if (this.secretBoxResult.GainHero == null)
        {
            return false;
        }
        
        // Taps wait while an in-transition exists and its status is not B.
        if (this.InTransition != null && this.InTransition.Status != TransitionState.B)
        {
            return false;
        }

        // Exit is set by the final tap, so later taps and back keys are ignored.
        if (this.base_.Status == CompAndGacha.MovieStatus.Exit)
        {
            return false;
        }

        return true;
    }

    private void OnTapScreen()
    {
        switch (this.base_.Status)
        {
            case CompAndGacha.MovieStatus.Finish:
                // Status moves to Exit before the hand-off, so this case cannot run twice.
                this.base_.Status = CompAndGacha.MovieStatus.Exit;

                if (secretBoxResult.GainHero.Rarity >= Model.Instance.D.Constant.SECRET_BOX_RARITY_SUPER_RARE)
                {
                    SoundManager.Instance.PlaySE("Stop_SE_GACHA_RARE_SR", this.gameObject);
                }
                else if (secretBoxResult.GainHero.Rarity >= Model.Instance.D.Constant.SECRET_BOX_RARITY_RARE_PLUS)
                {
                    SoundManager.Instance.PlaySE("Stop_SE_GACHA_RARE_Rplus", this.gameObject);
                }
                else if (secretBoxResult.GainHero.Rarity >= Model.Instance.D.Constant.SECRET_BOX_RARITY_RARE)
                {
                    SoundManager.Instance.PlaySE("Stop_SE_GACHA_RARE", this.gameObject);
                }
                else
                {
                    SoundManager.Instance.PlaySE("Stop_SE_GACHA_NORMAL", this.gameObject);
                }

                // The result is passed to the hero detail screen before the spawned objects are
                // cleared.
                HeroDetailScreen.ShowSecretBoxResult(this.secretBoxResult);

                this.GetComponent<CompAndGacha>().DestroySpawned();
                break;

            case CompAndGacha.MovieStatus.Play:
                // While in Skip, taps reach the empty case below and do nothing.
                this.base_.Status = CompAndGacha.MovieStatus.Skip;

                if (secretBoxResult.GainHero.Rarity >= Model.Instance.D.Constant.SECRET_BOX_RARITY_SUPER_RARE)
                {
                    SoundManager.Instance.PlaySE("Play_SE_GACHA_SKIP_SR", this.gameObject);
                }
                else if (secretBoxResult.GainHero.Rarity >= Model.Instance.D.Constant.SECRET_BOX_RARITY_RARE_PLUS)
                {
                    SoundManager.Instance.PlaySE("Play_SE_GACHA_SKIP_Rplus", this.gameObject);
                }
                else if (secretBoxResult.GainHero.Rarity >= Model.Instance.D.Constant.SECRET_BOX_RARITY_RARE)
                {
                    SoundManager.Instance.PlaySE("Play_SE_GACHA_SKIP_R", this.gameObject);
                }
                else
                {
                    SoundManager.Instance.PlaySE("Play_SE_GACHA_SKIP_N", this.gameObject);
                }

                // Null entries in the inspector array are skipped.
                foreach (var animator in this.animators)
                {
                    if (animator != null)
                    {
                        this.SkipCurrentAnimator(animator);
                    }
                }
                this.base_.SkipSpawn();
                break;

            case CompAndGacha.MovieStatus.Skip:
                break;
        }
    }

    private void SkipCurrentAnimator(Animator anim)
    {
        // Replays the layer-0 state it is in, passing the state's length as Play's normalized
        // start time, so playback moves ahead within that state instead of restarting at zero.
        AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
        float totalTime = stateInfo.length;
        anim.Play(stateInfo.nameHash, 0, totalTime);
    }
    
    public override void OnBackKey()
    {
        // Uses the same gating as a screen tap.
        if (this.CanTapScreen())
        {
            this.OnTapScreen();
        }
    }

    [SerializeField]
    private GameObject[] stars;
    
    [SerializeField]
    private Animator[] animators;

    private SecretBoxResult secretBoxResult;
}
