/*
 * Minimal country record with an integer id and a symbol graphic name.
 */
namespace DataModel
{
    public interface ICountry
    {
        int Id { get; }
        string SymbolGraphic { get; }
    }
}
