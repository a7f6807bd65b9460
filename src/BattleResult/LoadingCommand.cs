/*
 * Preloads the assets the battle result screen and its dialogs need, as the loading indicator
 * command run by BattleResultScreen.Show. Assets that are already present are only reserved. Every
 * other load adds one to required, and its completion callback adds one to count. isDone reports
 * completion when the two are equal, and Process does no work of its own.
 */
using System;

namespace BattleResult
{
    class LoadingCommand : ILoadingIndicatorCommand
    {
        /// <summary>
        /// required is the number of loads started and count the number finished; both start at 0.
        /// </summary>
        int required = 0;
        
        int count = 0;

        public LoadingCommand(bool isWin)
        {
            {
                var key = isWin ? "ui-background.unity3d|bg-window-win" : "ui-background.unity3d|bg-window-lose";
                // ReserveIfContains returning true means the asset is already present, so no load
                // is started or counted.
                if(!ResourceManager.ReserveIfContains(key))
                {
                    ++required;
                    ResourceManager.AddLoadRequest<UnityEngine.Texture2D>(
                        key,
                        Daughters.PriorityEnum.Asynchronous,
                        Daughters.LifeTimeEnum.OnLevelChange,
    	                (System.Type type, string name) => {
                            ++count;
    	                }
                    );
                }
            }
            {
                // Same effect prefab paths that BattleResultScreen.Init spawns for a win or a
                // loss.
                var key = isWin ? "Effects/Battle/bt009/bt009_prefab" : "Effects/Battle/bt010/bt010_prefab";
                if(!ResourceManager.ReserveIfContains(key))
                {
                    ++required;
                    ResourceManager.AddLoadRequest(
                        key,
                        Daughters.PriorityEnum.Asynchronous,
                        Daughters.LifeTimeEnum.OnLevelChange,
    	                (System.Type type, string name) => {
                            ++count;
    	                }
                    );
                }
            }
            // The hero shine texture is used only on a win, matching Init.
            if(isWin)
            {
                if(!ResourceManager.ReserveIfContains("ui-bg-hero-shine.unity3d|ui-bg-hero-shine"))
                {
                    ++required;
                    ResourceManager.AddLoadRequest<UnityEngine.Texture2D>(
                        "ui-bg-hero-shine.unity3d|ui-bg-hero-shine",
                        Daughters.PriorityEnum.Asynchronous,
                        Daughters.LifeTimeEnum.OnLevelChange,
    	                (System.Type type, string name) => {
                            ++count;
    	                }
                    );
                }
            }
            // The thumbnail load is always counted, so required is at least 1 and isDone starts
            // false.
            ++required;
            LoadThumbnailHelper.Load(() => {
                ++count;
            });
            {
                // in BattleResult, but this use asset only;
                int civilizationId = Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID;
                // Building atlas for the player's current civilization.
                string assetBundleName = DMUtility.GetBuildingAssetBundleName(civilizationId);
                string atlasName = DMUtility.GetBuildingAtlasName(civilizationId);
                string assetPath = DMUtility.AssetBundlePathOf(assetBundleName, atlasName);
                if(!ResourceManager.ReserveIfContains(assetPath))
                {
                    ++required;
                    ResourceManager.AddLoadRequest<UnityEngine.GameObject>(
                        assetPath,
                        Daughters.PriorityEnum.Asynchronous,
                        Daughters.LifeTimeEnum.OnLevelChange,
    	                (System.Type type, string name) => {
                            ++count;
    	                }
                    );
                }
            }
            {
                // in TechnologyTree, but this use asset only;
                string assetBundleName = DMUtility.GetBuildingAssetBundleName(null);
                string atlasName = DMUtility.GetBuildingAtlasName(null);
                string assetPath = DMUtility.AssetBundlePathOf(assetBundleName, atlasName);
                if(!ResourceManager.ReserveIfContains(assetPath))
                {
                    ++required;
                    ResourceManager.AddLoadRequest<UnityEngine.GameObject>(
                        assetPath,
                        Daughters.PriorityEnum.Asynchronous,
                        Daughters.LifeTimeEnum.OnLevelChange,
    	                (System.Type type, string name) => {
                            ++count;
    	                }
                    );
                }
            }
            {
                if(!ResourceManager.ReserveIfContains("Prefabs/Atlas/ui-TechnologyTreeAtlas"))
                {
                    ++required;
                    ResourceManager.AddLoadRequest<UnityEngine.GameObject>(
                        "Prefabs/Atlas/ui-TechnologyTreeAtlas",
                        Daughters.PriorityEnum.Asynchronous,
                        Daughters.LifeTimeEnum.OnLevelChange,
    	                (System.Type type, string name) => {
                            ++count;
    	                }
                    );
                }
            }
        }

        #region ILoadingIndicatorCommand implementation

        public bool isDone
        {
            get
            {
                // For example, with 3 loads started and 2 finished this returns false, and it
                // returns true once the third callback runs.
                return required == count;
            }
        }

        public void Process()
        {
        }

        #endregion
    }

}
