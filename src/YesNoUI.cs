/*
 * Pair of yes/no buttons. SetYesNoCallback stores the actions the button handlers run,
 * SetEnableButton sets each button's enabled state and brightness, and SetYesNoButtonDistance
 * places both buttons symmetrically around the center at a normal or far offset.
 */
using UnityEngine;
using System;

public class YesNoUI : MonoBehaviour {

    public enum ButtonDistance
    {
        normal = 0,
        far,
    }

    [SerializeField]
    private UIButtonAOE yesButton;
    [SerializeField]
    private UIButtonAOE noButton;

    private Action actionForYes;
    private Action actionForNo;

    /// <summary>
    /// Horizontal offsets for the yes button. The no button uses the negated value.
    /// </summary>
    private const float YES_NO_BUTTON_DISTANCE_NORMAL = 80;
    private const float YES_NO_BUTTON_DISTANCE_FAR = 112;

    /// <summary>
    /// Either action may be null, in which case its handler does nothing.
    /// </summary>
    public void SetYesNoCallback(Action aDoYes, Action aDoNo)
    {
        actionForYes = aDoYes;
        actionForNo = aDoNo;
    }

    public void OnYesButton()
    {
        if (actionForYes != null)
        {
            actionForYes();
        }
    }

    public void OnNoButton()
    {
        if (actionForNo != null)
        {
            actionForNo();
        }
    }

    public void SetEnableButton(bool enableYesButton, bool enableNoButton)
    {
        yesButton.isEnabled = enableYesButton;
        noButton.isEnabled = enableNoButton;

        // Brightness follows the same flags, so each button's look matches its enabled state.
        yesButton.SetBrightnessImmediate(enableYesButton);
        noButton.SetBrightnessImmediate(enableNoButton);
    }

    /// <summary>
    /// NGUI2.5.0v3対応オプション
    /// </summary>
    public void SetYesNoButtonDistance(ButtonDistance distance)
    {
        // Any value other than far, including normal, uses the offset of 80, while far uses 112.
        if (distance == ButtonDistance.far)
        {
            // Only x comes from the constant; y and z are kept from the current local position,
            // and the no button mirrors the yes button on the left.
            yesButton.transform.localPosition = new Vector3(YES_NO_BUTTON_DISTANCE_FAR, yesButton.transform.localPosition.y, yesButton.transform.localPosition.z);
            noButton.transform.localPosition = new Vector3(-1 * YES_NO_BUTTON_DISTANCE_FAR, noButton.transform.localPosition.y, noButton.transform.localPosition.z);
        }
        else
        {
            yesButton.transform.localPosition = new Vector3(YES_NO_BUTTON_DISTANCE_NORMAL, yesButton.transform.localPosition.y, yesButton.transform.localPosition.z);
            noButton.transform.localPosition = new Vector3(-1 * YES_NO_BUTTON_DISTANCE_NORMAL, noButton.transform.localPosition.y, noButton.transform.localPosition.z);
        }
    }
}
