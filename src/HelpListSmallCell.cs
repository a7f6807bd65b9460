/*
 * Cell for one small help category. It shows the title and shows the new icon only when the state
 * is New. A click reports the category and its index through OnCellClicked.
 */
using UnityEngine;

public class HelpListSmallCell : MonoBehaviour {

	public System.Action<DataModel.IHelpSmallCategory, int > OnCellClicked;

	public int IndexNum { get; private set; }
	DataModel.IHelpSmallCategory helpSmallCategory;

	[SerializeField]
	GameObject newIcon;
	[SerializeField]
	UILabel titleLabel;
	

	public void SetUp( DataModel.IHelpSmallCategory helpSmallCategory, int index )
	{
		this.IndexNum = index;
		this.helpSmallCategory = helpSmallCategory;
		
		this.titleLabel.text = helpSmallCategory.Title;

		// The state is read only at SetUp, so the icon reflects the state at the moment the cell
		// was bound.
		if(helpSmallCategory.GetState() == DataModel.HelpClasses.CategoryState.New)
		{
			this.newIcon.SetActive(true);
		}
		else
		{
			this.newIcon.SetActive(false);
		}
	}
	
	public void OnCellClick()
	{
		if(OnCellClicked != null) OnCellClicked.Invoke(this.helpSmallCategory, this.IndexNum);
	}
}
