/*
 * Movie preview scene that registers itself as the UI scene root. A compose or secret-box popup
 * writes the chosen movie name into a label. Start then pushes that movie's scene with a
 * black-to-white fade. Each selector resets the label color to Default.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovieTest : UISceneNode
{
    [SerializeField]
    private UIPopupList composePopup;

    [SerializeField]
    private UIPopupList secretPopup;

    [SerializeField]
    private UIButton buttonStart;

    [SerializeField]
    private UILabel selectedLabel;

    [SerializeField]
    private UILabelAOE aoeLabel;

    /// <summary>
    /// Keys must match the popup values exactly: the label text is used as the key, and an unlisted
    /// text makes the indexer throw KeyNotFoundException.
    /// </summary>
    private Dictionary<string, string> mapScenes = new Dictionary<string, string>
    {
        {"Comp_limit_N", "Movies/Dev/Compose/Comp_limit_N"},
        {"Comp_limit_R", "Movies/Dev/Compose/Comp_limit_R"},
        {"Comp_strength_F", "Movies/Dev/Compose/Comp_strength_F"},
        {"Comp_strength_N", "Movies/Dev/Compose/Comp_strength_N"},
        {"Comp_strength_R", "Movies/Dev/Compose/Comp_strength_R"},
        {"Comp_trans_N", "Movies/Dev/Compose/Comp_trans_N"},
        {"Comp_trans_R", "Movies/Dev/Compose/Comp_trans_R"},
        {"Gacha_Money_N", "Movies/Dev/SecretBox/Gacha_Money_N"}
    };

    private void Awake ()
    {
        // NOTE: For Movie Scene Player.
        UISceneManager.Instance.Root = this;
    }

    public void SelectCompose ()
    {
        selectedLabel.text = composePopup.value;
        aoeLabel.FontColor = UILabelAOE.FontColorType.Default;
    }

    public void SelectSecretBox ()
    {
        selectedLabel.text = secretPopup.value;
        aoeLabel.FontColor = UILabelAOE.FontColorType.Default;
    }

    public void OnClickStart ()
    {
        // Only a label colored WarningLight blocks the start; choosing from either popup sets it
        // back to Default.
        if (aoeLabel.FontColor != UILabelAOE.FontColorType.WarningLight)
        {
            // NOTE: Transitionの組み込み
            Transition transition = new TransitionFade(Color.black, Color.white);
            UISceneManager.Instance.AddAnimation(mapScenes[selectedLabel.text], transition);
        }
    }
}
