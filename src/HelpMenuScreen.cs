using UnityEngine;
using System.Collections.Generic;

public class HelpMenuScreen : UISceneNode {
	[SerializeField]
	GameObject newIcon;
	List<DataModel.IHelpBigCategory> helpBigCategorys;
	public override string Name{ get{return "HELP_MAIN_TITLE";} }
	public override UISceneAttributes Attributes {
		get{return UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakFrame | UISceneAttributes.WeakHeader | UISceneAttributes.SubRoot;}
	}
	protected override void OnShowing ()
	{
		// Runs on each showing, so the icon is recomputed whenever the menu comes back into view.
		// It depends on helpBigCategorys having been filled by SetUp.
		NewIconShowCheck();
		base.OnShowing ();
	}

	void SetUp()
	{
		helpBigCategorys = Model.Instance.D.HelpService.GetBigCategories();
	}

	void NewIconShowCheck()
	{
		// Find returns the first big category in the New state, or null when none is.
		if(helpBigCategorys.Find(i=>i.GetBigCategoryState() == DataModel.HelpClasses.CategoryState.New) != null)
		{
			newIcon.SetActive(true);
		}
		else
		{
			newIcon.SetActive(false);
		}
	}

	public static void Show()
	{
		UISceneManager.Instance.AddScreen(
			"Prefabs/Help/HelpMenu", Daughters.CategoryEnum.Help,
			(GameObject go )=>{
			go.GetComponent<HelpMenuScreen>().SetUp();
		});
	}

	public void OnHelpClick()
	{
		HelpListScreen.Show(helpBigCategorys, null);
	}

	public void OnInquiryClick()	
	{
		UICommonDialog.Show(
			DMUtility.GetDicMappedString("HELP_INQUIRY_NOTICE_DIALOG_DES"),
			UICommonDialog.ButtonStyle.Negative,
			DMUtility.GetDicMappedString("HELP_INQUIRY_NOTICE_DIALOG_NO"),
			UICommonDialog.ButtonStyle.Positive,
			DMUtility.GetDicMappedString("HELP_INQUIRY_NOTICE_DIALOG_OK"),
			(int clicked )=>{
			// Only a result of 1 opens the inquiry form, with error code -1 (so no ErrorCode line
			// goes into the mail) and no callback.
			if(clicked == 1)
				InquiryScreen.Show(-1, null);
		}
		);
	}

	public void OnUserPolicyClick()	
	{
		TermsCtrl.Show(TermsCtrl.Mode.HelpPage,null,null);
	}

	public void OnCopyrightClick()	
	{
		CopyrightScreen.Show();
	}
}
