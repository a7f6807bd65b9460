/*
 * Runs a picture tutorial for one screen kind until that kind is cleared. A static Show asks the
 * tutorial service for the kind's pages, loads the prefab and adds it as an overlay screen; the
 * new instance's Setup keeps the pages and shows the first. Each tap or back key moves index on,
 * and past the last page the kind is marked cleared, the screen removed and the callback run.
 * Preload loads the prefab and every page texture asynchronously beforehand, so the synchronous
 * loads in Show and ShowPage can find them already held.
 */
using System;
using System.Collections.Generic;
using DataModel;
using UnityEngine;

/// <summary>
/// The short picture tutorial that a screen shows the first time it opens: one page at a time,
/// each a picture with its description, turned by a tap. After the last page the kind is marked
/// cleared, so it is not shown again. The Preload methods load the pages beforehand.
/// </summary>
public class EasyTutorialUI : UISceneNode
{
    public override UISceneAttributes Attributes { get { return UISceneAttributes.Overlay; } }

    [SerializeField]
    private UITexture pageTexture;
    [SerializeField]
    private UILabel descriptionLabel;
    [SerializeField]
    private UILabel pageLabel;

    private EasyTutorialType type;
    private IList<IEasyTutorial> pages;
    private int index;
    private Action endCallback;

    /// <summary>
    /// Each Show passes its kind with the service's not-cleared flag for it; the gacha kind uses
    /// the secret-box flag.
    /// </summary>
    public static void ShowGacha(Action callback = null) { Show(EasyTutorialType.GACHA, Service.IsNotClearSecretBox, callback); }
    public static void ShowEnchant(Action callback = null) { Show(EasyTutorialType.ENCHANT, Service.IsNotClearEnchant, callback); }
    public static void ShowTechnology(Action callback = null) { Show(EasyTutorialType.TECHNOLOGY, Service.IsNotClearTechnology, callback); }
    public static void ShowObjective(Action callback = null) { Show(EasyTutorialType.OBJECTIVE, Service.IsNotClearObjective, callback); }
    public static void ShowDeck(Action callback = null) { Show(EasyTutorialType.DECK, Service.IsNotClearDeck, callback); }
    public static void ShowWorldMap(Action callback = null) { Show(EasyTutorialType.WORLD_MAP, Service.IsNotClearWorldMap, callback); }
    public static void ShowRanking(Action callback = null) { Show(EasyTutorialType.RANKING, Service.IsNotClearRanking, callback); }

    public static void PreloadGacha(Action callback) { Preload(EasyTutorialType.GACHA, Service.IsNotClearSecretBox, callback); }
    public static void PreloadEnchant(Action callback) { Preload(EasyTutorialType.ENCHANT, Service.IsNotClearEnchant, callback); }
    public static void PreloadTechnology(Action callback) { Preload(EasyTutorialType.TECHNOLOGY, Service.IsNotClearTechnology, callback); }
    public static void PreloadObjective(Action callback) { Preload(EasyTutorialType.OBJECTIVE, Service.IsNotClearObjective, callback); }
    public static void PreloadDeck(Action callback) { Preload(EasyTutorialType.DECK, Service.IsNotClearDeck, callback); }
    public static void PreloadWorldMap(Action callback) { Preload(EasyTutorialType.WORLD_MAP, Service.IsNotClearWorldMap, callback); }
    public static void PreloadBattle(Action callback) { Preload(EasyTutorialType.BATTLE, Service.IsNotClearBattle, callback); }
    public static void PreloadRanking(Action callback) { Preload(EasyTutorialType.RANKING, Service.IsNotClearRanking, callback); }

    /// <summary>
    /// Read on each use, so it always reaches the service the model holds at that moment.
    /// </summary>
    private static ITutorialService Service
    {
        get { return Model.Instance.D.TutorialService; }
    }

    /// <summary>
    /// Preload and ShowPage both build page paths here, so the textures preloaded are the ones
    /// ShowPage asks for.
    /// </summary>
    private static string PagePath(IEasyTutorial page)
    {
        return DMUtility.AssetBundlePathOf(page.AssetBundle, page.Graphic);
    }

