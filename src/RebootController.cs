/*
 * Restarts the game in two stages. Execute moves to the reboot trampoline scene. When this
 * component starts there, it tears down the UI scene manager, resource managers, sound, the model,
 * atlases, data model, device info and network config, unloads unused assets, collects garbage and
 * loads the opening scene.
 */
using UnityEngine;
using System.Collections;
using Daughters;
using DataModel;
using Jackpot;

using Sisters;

/// <summary>
/// 画面系（シーンロード？）と周辺クラスをクリーンアップして、SceneName.RebootTrampolineに向かって遷移して、
/// 再起動のためのイベントハンドリング開始点に移動する。
/// これでUnityでハンドルできない周辺のリソースとUnityのリソースとしてもハンドルしないと、正常動作しない残りを解放する。
/// もっと、良い動作のチェック方法がない。
/// </summary>
public class RebootController : MonoBehaviour {
    public static bool Execute(bool isForced = true)
    {
        // Returning false when the trampoline scene is already loaded keeps a second call from
        // starting another reboot.
        if (Application.loadedLevelName == SceneName.RebootTrampoline.ToString())
        {
            return false;
        }

        if (isForced)
        {
            Game.Instance.ForcedChangeScene(SceneName.RebootTrampoline);
        }
        else
        {
            Game.Instance.ChangeScene(SceneName.RebootTrampoline);
        }
        return true;
    }



    IEnumerator Start()
    {
        yield return null;

        // UISceneManagerを初期化
        UISceneManager.Destroy();
        
        //ResourceManagerはリソース対策って書いてあるんだから、リソース管理的には2重管理していないはず。
        foreach (ResourceManagerImpl rmgr in FindObjectsOfType(typeof(ResourceManagerImpl)) as ResourceManagerImpl[])
        {
            Destroy(rmgr.gameObject);            
        }
        SoundManager.CleanOnReboot();
        Destroy(Model.Instance.gameObject);        
        
        AtlasManager.ReplaceAtlasTextureService.CleanOnReboot();

        Application.RegisterLogCallback(null);

        DataModelImplements.G.Clear();

        DeviceInfo.Destroy();
        Jackpot.Network.Config.Clean();

        // Assets are unloaded only after the managers and model above are destroyed, so whatever
        // those objects held can count as unused. The loop polls once per frame until the unload
        // finishes.
        var asyncOp = Resources.UnloadUnusedAssets();
        while (!asyncOp.isDone){ yield return null;}

        yield return null;

        System.GC.Collect();        
        // Loading the opening scene last lets its controller recreate the resource manager in
        // Awake after the teardown.
        Application.LoadLevel(SceneName.Opening.ToString());
    }
}
