/*
 * Status of an enchant merge response. OK (0) is its only value.
 */
namespace DataModel.TroopsClasses
{
	public enum MergeEnchantResponseStatus
	{
		OK = 0,
	}
}
