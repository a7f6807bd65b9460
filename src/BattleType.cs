/// <summary>
/// The kind of a battle, which decides the result screens it leads to.
/// </summary>
public enum BattleType
{
    Async,
    Campaign,
    Rob,
    Revenge
}
