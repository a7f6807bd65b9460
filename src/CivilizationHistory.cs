/*
 * A small-menu scene node that shows a scrollable history text; filling it resets the scroll
 * position, and CloseHistory closes it through UISceneManager.
 */
using UnityEngine;

public class CivilizationHistory : UISceneNode
{
	[SerializeField]
	private UIScrollView scrollView;

	[SerializeField]
	private UILabel content;

	protected override void Awake()
	{
		base.Awake();
		this.Attributes = UISceneAttributes.SmallMenu;
	}

	public override string Name
	{
		get
		{
			return "History";
		}
	}

	public void CloseHistory()
	{
		UISceneManager.Instance.RemoveScreen(false);
	}

	public void FillHistoryContent(string key)
	{
		// The argument is shown as given, not looked up.
		this.content.text = key;
		this.scrollView.ResetPosition();
	}
}
