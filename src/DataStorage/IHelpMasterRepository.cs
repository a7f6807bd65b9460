using Sisters;
using System.Collections.Generic;

namespace DataStorage
{
    /// <summary>
    /// Browsing is two-level. A big category yields its small categories, and that pair of strings
    /// selects one help master.
    /// </summary>
    public interface IHelpMasterRepository
    {
        /// <summary>
        /// ヘルプの大カテゴリーの一覧の取得
        /// </summary>
        /// <returns>大カテゴリーの一覧</returns>
        IList<string> GetBigCategories();

        /// <summary>
        /// ヘルプの小カテゴリーの一覧の取得
        /// </summary>
        /// <returns>小カテゴリーの一覧</returns>
        IList<string> GetSmallCategories(string bigCategory);

        /// <summary>
        /// ヘルプマスターの取得
        /// </summary>
        /// <returns>ヘルプマスター</returns>
        Sisters.HelpMaster GetHelpMaster(string bigCategory, string smallCategory);
    }
}
