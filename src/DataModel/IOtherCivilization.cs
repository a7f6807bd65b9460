/*
 * Civilization id and age within another player's city.
 */
namespace DataModel
{
    public interface IOtherCivilization
    {
        int CivilizationId { get; }
        int Age { get; }
    }
}
