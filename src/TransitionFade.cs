using UnityEngine;

/// <summary>
/// Fades a cover in over the screen being left and out over the one arriving; B becomes active under the cover.
/// </summary>
public class TransitionFade : Transition
{
    public const string Prefab = "Prefabs/Common/UI/TransitionFade";

    private readonly Color outColor;
    private readonly Color inColor;
    private UIWidget cover;

    public TransitionFade() : this(Color.black, Color.black)
    {
    }

    /// <summary>The cover takes the first colour while it comes and the second while it goes.</summary>
    public TransitionFade(Color outColor, Color inColor) : base(0.3f)
    {
        this.outColor = outColor;
        this.inColor = inColor;
    }

    public override TransitionActiveTiming ActiveTiming
    {
        get { return TransitionActiveTiming.Forward; }
    }

    protected override void Cover(bool forward, float progress)
    {
        if (cover == null)
        {
            GameObject obj = Daughters.ResourceManager.Spawn(Prefab, NGUIToolsAOE.GetUIRoot().transform, Daughters.CategoryEnum.Common, true);
            NGUIToolsAOE.AdjustDepth(obj, (int)UIScenePanelDepth.TransitionFade - NGUIToolsAOE.GetDepth(obj));
            cover = obj.GetComponent<UIWidget>();
        }
        cover.color = outColor;
        cover.alpha = progress;
    }

    protected override void Reveal(bool forward, float progress)
    {
        cover.color = inColor;
        cover.alpha = 1f - progress;
        if (progress >= 1f)
        {
            Release();
        }
    }

    public override void Cleanup()
    {
        base.Cleanup();
        Release();
    }

    private void Release()
    {
        if (cover != null)
        {
            Daughters.ResourceManager.Unspawn(cover.gameObject);
            cover = null;
        }
    }
}
