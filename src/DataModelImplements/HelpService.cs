/*
 * Builds help category objects from G.helpMRepos. Big categories hold only their key, and every
 * GetSmallCategoryList call rebuilds their small categories together with each one's help master.
 * Read state lives in G.personDataService and not in these objects. GetState reads it on each call
 * and ChangeState writes the read marker there. A big category's state therefore reflects marks
 * made through any small-category instance.
 */
using System.Collections.Generic;
using DataModel;
using DataModel.HelpClasses;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// Help categories from the help master, with their read state kept in the person data.
    /// </summary>
    public class HelpService : IHelpService
    {
        /// <summary>
        /// Only this exact stored value counts as read. Any other value GetHelpState returns, null
        /// included, makes the category New.
        /// </summary>
        private const string STATE_READ = "Read";

        public List<IHelpBigCategory> GetBigCategories()
        {
            var list = new List<IHelpBigCategory>();
            foreach (var big in G.helpMRepos.GetBigCategories())
            {
                list.Add(new HelpBigCategory(big));
            }
            return list;
        }

        private class HelpBigCategory : IHelpBigCategory
        {
            private readonly string key;

            public HelpBigCategory(string key)
            {
                this.key = key;
            }

            public string Title { get { return Localizer.Translate(key); } }

            /// <summary>
            /// Example: with three small categories and one of them New, the result is New. If all
            /// three are Read, it is Read. A big category with no small categories is None, not
            /// Read.
            /// </summary>
            public CategoryState GetBigCategoryState()
            {
                // The list is rebuilt from the repository on each call, so the states checked
                // below are the current person data.
                var smalls = GetSmallCategoryList();
                if (smalls.Count == 0)
                {
                    return CategoryState.None;
                }
                foreach (var small in smalls)
                {
                    if (small.GetState() == CategoryState.New)
                    {
                        return CategoryState.New;
                    }
                }
                return CategoryState.Read;
            }

            public IList<IHelpSmallCategory> GetSmallCategoryList()
            {
                var list = new List<IHelpSmallCategory>();
                foreach (var small in G.helpMRepos.GetSmallCategories(key))
                {
                    // The help master may be null. Description and Image then return empty strings
                    // instead of throwing.
                    list.Add(new HelpSmallCategory(key, small, G.helpMRepos.GetHelpMaster(key, small)));
                }
                return list;
            }
        }

        private class HelpSmallCategory : IHelpSmallCategory
        {
            private readonly string bigKey;
            private readonly string key;
            private readonly HelpMaster master;

            public HelpSmallCategory(string bigKey, string key, HelpMaster master)
            {
                this.bigKey = bigKey;
                this.key = key;
                this.master = master;
            }

            public string Title { get { return Localizer.Translate(key); } }

            public string Description { get { return master == null ? string.Empty : Localizer.Translate(master.description); } }

            public string Image { get { return master == null ? string.Empty : master.image; } }

            public CategoryState GetState()
            {
                return G.personDataService.GetHelpState(bigKey, key) == STATE_READ ? CategoryState.Read : CategoryState.New;
            }

            /// <summary>
            /// Marks the category read; true when it was new.
            /// </summary>
            public bool ChangeState()
            {
                // An already read category returns false without writing, so repeated calls store
                // the marker only once.
                if (GetState() == CategoryState.Read)
                {
                    return false;
                }
                G.personDataService.SetHelpState(bigKey, key, STATE_READ);
                return true;
            }
        }
    }
}
