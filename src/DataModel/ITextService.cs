/*
 * Checks user text and names and returns a status result. It also gives a text's length and the
 * maximum length for each text type.
 */
namespace DataModel
{
	public enum TextType
	{
		DEFAULT = 0,			// デフォルト
		ALLIANCE_BBS = 1,		// 同盟掲示板
		ALLIANCE_RECRUIT_COMMENT = 2,		// 同盟募集コメント
	}

    public interface ITextService
    {
		/// <summary>
		/// When no type is given, type defaults to TextType.DEFAULT.
		/// </summary>
		ITextStatusResult GetTextingStatus(string text, TextType type = TextType.DEFAULT);
		ITextStatusResult GetNamingStatus(string text);

		int GetTextLength(string text);

		/// <summary>
		/// 指定したタイプの文章が入力可能な最大文字数
		/// </summary>
		int GetMaxTextLength(TextType textType);
    }
}
