/*
 * Status of a level cap-up merge response. OK (0) is its only value.
 */
namespace DataModel.TroopsClasses
{
	public enum MergeLevelCapUpResponseStatus
	{
		OK = 0,
	}
}
