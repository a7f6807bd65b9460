/*
 * A confirmation dialog for unlocking one technology. SetDialogData fills in the name, the unlock
 * cost, the player's current civilization points and the graphics. It also stores the technology
 * and two callbacks, and enables the cancel button only once the tutorial is finished. OnEnable
 * and OnDisable attach and detach the click handlers for the two buttons. Unlock removes the
 * screen and then passes the stored technology to the unlock callback. Cancel and the back key run
 * the close callback first and then remove the screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sisters;
using DataModel;

public class TechnologyUnsealedDialog : UISceneNode
{
	[SerializeField]
	private UILabel nameLabel;

	[SerializeField]
	private UILabel pointLabel;

	[SerializeField]
	private UILabel currentPointLabel;

	[SerializeField]
	private UISprite mainSprite;

	[SerializeField]
	private UISprite bgSprite;

	[SerializeField]
	private UISprite bgLightSprite;

	[SerializeField]
	private UIButtonAOE unlockButton;

	[SerializeField]
	private UIButtonAOE cancelButton;

	private Action<DataModel.ITechnology> unlockButtonAction;

	private Action closeButtonAction;

	private DataModel.ITechnology techInfo;

	public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

	private void OnEnable()
	{
		// Registered here and removed again in OnDisable, so clicks reach these handlers only
		// while the dialog is enabled.
		EventDelegate.Add(this.unlockButton.buttonEvent.onClick, new EventDelegate.Callback(this.UnlockButtonClick));
		EventDelegate.Add(this.cancelButton.buttonEvent.onClick, new EventDelegate.Callback(this.CloseButtonClick));
	}

	private void OnDisable()
	{
		EventDelegate.Remove(this.unlockButton.buttonEvent.onClick, new EventDelegate.Callback(this.UnlockButtonClick));
		EventDelegate.Remove(this.cancelButton.buttonEvent.onClick, new EventDelegate.Callback(this.CloseButtonClick));
	}

	public void SetDialogData(DataModel.ITechnology tech, Action<DataModel.ITechnology> unlockAction, Action closeAction)
	{
		this.nameLabel.text = TechnologyTreeDialogBase.GetFullName(tech);
		this.pointLabel.text = tech.CivilizationPointToUnlock.ToString();
		this.currentPointLabel.text = Model.Instance.D.City.TechnologyTree.CivilizationPoint.ToString();

		// Strengthen technologies show only the background, using its confirm graphic. Other
		// technologies show their icon, a backlight picked by category and level, and the normal
		// background.
		if (tech.IsStrengthenTech)
		{
			this.bgLightSprite.gameObject.SetActive(false);
			this.mainSprite.gameObject.SetActive(false);
			this.bgSprite.spriteName = tech.GetTechnologyGridGraphics().ConfirmBackgroundGraphic;
		}
		else
		{
			this.mainSprite.atlas = TechnologyTreeScreen.GetTechnologyIconAtlas(tech);
			this.mainSprite.spriteName = tech.Graphic;
			this.mainSprite.gameObject.SetActive(true);
			this.bgLightSprite.spriteName = EnumExtension.GetTechnologyBacklightName(tech.Category, tech.Level);
			this.bgLightSprite.gameObject.SetActive(true);
			this.bgSprite.spriteName = tech.GetTechnologyGridGraphics().BackgroundGraphic;
		}

		this.techInfo = tech;
		this.unlockButtonAction = unlockAction;
		this.closeButtonAction = closeAction;

		bool tutorialFinished = Model.Instance.TutorialModel.IsEndTutorialProgress;
		// While the tutorial is unfinished, the cancel button is disabled and dimmed. OnBackKey
		// calls CloseButtonClick directly, so it does not go through this button state.
		this.cancelButton.isEnabled = tutorialFinished;
		this.cancelButton.SetBrightnessImmediate(tutorialFinished);
	}

	public override void OnBackKey()
	{
		this.CloseButtonClick();
	}

	private void UnlockButtonClick()
	{
		// The screen is removed before the unlock callback runs, which is the reverse of the order
		// used in CloseButtonClick.
		UISceneManager.Instance.RemoveScreen(false);
		if (this.unlockButtonAction != null)
		{
			this.unlockButtonAction(this.techInfo);
		}
	}

	private void CloseButtonClick()
	{
		if (this.closeButtonAction != null)
		{
			this.closeButtonAction();
		}
		UISceneManager.Instance.RemoveScreen(false);
	}
}
