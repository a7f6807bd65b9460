/*
 * Head icon over a worker in the home view. It scales with camera zoom every frame, forwards taps
 * to a registered callback, plays a one-shot alpha effect with a completion callback, and stacks
 * its sprite depths.
 */
using UnityEngine;
using System;
using Home;

public class WorkerHeadIcon : MonoBehaviour
{
    [SerializeField]
    public UISprite uiSprite;

    [SerializeField]
    public UISprite mark;

    [SerializeField]
    public UISprite light;

    [SerializeField]
    public GameObject effect;

    [SerializeField]
    public TweenAlpha tweenAlpha;

    [SerializeField]
    private UIWidget widget;

    private Action effectEndCallback = null;

    private Action onClickCallback;

    /// <summary>
    /// OnClickのコールバックを登録
    /// </summary>
    public Action OnClickCallback
    {
        set
        {
            onClickCallback = value;
        }
    }

    /// <summary>
    /// widget
    /// </summary>
    public UIWidget Widget
    {
        get
        {
            return widget;
        }
    }

    void Update()
    {
        // カメラの距離から比率を計算する
        Home.HomeCamera cameraCtrl = Home.HomeCtrl.Instance.CameraCtrl;
        // The ratio is 1 at minimum distance and 0 at maximum, so scale runs from 1 down to 0.75.
        // For example, min 10, max 30 and distance 20 give a ratio of 0.5 and a scale of 0.875.
        float distance = cameraCtrl.MaxDistance - cameraCtrl.CameraDistance;
        float whole = cameraCtrl.MaxDistance - cameraCtrl.MinDistance;
        float ratio = distance / whole;
        float scale = 0.75f + (ratio * 0.25f);
        transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// タッチ時の処理
    /// </summary>
    public void OnSimpleTap()
    {
        if (onClickCallback != null)
        {
            onClickCallback();
        }
    }

    /// <summary>
    /// エフェクト開始
    /// </summary>
    public void PlayEffect(Action callback)
    {
        effect.SetActive(true);
        tweenAlpha.enabled = true;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
        // Clearing before adding leaves exactly one finish handler across repeated plays.
        tweenAlpha.onFinished.Clear();
        tweenAlpha.onFinished.Add(new EventDelegate(OnTweenAlphaFinished));

        effectEndCallback = callback;
    }
    private void OnTweenAlphaFinished()
    {
        effect.SetActive(false);
        tweenAlpha.enabled = false;
        if (effectEndCallback != null)
        {
            effectEndCallback();
            // Cleared after running, so each play's callback fires once.
            effectEndCallback = null;
        }
    }

    /// <summary>
    /// 重なり順の調整
    /// </summary>
    public void SetDepth(int depth)
    {
        // The light sits one below the given depth and the mark one above: depth 10 gives 9, 10
        // and 11.
        light.depth = depth - 1;
        uiSprite.depth = depth;
        mark.depth = depth + 1;
    }

}
