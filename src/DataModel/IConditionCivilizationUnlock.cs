namespace DataModel
{
    /// <summary>
    /// A condition that must be met before a civilization can be chosen.
    /// </summary>
    public interface IConditionCivilizationUnlock
    {
    }
}
