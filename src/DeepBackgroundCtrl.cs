/*
 * Shows a background texture: resets this object and the background camera to the local origin,
 * swaps the texture while the container is inactive, toggles a grayout overlay and reactivates the
 * container last.
 */
using UnityEngine;

public class DeepBackgroundCtrl : MonoBehaviour
{ 
    [SerializeField]
    private UICamera bgCamera = null;
    [SerializeField]
    private UIWidget bgContainer = null;
    [SerializeField]
    private UITextureBackground background = null;
    [SerializeField]
    private UISprite grayout = null;

    public void ShowBackground(Texture2D texture, bool hasResourceUI, bool enableGrayout = false)
    {
        transform.localPosition = Vector3.zero;
        bgCamera.transform.localPosition = Vector3.zero;
        bgContainer.gameObject.SetActive(false);
        background.mainTexture = texture;
        // Without resource UI, the container's anchors are zeroed against this transform.
        if (!hasResourceUI)
        {
            NGUIToolsAOE.SetUnifiedAnchorsToZero(bgContainer.GetComponent<UIWidget>(), transform);
        }
        grayout.enabled = enableGrayout;
        bgContainer.gameObject.SetActive(true);
    }
}
