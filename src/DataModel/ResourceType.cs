/*
 * Resource kinds: NONE is 0, and food, wood, stone and gold are numbered 1 to 4.
 */
namespace DataModel
{
	public enum ResourceType
	{
		NONE = 0,
		FOOD = 1,
		WOOD = 2,
		STONE = 3,
		GOLD = 4,
	}
}
