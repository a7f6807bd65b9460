using UnityEngine;

/// <summary>
/// A button of a screen's footer: an icon, a localised label and a background sprite of one of two styles.
/// </summary>
public class UIFooterButton : MonoBehaviour
{
    public enum SpriteType
    {
        Default,
        Positive,
    }

    [SerializeField]
    private UIButton button;
    [SerializeField]
    private UISprite iconSprite;
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private string defaultSpriteName;
    [SerializeField]
    private string positiveSpriteName;

    public UIButton Button
    {
        get { return this.button; }
    }

    public void SetIconAtlas(UIAtlas atlas)
    {
        this.iconSprite.atlas = atlas;
    }

    public void SetIconSprite(string spriteName)
    {
        this.iconSprite.spriteName = spriteName;
    }

    public void SetLocalizeKey(string key)
    {
        this.label.text = DMUtility.GetDicMappedString(key);
    }

    public void ChangeButtonSprite(SpriteType type)
    {
        this.button.normalSprite = type == SpriteType.Positive ? this.positiveSpriteName : this.defaultSpriteName;
    }

    public void EnableButton()
    {
        this.button.isEnabled = true;
    }

    public void DisableButton()
    {
        this.button.isEnabled = false;
    }

    /// <summary>
    /// The given delegate becomes the only one the button calls when clicked.
    /// </summary>
    public void SetEventDelegate(EventDelegate eventDelegate)
    {
        this.button.onClick.Clear();
        this.button.onClick.Add(eventDelegate);
    }
}
