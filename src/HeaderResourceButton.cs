using System;
using UnityEngine;

/// <summary>
/// One resource of the header: its amount and its bar of the storage capacity. A change is played
/// over a short time, counting the amount (or moving the bar) from the value shown to the new one;
/// a full store plays the max effect.
/// </summary>
public class HeaderResourceButton : MonoBehaviour
{
    [SerializeField]
    private HeaderUI.RefreshType type;
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private UIProgressBar progressBar;
    [SerializeField]
    private UIButton button;
    [SerializeField]
    private GameObject maxEffect;
    [SerializeField]
    private float duration = 0.5f;

    private float startVol;
    private float elapsed;

    public HeaderUI.RefreshType Type
    {
        get { return this.type; }
    }

    /// <summary>
    /// True while a change is playing.
    /// </summary>
    public bool IsPlay { get; private set; }

    /// <summary>
    /// True when the change playing moves the bar only.
    /// </summary>
    public bool IsProgressOnly { get; private set; }

    /// <summary>
    /// The value the playing change ends at: an amount, or a bar fraction when IsProgressOnly.
    /// </summary>
    public float CompVol { get; private set; }

    public bool IsEnableOnClick
    {
        set
        {
            if (this.button != null)
            {
                this.button.isEnabled = value;
            }
        }
    }

    public void ResourceChangeEffect(float delta)
    {
        this.Play(false, Convert.ToInt32(this.label.text), delta);
    }

    public void ResourceChangeProgress(float delta)
    {
        this.Play(true, this.progressBar.value, delta);
    }

    /// <summary>
    /// Shows the end value of the playing change at once.
    /// </summary>
    public void AnimComplete()
    {
        if (this.IsPlay)
        {
            this.Show(this.CompVol);
            this.IsPlay = false;
        }
    }

    /// <summary>
    /// Plays the max effect when the store is full; returns whether it plays.
    /// </summary>
    public bool ResourceMaxEffectJudgePlay()
    {
        bool isMax = this.progressBar != null && this.progressBar.value >= 1f;
        if (this.maxEffect != null)
        {
            this.maxEffect.SetActive(isMax);
        }
        return isMax;
    }

    public void ResourceMaxEffectStop()
    {
        if (this.maxEffect != null)
        {
            this.maxEffect.SetActive(false);
        }
    }

    private void Play(bool progressOnly, float from, float delta)
    {
        this.IsProgressOnly = progressOnly;
        this.startVol = from;
        this.CompVol = from + delta;
        this.elapsed = 0f;
        this.IsPlay = true;
    }

    private void Update()
    {
        if (!this.IsPlay)
        {
            return;
        }
        this.elapsed += Time.deltaTime;
        if (this.elapsed >= this.duration)
        {
            this.AnimComplete();
            return;
        }
        this.Show(Mathf.Lerp(this.startVol, this.CompVol, this.elapsed / this.duration));
    }

    private void Show(float vol)
    {
        if (this.IsProgressOnly)
        {
            this.progressBar.value = vol;
        }
        else
        {
            this.label.text = ((int)vol).ToString();
        }
    }
}
