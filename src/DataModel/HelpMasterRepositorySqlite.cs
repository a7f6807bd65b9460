/*
 * Loads every help master row once at construction into a list and answers all later queries by
 * scanning that list, so the connection is not used again. Big categories come back distinct, in
 * first-seen row order. Small categories are listed for each row under a given big category. A
 * single entry is found by matching both category keys.
 */
using System.Collections.Generic;
using System.Data;
using DataStorage;
using Sisters;

namespace DataModel
{
    public class HelpMasterRepositorySqlite : IHelpMasterRepository
    {
        private List<HelpMaster> helpMasters;

        public HelpMasterRepositorySqlite(IDbConnection conn)
        {
            IEnumerable<HelpMaster> tmp = HelpMaster.LoadAll(conn, string.Empty);

            helpMasters = new List<HelpMaster>();
            foreach (var master in tmp)
            {
                helpMasters.Add(master);
            }
        }

        public IList<string> GetBigCategories()
        {
            IList<string> keys = new List<string>();

            foreach (var master in helpMasters)
            {
                // List.Contains keeps each big category once while preserving the order rows were
                // loaded.
                if (!keys.Contains(master.help_big_category))
                {
                    keys.Add(master.help_big_category);
                }
            }

            return keys;
        }

        public IList<string> GetSmallCategories(string bigCategoryTransKey)
        {
            IList<string> keys = new List<string>();

            foreach (var master in helpMasters)
            {
                // Small categories are not de-duplicated, so two rows sharing a small category
                // under the same big category yield it twice.
                if (master.help_big_category != bigCategoryTransKey) continue;
                keys.Add(master.help_small_category);
            }

            return keys;
        }

        public HelpMaster GetHelpMaster(string bigCategoryTransKey, string smallCategoryTransKey)
        {
            foreach (var master in helpMasters)
            {
                if (master.help_small_category != smallCategoryTransKey) continue;
                if (master.help_big_category != bigCategoryTransKey) continue;

                // The first row matching both keys wins; the method returns null when no row
                // matches.
                return master;
            }
            return null;
        }
    }
}
