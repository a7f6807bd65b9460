/*
 * Draws a full-screen fade overlay with a GUITexture on its own child object and layer. Awake
 * builds the overlay and publishes the instance. Start sizes it to the screen and fades in from
 * opaque. FadeIn and FadeOut share the fields for direction, target and callback, then run
 * StartFade on Game's coroutine launcher. StartFade blends the overlay alpha over FADE_SPEED
 * seconds and calls the callback when it finishes.
 */
using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour
{
    public delegate void CompleteHandler(bool fadeIn);
    const string INSTANCE_NAME = "Fade";
    /// <summary>
    /// Serves as the overlay object's layer and, shifted, as the camera's culling mask (1 &lt;&lt;
    /// 9 = 512), so the camera renders only the overlay.
    /// </summary>
    const int LAYER = 9;
    const float FADE_SPEED = 0.8f;

    #region private member
    /// <summary>
    /// Instance
    /// </summary>
    static Fade instance;

    /// <summary>
    /// Fade用のGameObject
    /// </summary>
    GameObject fadeGO;

    /// <summary>
    /// フェード用カメラ
    /// </summary>
    Camera cam;

    /// <summary>
    /// フェードに使用するフィルター
    /// </summary>
    GUITexture guiTex;

    /// <summary>
    /// フィルター用Texture
    /// </summary>
    public Texture2D fadeTexture;

    /// <summary>
    /// 現在の状態
    /// </summary>
    float alpha;

    /// <summary>
    /// フェード状態
    /// </summary>
    float targetAlpha;

    CompleteHandler callback;
    bool fadeIn;
    Color fadeColor;
    #endregion private member

    #region public methods
    public static Fade Instance
    {
        get {return instance;	}
    }
    #endregion public methods

    #region system methods
    void Awake()
    {
        fadeGO = new GameObject(INSTANCE_NAME);
        fadeGO.name = INSTANCE_NAME;
        fadeGO.transform.parent = gameObject.transform;
        fadeGO.layer = LAYER;
        fadeGO.AddComponent<GUILayer>();
        guiTex = fadeGO.AddComponent<GUITexture>();
        cam = fadeGO.GetComponent<Camera>();

        //初期値の設定.
        if (fadeTexture == null)
        {   //Textureが未設定の場合は黒にしておく.
            // This black 2x2 texture is the fallback, and the tint set in Start is white, so the
            // texture's colour shows unchanged and only alpha varies.
            fadeTexture = new Texture2D(2, 2);
            var col = Color.black;
			fadeTexture.SetPixels(new Color[] { col, col, col, col });
            fadeTexture.Apply();
        }

        //staticプロパティに自身のインスタンスを格納.
        instance = this;

        fadeColor = Color.white;
    }
    
    void Start()
    {
        guiTex.pixelInset = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
        guiTex.texture = fadeTexture;
        guiTex.color = fadeColor;

        //カメラの設定変更.
        cam.depth = 50.0f;
        cam.farClipPlane = 10.0f;
        cam.clearFlags = CameraClearFlags.Nothing;
        cam.enabled = true;
        cam.cullingMask = 1 << LAYER;

        alpha = 1f;
        // By the time Start runs, Game's Awake has finished and stored the launcher, because Game
        // adds this component before it fetches the launcher.
        FadeIn(null);
    }
    #endregion system methods
    
    #region private methods
    public void FadeIn(CompleteHandler callback)
    {
        guiTex.enabled = true;

        targetAlpha = 0;
        alpha = 1;
        fadeIn = true;
        // Shared with any running fade, so a later call replaces the callback before the older
        // coroutine can read it.
        this.callback = callback;
        Game.Instance.Launcher.Launch(StartFade());
    }

    public void FadeOut(CompleteHandler callback)
    {
        guiTex.enabled = true;

        targetAlpha = 1;
        fadeIn = false;
        this.callback = callback;
        Game.Instance.Launcher.Launch(StartFade());
    }
    
    IEnumerator StartFade()
    {
        // The direction is fixed when the coroutine starts: a fade-in runs from 1 to 0 and a
        // fade-out from 0 to 1.
        float startAlpha = fadeIn ? 1 : 0;
        float endAlpha = 1f - startAlpha;

        bool isComplete = false;
        float time = 0.0f;

        while (isComplete == false)
        {
            yield return new WaitForEndOfFrame();

            // A fade started in the other direction takes over the overlay.
            if (targetAlpha != endAlpha)
            {
                // Exits without hiding the overlay or invoking the callback, because the newer
                // coroutine now owns both.
                yield break;
            }

            time += Time.deltaTime;
            // Lerp clamps its factor, so after 0.4 s the alpha is halfway, and from 0.8 s onward
            // it equals endAlpha, which ends the loop.
            float a = Mathf.Lerp(startAlpha, endAlpha, time / FADE_SPEED);
            fadeColor.a = a;

            if (Mathf.Abs(targetAlpha - a) < 0.0001f)
            {
                isComplete = true;
                fadeColor.a = endAlpha;
            }

            guiTex.color = fadeColor;
        }

        if(fadeIn)
        {
            // Only a finished fade-in hides the overlay; after a fade-out it stays opaque and
            // enabled.
            guiTex.enabled = false;
        }

        if (callback != null)
        {
            callback(fadeIn);
        }
    }
    #endregion private methods
}
