using System;

/// <summary>
/// Something that happens in the player's own town and is shown there, one at a time, in the
/// order of its priority (the lowest first).
/// </summary>
public abstract class CityEvent : IComparable<CityEvent>
{
    public abstract CityEventPriority Priority { get; }

    /// <summary>
    /// Shows the event; callback runs once it is over.
    /// </summary>
    public abstract void Execute(Action callback);

    /// <summary>
    /// True when the other event tells the same thing, so it need not be queued again.
    /// </summary>
    public abstract bool Equals(CityEvent cityEvent);

    public int CompareTo(CityEvent other)
    {
        return Priority.CompareTo(other.Priority);
    }
}
