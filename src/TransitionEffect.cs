/*
 * Fades through the assigned TweenAlpha: Show enables it and plays forward from factor 0, or, with
 * bReverse, plays backward from factor 1.
 */
using UnityEngine;

/// <summary>
/// TweenAlphaによるトランジション
/// </summary>
public class TransitionEffect : MonoBehaviour
{
    [SerializeField]
    private TweenAlpha tweenAlpha;

    public void Show(bool bReverse = false)
    {
        tweenAlpha.enabled = true;

        if (bReverse)
        {
            tweenAlpha.tweenFactor = 1.0f;
            tweenAlpha.PlayReverse();
        }
        else
        {
            tweenAlpha.tweenFactor = 0.0f;
            tweenAlpha.PlayForward();
        }
    }
}
