/// <summary>
/// One step of a guided-objective sequence. GuideObjectiveUI ticks it every frame and moves on
/// when it is complete, or ends the sequence when it has failed.
/// </summary>
public abstract class AbstractGuideObjectiveCommand
{
    public bool IsComplete { get; protected set; }

    public bool IsFail { get; protected set; }

    protected bool IsPause { get; private set; }

    /// <summary>Whether the step can run now; a step that can't ends the sequence.</summary>
    public virtual bool Validate()
    {
        return true;
    }

    public virtual void Update()
    {
    }

    public virtual void LateUpdate()
    {
    }

    public virtual void Pause()
    {
        IsPause = true;
    }

    public virtual void Resume()
    {
        IsPause = false;
    }

    public abstract void Hide();
}
