/*
 * Result of a move check: 0 allows the move, and 1 means there is no free space.
 */
namespace DataModel.BuildingClasses
{
	public enum MoveStatus 
	{
		AVAILABLE = 0,
		NOT_VACANT = 1,				// 空きスペースがない
	};
}
