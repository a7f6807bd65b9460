/*
 * Recolors a progress bar's sprite: normal below 1, full at 1 or above, keeping the sprite's
 * alpha; it reads UIProgressBar.current, so it must run as that bar's change callback.
 */
using UnityEngine;

/// <summary>
/// プログレスバー色限界値色変更スクリプト。
/// </summary>
public class HeaderProgBarColor : MonoBehaviour{
    [SerializeField] private UISprite bar;      // Bar。
    [SerializeField] private Color normal;      // 通常時の色。
    [SerializeField] private Color full;        // 限界値に達した時の色。

    /// <summary>
    /// 値が変わった際に呼ばれる。
    /// </summary>
    public void OnValueChanged() {
        Color color = (UIProgressBar.current.value < 1f) ? this.normal : this.full;
        this.bar.color = new Color(color.r, color.g, color.b, this.bar.alpha);
    }
}
