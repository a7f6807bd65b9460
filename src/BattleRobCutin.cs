using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The cut-in shown in the town when a raider arrives: the raider's name and icon, shown for a
/// while over the UI root, then removed.
/// </summary>
public class BattleRobCutin : MonoBehaviour
{
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UISprite iconSprite;
    [SerializeField] private float displayTime = 2f;

    private Action onComplete;

    /// <summary>Spawns the cut-in under the UI root; onComplete runs once it has gone.</summary>
    public static void Show(string name, string iconGraphic, Action onComplete)
    {
        Transform root = NGUIToolsAOE.GetUIRoot().transform;
        GameObject obj = ResourceManager.Spawn(ResType.HOME_BATTLE_ROB_CUTIN_PREFAB, root, Daughters.CategoryEnum.Home, true);
        obj.GetComponent<BattleRobCutin>().Setup(name, iconGraphic, onComplete);
    }

    private void Setup(string name, string iconGraphic, Action onComplete)
    {
        this.onComplete = onComplete;
        nameLabel.text = name;
        // The hero thumbnails are loaded first: the raid's button takes its icon from them when the cut-in has gone.
        LoadThumbnailHelper.Load(() =>
        {
            iconSprite.atlas = LoadThumbnailHelper.Get(iconGraphic, Daughters.CategoryEnum.Home);
            iconSprite.spriteName = iconGraphic;
            StartCoroutine(Play());
        });
    }

    private IEnumerator Play()
    {
        yield return new WaitForSeconds(displayTime);
        var callback = onComplete;
        onComplete = null;
        ResourceManager.Unspawn(gameObject);
        if (callback != null)
        {
            callback();
        }
    }
}
