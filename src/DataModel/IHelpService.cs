/*
 * Entry point for help content that returns the big categories as a list.
 */
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
    public interface IHelpService
    {
        List<IHelpBigCategory> GetBigCategories();
    }
}
