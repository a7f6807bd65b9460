using System;
using Sisters;
using DataModelImplements;

namespace DataModel
{
	/// <summary>
	/// Values start at 1 and are fixed; they may be sent as post targets, so do not renumber.
	/// </summary>
	public enum PostSnsType
	{
		facebook = 1,	//facebook
		google_plus = 2,	//google+
		twitter = 3,	//twitter
	}

	/// <summary>
	/// Sharing prompts are shown once: after DidPromptPosting, ShouldPromptPosting stays false.
	/// </summary>
	public interface ISnsPostService
	{
		/// <summary>
		/// シェアを促すダイアログを見せるかどうかを返します
		/// </summary>
		bool ShouldPromptPosting { get; }

		/// <summary>
		/// 指定の投稿先に、テキストと画像を投稿します
		/// </summary>
		void PostContent(PostSnsType snsType, byte[] img, Action callback);

		/// <summary>
		/// シェアを促すダイアログを表示したことレコードしておきます
		/// 次回のShouldPromptPostingはfalseが返ります
		/// </summary>
		void DidPromptPosting();

		/// <summary>
		/// 投稿のデフォルトテキストを返します
		/// </summary>
		string GetDefaultText();

		/// <summary>
		/// 指定のレベルで投稿画像を生成すべきかどうかを返します
		/// </summary>
		bool ShouldCaptureLevelClear(CampaignLevel level);

		/// <summary>
		/// 指定のヒーローで投稿画像を生成すべきかどうかを返します
		/// </summary>
		bool ShouldCapture(IHero hero);

		/// <summary>
		/// 指定の昇格で画像を生成すべきかどうかを返します
		/// </summary>
		bool ShouldCapturePromotion(int division);

		/// <summary>
		/// タイトルで投稿画像を生成すべきかどうかを返します
		/// </summary>
		bool ShouldCaptureGameTitle();

		/// <summary>
		/// タイトルチュートリアル時で投稿画像を生成すべきかどうかを返します
		/// </summary>
		bool ShouldCaptureMaxAge();

	}
}
