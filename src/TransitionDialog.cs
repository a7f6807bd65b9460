using UnityEngine;

/// <summary>
/// Opens a dialog over the screen, which stays visible behind a backdrop of the given colour.
/// </summary>
public class TransitionDialog : Transition
{
    public static readonly Color DefaultBackColor = new Color(0f, 0f, 0f, 0.5f);

    public TransitionDialog() : this(DefaultBackColor)
    {
    }

    public TransitionDialog(Color backColor) : this(0.2f, backColor)
    {
    }

    public TransitionDialog(float duration, Color backColor) : base(duration)
    {
        BackColor = backColor;
    }

    public Color BackColor { get; private set; }

    /// <summary>Set when the dialog replaces another one, whose backdrop it keeps.</summary>
    public bool PreviousWasDialog { get; set; }

    protected override void Reveal(bool forward, float progress)
    {
        float scale = forward ? progress : 1f - progress;
        if (PreviousWasDialog && forward)
        {
            scale = 1f;
        }
        B.transform.localScale = Vector3.one * Mathf.Max(scale, 0.01f);
    }
}
