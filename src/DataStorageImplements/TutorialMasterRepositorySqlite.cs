/*
 * Answers tutorial lookups by querying the connection on every call, building each filter text
 * from the argument with string.Format; nothing is cached, so the connection must stay usable for
 * the object's life.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
    public class TutorialMasterRepositorySqlite : ITutorialMasterRepository
    {
        private IDbConnection conn;

        public TutorialMasterRepositorySqlite(IDbConnection conn)
        {
            this.conn = conn;
        }

        public IEnumerable<TutorialSequenceMaster> GetTutorialSequenceMaster(int tutorialId)
        {
            // For tutorialId 3 the filter text is "tutorial_id = 3".
            return TutorialSequenceMaster.LoadAll(this.conn, string.Format("tutorial_id = {0}", tutorialId));
        }

        public BattleTutorialMaster GetBattleTutorialMaster(int battleTutorialId)
        {
            return BattleTutorialMaster.LoadAll(this.conn, string.Format("battle_tutorial_id = {0}", battleTutorialId)).FirstOrDefault();
        }
        
        public IEnumerable<EasyTutorialMaster> GetEasyTutorialMaster(EasyTutorialCategory category)
        {
            // The enum is cast to int so the filter holds its numeric value, not its name.
            return EasyTutorialMaster.LoadAll(this.conn, string.Format("tutorial_category = {0}", (int)category));
        }
    }
}
