/*
 * Maintenance notice dialog. Show pushes the prefab, and Setup fills the description and a "start
 * - end" term line and stores the callback. The OK button and the back key both run the callback
 * before removing the screen.
 */
using System;
using UnityEngine;
using Sisters;

public class MaintenanceDialog : UISceneNode
{
	private const string TermsFormat = "{0} - {1}";
    private const string UndesidedKey = "MAINTENANCE_TIME_UNDECIDED";

	#region static.

	public static void Show(string description, long? startAt, long? endAt, Action callback)
	{
		UISceneManager.Instance.AddScreen("Prefabs/Common/UI/MaintenanceDialog", new TransitionDialog(), Daughters.CategoryEnum.Common, go =>
		{
			go.GetComponent<MaintenanceDialog>().Setup(description, startAt, endAt, callback);
		});
	}

	#endregion

	#region public properties.

	public override string Name { get { return "MaintenanceDialog"; } }

	public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

	#endregion

	#region public methods.

	public void OnClickOkButton()
	{
		if (this.callback != null) this.callback();
		UISceneManager.Instance.RemoveScreen();
	}

	public override void OnBackKey()
	{
		this.OnClickOkButton();
	}

	#endregion

	#region private.

	private void Setup(string description, long? startAt, long? endAt, Action callback)
	{
		this.callback = callback;

		// startAt must have a value, because .Value on a null nullable throws
		// InvalidOperationException. endAt is optional: without it, the end part is replaced by
		// the localized text for MAINTENANCE_TIME_UNDECIDED, giving "start - <that text>".
		var start = new LocalDateTime(startAt.Value);

        this.description.text = description;

		if (endAt.HasValue)
		{
			var end = new LocalDateTime(endAt.Value);
			this.termsLabel.text = string.Format(MaintenanceDialog.TermsFormat, start.ToString(), end.ToString());
		}
		else
		{
            // 暫定なしだったら未定にする
            var undesided = DMUtility.GetDicMappedString(MaintenanceDialog.UndesidedKey);
            this.termsLabel.text = string.Format(MaintenanceDialog.TermsFormat, start.ToString(), undesided);
		}
	}

	#endregion

	[SerializeField] UILabel termsLabel;
	[SerializeField] UILabel description;
	System.Action callback;
}
