/*
 * Fields every owned item shares: amount, amount limit, name, graphic and description.
 */
namespace DataModel
{
    public interface IMyItemBase
    {
        int Amount { get; }
        string Name { get; }
        string Graphic { get; }
        string Description { get; }

        int AmountLimit { get; }
    }
}
