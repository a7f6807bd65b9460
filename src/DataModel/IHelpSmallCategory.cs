/*
 * Single help entry with a title, description and image. GetState reads its CategoryState, and
 * ChangeState returns a bool.
 */
using DataModel.HelpClasses;
using Sisters;

namespace DataModel
{
    public interface IHelpSmallCategory
    {
        string Title { get; }

        string Description { get; }

        string Image { get; }

        CategoryState GetState();

        bool ChangeState();
    }
}
