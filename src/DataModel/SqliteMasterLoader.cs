/*
 * Binds the static repository slots in G to SQLite-backed master-data repositories over one open
 * connection, and reads the master-data version from that database. Preload sets the UI dictionary
 * mapping, the asset bundle repository and the localizer, while Load sets the remaining
 * repositories. Each call replaces whatever instances G held before.
 */
using System.Data;

using DataModelImplements;
using DataStorage;
using DataStorageImplements;
using Sisters;

namespace DataModel
{
    public class SqliteMasterLoader
    {
        /// <summary>
        /// Returns a sound repository without storing it in G, using the platform code from
        /// APIServerConnection rather than one supplied by the caller.
        /// </summary>
        public static ISoundMasterRepository GetTemporarySoundMasterConnector(IDbConnection conn)
        {
            return new SoundMasterRepositorySqlite(conn, APIServerConnection.PlatformCode);
        }

        public static void Preload(IDbConnection conn, LanguageCode lang)
        {
            G.uiDicMapping = new UIDicMappingSqlite(conn);
            G.assetbundleMRepos = new AssetBundleRepositorySqlite(conn);
            // The localizer is initialized from the same connection in the given language.
            Localizer.Initialize(conn, lang);
        }

        public static void Load(IDbConnection conn, int platformCode)
        {
            // Every repository built here shares the caller's connection.
            G.buildingMRepos = new BuildingMasterRepositorySqlite(conn);

            G.deckMRepos = new DeckServiceRepositorySqlite(conn);

            G.helpMRepos = new HelpMasterRepositorySqlite(conn);

            G.itemMRepos = new ItemMasterRepositorySqlite(conn);

            G.shopMRepos = new ShopMasterRepositorySqlite(conn);

            G.technologyMRepos = new TechnologyMasterDataSqlite(conn);

            G.unitMRepos = new UnitMasterRepositorySqlite(conn);

            G.battleMRepos = new AsyncBattleMasterRepoSqlite(conn);

            G.battleRobMRepos = new BattleRobMasterDataRepoSqlite(conn);

            G.purchaseMRepos = new PurchaseMasterRepositorySqlite(conn);

            G.campaignMRepos = new CampaignMasterRepositorySqlite(conn);

            G.allianceMRepos = new AllianceMasterRepositorySqlite(conn);

            G.countryMRepos = new CountryMasterRepositorySqlite(conn);

            G.gameElementDictionary = new GameElementDictionarySqlite(conn);

            G.constant = new ConstantMasterRepositorySqlite(conn);

            G.messageLoadingScreen = new MessageLoadingScreenSqlite(conn);

            G.topMessageMRepos = new TopMessageMasterRepositorySqlite(conn);

            G.playerMRepos = new PlayerMasterRepositorySqlite(conn);

            G.objectiveMRepos = new ObjectiveMasterRepositorySqlite(conn);

            G.secretboxMRepos = new SecretBoxMasterRepositorySqlite(conn);

            G.snsShareWordMRepos = new SnsShareWordMasterRepositorySqlite(conn);

            G.ngWordMRepos = new NgWordMasterRepositorySqlite(conn);

            G.tireMRepos = new TireMasterRepositorySqlite(conn);

            // Only the sound repository takes a platform code, and it uses the one passed in
            // rather than APIServerConnection.PlatformCode.
            G.soundMRepos = new SoundMasterRepositorySqlite(conn, platformCode);

            G.tutorialMRepos = new TutorialMasterRepositorySqlite(conn);

            G.motionEventMRepos = new MotionMasterRepositorySqlite(conn);

            G.parameter = new ParameterMasterRepositorySqlite(conn);

            G.parameterOverride = new ParameterOverrideMasterRepositorySqlite(conn);

            G.achievementMRepos = new AchievementMasterRepositorySqlite(conn);
        }

        /// <summary>
        /// Returns -1 when the masterdata_version table is absent, the version column of the first
        /// row read when the table exists, and 0 when the table has no rows.
        /// </summary>
        public static int GetVersion(IDbConnection conn)
        {
            // The table check runs first because selecting from a missing SQLite table raises an
            // error instead of returning no rows.
            using (var check = conn.CreateCommand())
            {
                check.CommandText =
                    "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'masterdata_version'";
                using (var hasTable = check.ExecuteReader())
                {
                    if (!hasTable.Read())
                    {
                        return -1;
                    }
                }
            }

            using (var select = conn.CreateCommand())
            {
                select.CommandText = "SELECT version FROM masterdata_version";
                using (var version = select.ExecuteReader())
                {
                    // The loop returns on its first row, so any further rows are ignored.
                    while (version.Read())
                    {
                        return version.GetInt32(0);
                    }
                }
            }

            // バージョンデータが一件もない場合に返す
            return 0;
        }
    }
}
