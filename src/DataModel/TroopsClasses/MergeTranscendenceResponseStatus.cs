/*
 * Status of a transcendence merge response. OK (0) is its only value.
 */
namespace DataModel.TroopsClasses
{
	public enum MergeTranscendenceResponseStatus
	{
		OK = 0,
	}
}
