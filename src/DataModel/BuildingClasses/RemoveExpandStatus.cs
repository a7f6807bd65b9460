/*
 * Result codes for a RemoveExpand check: 0 allows the action, and 1 to 3 each name one reason it
 * is blocked.
 */
namespace DataModel.BuildingClasses
{
	public enum RemoveExpandStatus
	{
		AVAILABLE = 0,
		NOT_ENOUGH_MONEY = 1,
		NOT_ENOUGH_RESOURCE = 2,	
		IMPOSSIBLE = 3,				// 建物撤去できない地形
	};
}
