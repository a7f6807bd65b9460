/*
 * Sets a UILabel's colour and font size from fixed tables keyed by two enums, and can switch its
 * bitmap font to the game's localization font. Setting FontColor or FontSize looks up its table
 * and writes to the label at once. Only the colour choice is kept and readable; the size can only
 * be set. useDLFont records its flag but changes the font only when it is turned on and the
 * localization font is loaded.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's label settings: a colour and a size out of fixed sets, and whether it uses the downloaded font.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class UILabelAOE : MonoBehaviour
{
    /// <summary>
    /// Every member needs an entry in Colors, because the FontColor setter indexes that table
    /// directly and a missing key throws KeyNotFoundException.
    /// </summary>
    public enum FontColorType
    {
        Default,
        Title1,
        Title2,
        Title3,
        Title4,
        Title5,
        Brown,
        DarkBrown,
        LightBrown,
        Gray,
        Yellow,
        LightYellow,
        LightGreen,
        BlueStrong,
        Purple,
        Positive,
        Negative,
        StatusUp,
        StatusUpLight,
        Warning,
        WarningLight,
        WarningSmall,
    }

    /// <summary>
    /// Every member needs an entry in Sizes, for the same reason as the colour types.
    /// </summary>
    public enum FontSizeType
    {
        Default,
        BattleLarge,
        ExtraExtraLarge,
    }

    /// <summary>
    /// The colours are RGB with alpha 1. WarningSmall has the same colour as Warning.
    /// </summary>
    private static readonly Dictionary<FontColorType, Color> Colors = new Dictionary<FontColorType, Color>
    {
        { FontColorType.Default, Color.white },
        { FontColorType.Title1, new Color(1f, 0.92f, 0.7f) },
        { FontColorType.Title2, new Color(1f, 0.85f, 0.5f) },
        { FontColorType.Title3, new Color(0.95f, 0.78f, 0.4f) },
        { FontColorType.Title4, new Color(0.9f, 0.7f, 0.3f) },
        { FontColorType.Title5, new Color(0.85f, 0.6f, 0.2f) },
        { FontColorType.Brown, new Color(0.55f, 0.35f, 0.2f) },
        { FontColorType.DarkBrown, new Color(0.35f, 0.2f, 0.1f) },
        { FontColorType.LightBrown, new Color(0.75f, 0.55f, 0.35f) },
        { FontColorType.Gray, new Color(0.5f, 0.5f, 0.5f) },
        { FontColorType.Yellow, new Color(1f, 0.9f, 0f) },
        { FontColorType.LightYellow, new Color(1f, 1f, 0.6f) },
        { FontColorType.LightGreen, new Color(0.6f, 1f, 0.6f) },
        { FontColorType.BlueStrong, new Color(0.1f, 0.3f, 1f) },
        { FontColorType.Purple, new Color(0.6f, 0.3f, 0.8f) },
        { FontColorType.Positive, new Color(0.2f, 0.8f, 0.2f) },
        { FontColorType.Negative, new Color(0.9f, 0.2f, 0.2f) },
        { FontColorType.StatusUp, new Color(0f, 0.6f, 0f) },
        { FontColorType.StatusUpLight, new Color(0.4f, 1f, 0.4f) },
        { FontColorType.Warning, new Color(0.8f, 0f, 0f) },
        { FontColorType.WarningLight, new Color(1f, 0.4f, 0.4f) },
        { FontColorType.WarningSmall, new Color(0.8f, 0f, 0f) },
    };

    /// <summary>
    /// These values are given to UILabel.fontSize as they are.
    /// </summary>
    private static readonly Dictionary<FontSizeType, int> Sizes = new Dictionary<FontSizeType, int>
    {
        { FontSizeType.Default, 22 },
        { FontSizeType.BattleLarge, 48 },
        { FontSizeType.ExtraExtraLarge, 64 },
    };

    /// <summary>
    /// This starts as Default, but the label's colour stays as it is until FontColor is first
    /// assigned.
    /// </summary>
    private FontColorType fontColor = FontColorType.Default;
    private bool dlFont;

    public UILabel Label
    {
        // The component is fetched on each call. RequireComponent keeps one on the object.
        get { return GetComponent<UILabel>(); }
    }

    public FontColorType FontColor
    {
        get { return fontColor; }
        set
        {
            fontColor = value;
            Label.color = Colors[value];
        }
    }

    public FontSizeType FontSize
    {
        // There is no getter, so the chosen size type is not stored.
        set { Label.fontSize = Sizes[value]; }
    }

    /// <summary>Whether the label takes the font downloaded for the language.</summary>
    public bool useDLFont
    {
        get { return dlFont; }
        set
        {
            dlFont = value;
            // Turning the flag off, or turning it on before the font has loaded, leaves the
            // label's current font in place.
            if (value && Game.Instance != null && Game.Instance.LocalizationFont != null && Game.Instance.LocalizationFont.Font != null)
            {
                Label.bitmapFont = Game.Instance.LocalizationFont.Font;
            }
        }
    }
}
