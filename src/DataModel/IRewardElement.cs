/*
 * Read-only data for one reward entry. It holds what the reward is and how many, its period and
 * received time, an unlimited-period flag and whether it can be claimed.
 */
namespace DataModel
{
    public interface IRewardElement
    {
        long ID { get; }

        Sisters.GameElementType GameElementType { get; }

        int ElementId { get; }

        string Description { get; }

        string Graphic { get; }

        string Name { get; }

        int Amount { get; }

        long Period { get; }

        long ReceivedTime { get; }

        bool IsIndefinitePeriod { get; }

		bool IsPossibleToClaime { get; }
    }
}
