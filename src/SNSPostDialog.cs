/*
 * Strong dialog that previews a screenshot and posts it to a chosen social network. When shown, it
 * clears the label, hides the texture and waits for the capture file. HandleTexture displays the
 * image, keeps its bytes for posting and deletes the file. A network button posts the kept bytes
 * and closes the dialog, while close and the back key report the prompt as seen instead. Taps
 * before an image arrives do nothing.
 */
using System;
using DataModel;
using UnityEngine;

public class SNSPostDialog : UISceneNode
{
    [SerializeField]
    private UILabel topLabel;

    [SerializeField]
    private UITexture tex;

    public override string Name
    { get { return "SNSPostDialog"; } }

    public override UISceneAttributes Attributes
    { get { return UISceneAttributes.StrongDialog; } }

    protected override void Awake()
    {
        base.Awake();
        // Matches the texture to the screen's aspect ratio: height 512 on a 1920x1080 screen gives
        // width 910.
        tex.width = (int)(tex.height * (float)Screen.width / Screen.height);
    } // void Awake

    private byte[] screenShot;

    protected override void OnShowing()
    {
        base.OnShowing();
        topLabel.text = string.Empty;
        tex.enabled = false;
        // Waits a frame, polls for the file for up to about two seconds, waits one more frame and
        // reads it; a missing file yields null.
        StartCoroutine(SNSScreenCapture.WaitAndReadImage(HandleTexture));
    }

    protected override void OnActive()
    {
        base.OnActive();
        topLabel.text = Model.Instance.D.SnsPostService.GetDefaultText();
    }

    protected override void OnHidden()
    {
        base.OnHidden();
        tex.mainTexture = null;
    }

    private void HandleTexture(byte[] img)
    {
        if (img == null)
        {
            return;
        }
        // LoadImage resizes the 512x512 placeholder to the image's own dimensions.
        var texture = new Texture2D(512, 512);
        texture.LoadImage(img);
        tex.enabled = true;
        tex.mainTexture = texture;
        screenShot = img;
        // The bytes are already kept in memory, so the file can be removed.
        SNSScreenCapture.DeleteImageFileIfAny();
    } // void HandleTexture

    public void OnFacebookTapped()
    {
        Dispatch(DataModel.PostSnsType.facebook, screenShot, null);
    } // void OnFacebookTapped

    public void OnTwitterTapped()
    {
        Dispatch(DataModel.PostSnsType.twitter, screenShot, null);
    } // void OnTwitterTapped

    public void OnGooglePlusTapped()
    {
        Dispatch(DataModel.PostSnsType.google_plus, screenShot, null);
    }

    private void Dispatch(PostSnsType sns, byte[] dat, Action onFinish)
    {
        if (dat == null)
        {
            return;
        }
        Model.Instance.D.SnsPostService.PostContent(sns, dat, onFinish);
        // Clearing the bytes makes further taps do nothing until another image arrives.
        screenShot = null;
        UISceneManager.Instance.RemoveScreen();
    } // void Dispatch

    public void OnCloseButtonTapped()
    {
        Model.Instance.D.SnsPostService.DidPromptPosting();
        screenShot = null;
        UISceneManager.Instance.RemoveScreen();
    } // void OnCloseButtonTapped

    public override void OnBackKey()
    {
        this.OnCloseButtonTapped();
    } // void OnBackKey
} // class SNSPostDialog
