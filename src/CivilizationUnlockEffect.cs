/*
 * Full-screen effect shown when a civilization unlocks. Setup registers the single Instance, fills
 * the icon and description, then requests the background texture. Only when that texture loads
 * does the effect play the sound and start every tween. A finish trigger sets effectFinished, and
 * until then both tap handlers ignore input. After that, a tap unspawns the effect and fires
 * HandleUnspawn once; the detail variant also opens the civilization detail screen.
 */
using UnityEngine;
using DataModel;
using System.Collections.Generic;
using Daughters;

public class CivilizationUnlockEffect : MonoBehaviour
{
    /// <summary>
    /// Only one effect may exist at a time: Setup throws while this is set, and it is cleared on
    /// tap and on destroy.
    /// </summary>
    public static CivilizationUnlockEffect Instance;

    [SerializeField] private UISprite icon;
    [SerializeField] private UILabel description;
    [SerializeField] private UITexture background;
    [SerializeField] private UILabel tapText;
    [SerializeField] private List<TweenAlpha> tweenAlphas;
    [SerializeField] private List<TweenScale> tweenScales;
    [SerializeField] private List<TweenRotation> tweenRotations;
    [SerializeField] private TweenColor tweenColor;
    [SerializeField] private UITweener tweenFinishTrigger;

    private const string DescriptionKey = "CIVILIZATION_UNLOCK_EXPLANATION_TEXT";
    private const int LergeIconSize = 1;
    private ICivilization civilization;
    private bool effectFinished = false;

    public event System.Action HandleUnspawn;

    public void Setup()
    {
        // This overload uses the player's current civilization from the in-game data model.
        Setup(Model.Instance.D.City.PlayerCivilization.CurrentCivilization);
    }

    public void Setup(ICivilization civilization)
    {
        if (Instance != null)
        {
            throw new UnityException("Already exist CivilizationUnlockEffect.");
        }
        Instance = this;

        this.civilization = civilization;

        var spriteName = DMUtility.CivilizationToIconName(civilization.CivilizationID, LergeIconSize);
        icon.spriteName = spriteName;

        var baseText = DMUtility.GetDicMappedString(DescriptionKey);
        description.text = string.Format(baseText, civilization.CivilizationMaster.Name);

        tapText.gameObject.SetActive(false);
        // Taps stay disabled until the tweens of this run finish.
        effectFinished = false;

        var assetBundleName = "ui-background.unity3d";
        var imageName = DMUtility.CivilizationToBackgroundName(civilization);
        var path = DMUtility.AssetBundlePathOf(assetBundleName, imageName);
        // Loading is asynchronous with a level-change lifetime, and the sound and animation start
        // only in its completion callback.
        ResourceManager.AddLoadRequest<Texture2D>(path,
            PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange,
            (type, name) =>
            {
                var loaded = ResourceManager.Get<Texture2D>(name);
                background.mainTexture = loaded;
                SoundManager.Instance.PlaySE("Play_SE_UNLOCK");
                PlayForward();
            }
        );
    }

    public void OnClickDetail()
    {
        if (!effectFinished)
        {
            return;
        }

        // Instance is cleared before unspawning, so a new effect can be set up from the handlers
        // below.
        Instance = null;

        ResourceManager.Unspawn(gameObject);

        if ( HandleUnspawn != null)
        {
            HandleUnspawn();
            // The event is cleared after firing, so its listeners run once per setup.
            HandleUnspawn = null;
        }

        UISceneManager.Instance.AddScreen(
            "Prefabs/Civilization/CiviDetail",
            new TransitionFade(), CategoryEnum.Civilization,
            go =>
            {
                // The helper is set to the in-game trigger first, so its flags describe an in-game
                // launch when the detail screen initializes.
                CivilizationUIHelper.Init(CivilizationUIHelper.Trigger.InGame);
                go.GetComponent<CivilizationDetail>().Init(civilization);
            }
        );
    }

    public void OnClick()
    {
        if (!effectFinished)
        {
            return;
        }

        Instance = null;

        ResourceManager.Unspawn(gameObject);

        if (HandleUnspawn != null)
        {
            HandleUnspawn();
            HandleUnspawn = null;
        }
    }

    private void PlayForward()
    {
        tweenColor.ResetToBeginning();
        tweenColor.PlayForward();

        foreach (var tween in tweenScales)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
        foreach (var tween in tweenRotations)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
        foreach (var tween in tweenAlphas)
        {
            tween.ResetToBeginning();
            // Each fading widget starts fully transparent before its tween plays.
            tween.GetComponent<UIWidget>().alpha = 0.0f;
            tween.PlayForward();
        }

        // Clearing first keeps repeated plays from stacking finish handlers.
        tweenFinishTrigger.onFinished.Clear();
        tweenFinishTrigger.onFinished.Add(new EventDelegate(OnTweenAlphaFinished));
    }

    private void OnTweenAlphaFinished()
    {
        effectFinished = true;
        tapText.gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        // Clears the singleton if the object is destroyed without a tap.
        Instance = null;
    }
}
