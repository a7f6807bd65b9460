/*
 * List cell for one big help category. It shows the title plus a badge with the number of small
 * categories in the New state. A click reports the category and its index through OnCellClicked,
 * which the list content assigns after SetUp.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HelpListBigCell : MonoBehaviour {

	public System.Action<DataModel.IHelpBigCategory, int> OnCellClicked;

	public int IndexNum { get; private set; }
	
	[SerializeField]
	GameObject badgeObj;
	[SerializeField]
	UILabel titleLabel;
	[SerializeField]
	UILabel badgeLabel;

	DataModel.IHelpBigCategory helpBigCategory;

	public void SetUp( DataModel.IHelpBigCategory helpBigCategory, int index )
	{
		this.IndexNum = index;
		this.helpBigCategory = helpBigCategory;

		this.titleLabel.text = helpBigCategory.Title;

		// The badge appears only for a positive count; for example, 3 New entries out of 5 show
		// "3".
		if(this.UnreadNum() > 0)
		{
			this.badgeObj.SetActive(true);
			this.badgeLabel.text = this.UnreadNum().ToString();
			return;
		}
		this.badgeObj.SetActive(false);
	}

 	int UnreadNum()
	{
		var smallCategories = new List<DataModel.IHelpSmallCategory>(helpBigCategory.GetSmallCategoryList());
		// The small categories are copied into a list, and FindAll keeps those in the New state;
		// the count of that result is the badge number.
		return smallCategories.FindAll((i)=>i.GetState()==DataModel.HelpClasses.CategoryState.New).Count;
	}

	public void OnCellClick()
	{
		if(OnCellClicked != null) OnCellClicked.Invoke(this.helpBigCategory, this.IndexNum);
	}
}
