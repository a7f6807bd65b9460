/*
 * Modal topic picker. Setup fetches the inquiries and installs a protocol that spawns InquiryCell
 * rows. Selecting a row tells the protocol, which deselects the other live rows and passes the
 * index and title to OnCellClick to enable OK. OK hands Title to the OK callback and then removes
 * the dialog. Cancel and the back key remove the dialog and call the cancel callback only in None
 * mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InquirySelectDialog : UISceneNode
{
	[SerializeField]
	UIJITContent jitContent;
	[SerializeField]
	UIButtonAOE okButton;

	public string Title{ get; private set; }
	const int NoSelect = -1;
	System.Collections.Generic.List<DataModel.IInquiry> inquiries;
	int selectIndex = NoSelect;

	OpneMode mode = OpneMode.None;
	public System.Action<string>onOkButton;
	public System.Action onCancelButton;

	public override string Name {
		get {
			return "HELP_INQUIRY_TYPE_SELECT_DES";
		}
	}
	public override UISceneAttributes Attributes {
		get {
			return UISceneAttributes.StrongDialog;
		}
	}

	protected override void OnShowing ()
	{
		base.OnShowing();
		jitContent.Populate(0, 0, 0);
	}

	protected override void OnHiding ()
	{
		base.OnHiding();
		jitContent.Empty();
	}

	public override void OnBackKey ()
	{
		OnCancelButtonClick();
		return;
	}

	public static void Show(Action<string> okCallback, Action cancelCallback, OpneMode mode = OpneMode.None)
	{
		UISceneManager.Instance.AddScreen( "Prefabs/Help/InquirySelectDialog", new TransitionDialog(), Daughters.CategoryEnum.Help, delegate(GameObject go) {
			
			InquirySelectDialog inquirySelectDialog = go.GetComponent<InquirySelectDialog> ();
			inquirySelectDialog.Setup(okCallback, cancelCallback, mode);
		});
	}

	public void Setup(Action<string> okCallback, Action cancelCallback, OpneMode mode)
	{
		this.mode = mode;
		// In None mode nothing is preselected and OK waits for a cell click. In Change mode OK is
		// enabled right away.
		if(mode == OpneMode.None)
		{
			selectIndex = -1;
			okButton.bright = false;
			okButton.isEnabled = false;
		}
		else
		{
			okButton.bright = true;
			okButton.isEnabled = true;
		}
		this.onOkButton = okCallback;
		this.onCancelButton = cancelCallback;
		inquiries = Model.Instance.D.InquiryService.GetInquiries();

		jitContent.proto = new InquiryDialogProtocol(selectIndex, inquiries, jitContent.transform, OnCellClick);
	}

	public void OnCellClick(int index, string title)
	{
		selectIndex = index;
		Title = title;
		okButton.bright = true;
		okButton.isEnabled = true;
	}

	public void OnCancelButtonClick()
	{
		UISceneManager.Instance.RemoveScreen(false);

		if(onCancelButton==null) return;
		// In Change mode cancel only closes the dialog. In None mode the callback lets
		// InquiryScreen close itself as well.
		if(mode == OpneMode.None)
			onCancelButton();
	}

	public void OnOkButtonClick()
	{
		// The callback runs before the dialog is removed.
		if(onOkButton != null)
			onOkButton(Title);
		UISceneManager.Instance.RemoveScreen(false);
	}
	
	public enum OpneMode
	{
		None,
		Change
	}

	/// <summary>
	/// Keeps the rows that are currently spawned in cellList, so only one of them is highlighted at
	/// a time.
	/// </summary>
	class InquiryDialogProtocol : JITContentProtocol
	{
		System.Collections.Generic.List<DataModel.IInquiry> inquiries;
		List<InquiryCell> cellList = new List<InquiryCell>();
		Transform listView;
		int selectIndex;
		System.Action<int, string> callback;

        public InquiryDialogProtocol(int selectIndex, System.Collections.Generic.List<DataModel.IInquiry> inquiries, Transform listView, System.Action<int, string> callback)
		{
			this.selectIndex = selectIndex;
			this.inquiries = inquiries;
			this.listView = listView;
			this.callback = callback;
		}


		public override int Len {
			get { return inquiries.Count; }
		}

		public override UIWidget CellAt (int index)
		{
			if (null == inquiries || Len <= index || index < 0)
				return null;

			// A row spawned at the remembered selectIndex starts highlighted, so scrolling back
			// restores the highlight.
			bool isSelect = index == this.selectIndex;
			var o = ResourceManager.Spawn("Prefabs/Help/InquiryCell", listView, Daughters.CategoryEnum.Help);
			InquiryCell inquiryCell = o.GetComponent<InquiryCell>();
			inquiryCell.SetUp(index, inquiries[index], OnSelected, isSelect);
			cellList.Add (inquiryCell);
			return o.GetComponent<UIWidget>();
		}

		public override void Retire (UIWidget cell)
		{
			var inquiryCell = cell.gameObject.GetComponent<InquiryCell>();
			cellList.Remove(inquiryCell);
			// The row is deselected before it is unspawned, so the object does not keep its
			// highlight.
			inquiryCell.UnSelected();
			ResourceManager.Unspawn(cell.gameObject);
		}
		
		void OnSelected( int index, bool isSelected )
		{
			// selectIndex changes even when the row lookup below fails.
			selectIndex = index;
			var cell = cellList.Find(c=>c.Index == index);
			// When SetUp of a preselected row calls this method, the row is not yet in cellList.
			// Only selectIndex is updated, and the dialog is not notified.
			if(cell == null)
				return;
			
			UnSelectedWithoutSelected( index );
			
			if(callback != null)
				callback( index, cell.Title);
		}
		
		/// <summary>
		/// Deselects every other live row; for example, selecting row 2 while row 0 is highlighted
		/// clears row 0.
		/// </summary>
		void UnSelectedWithoutSelected( int selectedIndex )
		{
			foreach(var cell in cellList)
			{
				if( selectedIndex != cell.Index )
					cell.UnSelected();
			}
		}
			

	}
}
