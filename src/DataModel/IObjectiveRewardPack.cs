/*
 * One objective reward: name, description, graphic, sort order, element type, element master id
 * and amount.
 */
using Sisters;

namespace DataModel
{
    public interface IObjectiveRewardPack
    {
        string Name { get; }
        string Description { get; }
        string Graphic { get; }
        int SortId { get; }
        GameElementType GameElementType { get; }
        int ElementMId { get; }
        int Amount { get; }
    }
}
