/*
 * Outcome of a text check: a status, the input text, the resulting text and the NG word found, if
 * any.
 */
namespace DataModel
{
	/// <summary>
	/// テキストの状態
	/// </summary>
	public enum TextStatus
	{
		AVAILABLE = 0,	// 利用可能
		SHORT = 1,
		LONG = 2,
		NGWORD = 3,
	}

    public interface ITextStatusResult
    {
		TextStatus Status { get; }

		string SourceText { get; }

		string FinalText { get; }

		string IncludedNgWord { get; }
    }
}
