/// <summary>
/// The states a screen or a piece of UI goes through: Hidden, Showing, Active, Hiding, and back to Hidden.
/// </summary>
public enum BasicUIState
{
    Undefined = 0,
    Hidden,
    Showing,
    Active,
    Hiding,
}