    /// <summary>Shows the pages of the kind when it is not cleared yet; else, or with no pages, callback runs at once.</summary>
    private static void Show(EasyTutorialType type, bool notClear, Action callback)
    {
        // A cleared kind skips the lookup; a null or empty list also ends the tutorial before any
        // screen is made.
        var pages = notClear ? Service.GetEasyTutorialList(type) : null;
        if (pages == null || pages.Count == 0)
        {
            if (callback != null) callback();
            return;
        }
        // The prefab is loaded synchronously, unless ReserveIfContains finds it already there,
        // before AddScreen uses it.
        if (!ResourceManager.ReserveIfContains(ResType.EASY_TUTORIAL_UI))
        {
            ResourceManager.AddLoadRequest(ResType.EASY_TUTORIAL_UI, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
        }
        UISceneManager.Instance.AddScreen(ResType.EASY_TUTORIAL_UI, new TransitionOverlayFade(), Daughters.CategoryEnum.Tutorial, go =>
        {
            // The pages and callback reach the new instance's Setup through this closure.
            go.GetComponent<EasyTutorialUI>().Setup(type, pages, callback);
        });
    }

    /// <summary>Loads the prefab and the pictures of a kind not cleared yet; callback runs once, when all are loaded.</summary>
    private static void Preload(EasyTutorialType type, bool notClear, Action callback)
    {
        // Collects only what is not held yet; when the kind is cleared or every item is already
        // there, the list stays empty and the callback runs at once.
        var paths = new List<string>();
        if (notClear)
        {
            if (!ResourceManager.ReserveIfContains(ResType.EASY_TUTORIAL_UI))
            {
                paths.Add(ResType.EASY_TUTORIAL_UI);
            }
            var pages = Service.GetEasyTutorialList(type);
            if (pages != null)
            {
                foreach (var page in pages)
                {
                    var path = PagePath(page);
                    // Two pages sharing one picture add one path, so the number of loads matches
                    // paths.Count.
                    if (!paths.Contains(path) && !ResourceManager.ReserveIfContains(path))
                    {
                        paths.Add(path);
                    }
                }
            }
        }
        if (paths.Count == 0)
        {
            if (callback != null) callback();
            return;
        }
        // done is shared by all the closures: with three paths, the third completion makes done 3
        // and runs the callback.
        int done = 0;
        foreach (var path in paths)
        {
            Action<Type, string> loaded = (t, n) =>
            {
                if (++done == paths.Count && callback != null) callback();
            };
            // The prefab goes through the untyped request; page pictures are asked for as
            // Texture2D.
            if (path == ResType.EASY_TUTORIAL_UI)
            {
                ResourceManager.AddLoadRequest(path, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, loaded);
            }
            else
            {
                ResourceManager.AddLoadRequest<Texture2D>(path, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, loaded);
            }
        }
    }

    private void Setup(EasyTutorialType type, IList<IEasyTutorial> pages, Action callback)
    {
        this.type = type;
        this.pages = pages;
        this.endCallback = callback;
        // ShowPage reads pages[index] at once, so pages must be non-empty, which Show ensures
        // before adding the screen.
        this.index = 0;
        ShowPage();
    }

    private void ShowPage()
    {
        var page = pages[index];
        var path = PagePath(page);
        // Loads synchronously when Preload did not bring the picture in, so the Get just below
        // finds the texture.
        if (!ResourceManager.ReserveIfContains(path))
        {
            ResourceManager.AddLoadRequest<Texture2D>(path, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
        }
        pageTexture.mainTexture = ResourceManager.Get<Texture2D>(path);
        descriptionLabel.text = page.Description;
        // Shown one-based: index 0 of 3 pages reads 1/3.
        pageLabel.text = string.Format("{0}/{1}", index + 1, pages.Count);
    }

    /// <summary>A tap turns to the next page; after the last one the tutorial closes.</summary>
    public void OnScreenTapped()
    {
        // Taps are ignored while the screen is not Active.
        if (Status != BasicUIState.Active)
        {
            return;
        }
        // With 3 pages, two taps move index to 1 and 2; the third makes it 3 and closes the
        // tutorial.
        if (++index < pages.Count)
        {
            ShowPage();
            return;
        }
        // The kind is cleared before the screen is removed and the callback runs.
        Service.ClearEasyTutorial(type);
        UISceneManager.Instance.RemoveScreen(false);
        // The callback is taken and nulled before the call, so it runs at most once even if this
        // method is reached again.
        var callback = endCallback;
        endCallback = null;
        if (callback != null) callback();
    }

    /// <summary>
    /// The back key acts as a tap: it turns the page rather than closing the whole tutorial.
    /// </summary>
    public override void OnBackKey()
    {
        OnScreenTapped();
    }
}
