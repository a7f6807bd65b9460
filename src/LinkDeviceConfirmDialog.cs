/*
 * Confirmation dialog that shows a player's id, name and level. Show pushes the prefab as a strong
 * dialog and, once it is spawned, fills the labels and stores the two callbacks. Complete and
 * cancel both remove the screen before running their callback, and the back key counts as cancel.
 */
using System;
using UnityEngine;
using Sisters;

public class LinkDeviceConfirmDialog : UISceneNode
{
	#region static.

	public static void Show(int id, string name, int level, Action onComplete, Action onCancel)
	{
		UISceneManager.Instance.AddScreen("Prefabs/Common/UI/LinkDeviceConfirmDialog", new TransitionDialog(), Daughters.CategoryEnum.Common, go =>
		{
			var k = go.GetComponent<LinkDeviceConfirmDialog>();
			// The labels are filled before the callbacks are stored; both steps run inside the
			// spawn callback of AddScreen.
			k.Setup(id, name, level);
			k.onComplete = onComplete;
			k.onCancel = onCancel;
		});
	}

	#endregion

	#region public properties.

	public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

	#endregion

	#region public methods.

	public override void OnBackKey()
	{
		OnCancel();
	}

	public void OnComplete()
	{
        UISceneManager.Instance.RemoveScreen();
		
		// コールバック
		if (this.onComplete != null) this.onComplete();
	}

	public void OnCancel()
	{
		UISceneManager.Instance.RemoveScreen();
		
		// コールバック
		if (this.onCancel != null) this.onCancel();
	}

	#endregion

	#region private.

	void Setup(int id, string name, int level)
	{
		this.playerIdLabel.text = id.ToString();
		this.playerNameLabel.text = name;
		this.playerLevelLabel.text = level.ToString();
	}

	#endregion

	[SerializeField] UILabel playerIdLabel;
	[SerializeField] UILabel playerNameLabel;
	[SerializeField] UILabel playerLevelLabel;
	private Action onComplete;
	private Action onCancel;
}
