/*
 * Result of a message send check: 0 allows sending, and 1 means the text contains an NG word.
 */
namespace DataModel
{
	public enum InformationSendMessageStatus
	{
		AVAILABLE = 0,
		NG_WORD = 1,
	}
}
