/*
 * Top-level help category exposing a title, its CategoryState and its IHelpSmallCategory children.
 */
using System.Collections.Generic;
using DataModel.HelpClasses;
using Sisters;

namespace DataModel
{
    public interface IHelpBigCategory
    {
        string Title { get; }

        /// <summary>
        /// StateにHideが入ってないか
        /// </summary>
        CategoryState GetBigCategoryState();

        /// <summary>
        /// 上と同じ理由で、Hideをふるい落とす
        /// </summary>
        IList<IHelpSmallCategory> GetSmallCategoryList();
    }
}
