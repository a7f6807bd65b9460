using System;
using UnityEngine;

namespace Home
{
    /// <summary>
    /// Loads what the home needs behind the loading screen, which is the scene's root meanwhile: the visited
    /// player's city, the shaders, the building atlases and, for the player's own home, the hero thumbnails.
    /// </summary>
    public class HomeLoader : MonoBehaviour
    {
        private LoadingScreen loadingScreen;
        private Action loadedCallback;

        public void LoadHomeBegin(Action loadCallback)
        {
            loadedCallback = loadCallback;
            // As before a battle, the loading screen's background is loaded before the screen opens.
            LoadTextureHelper.Load(LoadingBackground, () =>
            {
                loadingScreen = LoadingScreen.ShowWithRoot();

                if (HomeCtrl.Instance.IsMyHome)
                {
                    ShaderLoader.Load(LoadAtlases);
                    return;
                }
                Model.Instance.D.OtherPlayerService.GetOtherCityData(HomeCtrl.Instance.PersonId, city =>
                {
                    HomeCtrl.Instance.OtherCity = city;
                    ShaderLoader.Load(LoadAtlases);
                });
            });
        }

        private const string LoadingBackground = "ui-background.unity3d|bg-window-war";

        public void HideLoadingScreen()
        {
            if (loadingScreen == null)
            {
                return;
            }
            // The loading screen is the root: resetting the root gives it back, so the home's scene node can take
            // its place.
            UISceneManager.Instance.ResetRoot();
            loadingScreen = null;
        }

        private void LoadAtlases()
        {
            loadingScreen.ProgressMain = 0.5f;
            LoadBuildingAtlasHelper.Load(true, () =>
            {
                if (HomeCtrl.Instance.IsMyHome)
                {
                    // The hero thumbnails too, whose atlas the top UI's raid button shows.
                    LoadBuildingAtlasHelper.Load(false, () => LoadThumbnailHelper.Load(LoadEnd));
                }
                else
                {
                    LoadBuildingAtlasHelper.Load(HomeCtrl.Instance.OtherCity.Person.main_civilization_id, LoadEnd);
                }
            });
        }

        private void LoadEnd()
        {
            loadingScreen.ProgressMain = 1f;
            if (loadedCallback != null)
            {
                loadedCallback();
            }
        }
    }
}
