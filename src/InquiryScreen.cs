/*
 * Mail inquiry form. Setup resets the form and at once opens InquirySelectDialog so a topic can be
 * chosen. OK stores the topic, while cancel sets isBack so the next OnActive removes this screen
 * and runs the close callback. Tapping the input moves focus from an overlay button to the text
 * field. OnInputCheck enables Send only when the text has characters other than whitespace, and
 * keeps the scroll view following the text. Send opens a mailto URL whose body carries player and
 * device details.
 */
using UnityEngine;
using System;
public class InquiryScreen : UISceneNode {

	[SerializeField]
	UILabel inquiryTitleLabel;
	[SerializeField]
	UIButtonAOE sendButton;
	[SerializeField]
	UIButtonAOE inputButton;
	[SerializeField]
	BoxCollider inputButtonCollider;
	[SerializeField]
	UIInputAOE inputArea;
	[SerializeField]
	BoxCollider inputAreaCollider;
	[SerializeField]
	UIScrollViewMod scroll;
	[SerializeField]
	UILabel textLabel;

	/// <summary>
	/// Topic chosen in the dialog; it stays empty until the dialog's OK is pressed.
	/// </summary>
	string inquryTitle;
	Action closeDialogCallback;
	/// <summary>
	/// Set by the dialog's cancel and consumed, then reset, in OnActive.
	/// </summary>
	bool isBack=false;
	/// <summary>
	/// Label height at the last check; OnInputCheck compares against it to notice growing or
	/// shrinking text.
	/// </summary>
	float inputTextHeight;
	
	/// <summary>
	/// A value of -1 means no error code: the header and frame are weak and a back button is shown.
	/// Any other value gives a close button with a strong header and frame, and a value of 0 or
	/// above is written into the mail.
	/// </summary>
	private int errorCode = -1;
	public override string Name{ get{return "HELP_INQUIRY_MAIN_TITLE";} }
	public override UISceneAttributes Attributes {
		get{ if(errorCode == -1) return UISceneAttributes.ButtonBack | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakFrame | UISceneAttributes.WeakHeader;
			return UISceneAttributes.ButtonClose | UISceneAttributes.StrongHeader | UISceneAttributes.StrongFrame;
		}
	}
	protected override void OnActive ()
	{
		base.OnActive ();

		// After a cancelled topic dialog closes, this screen becomes active again, removes itself,
		// and runs the callback once before clearing it.
		if(isBack)
		{
			UISceneManager.Instance.RemoveScreen(false);
			isBack = false;
			if(closeDialogCallback != null)
				closeDialogCallback();
			closeDialogCallback = null;
		}


		textLabel.topAnchor.target = null;
		scroll.ResetPosition();
	}

	/// <summary>
	/// Returns the form to its idle state, with the text field's collider off and the overlay
	/// button on. It matches InputAreaOff except that sound is left alone.
	/// </summary>
	void OnEnable()
	{
		inputAreaCollider.enabled = false;
		inputArea.isSelected = false;
		inputButton.isEnabled = true;
		inputButtonCollider.enabled = true;
		inputTextHeight = inputArea.label.height;
	}

	public static void Show(int errorCode = -1, Action callback = null)
	{
		UISceneManager.Instance.AddScreen( "Prefabs/Help/Inquiry", Daughters.CategoryEnum.Help, (GameObject go)=>{
			go.GetComponent<InquiryScreen>().Setup(errorCode, callback);
		});
	}

	public void Setup(int errorCode = -1, Action callback = null)
	{
		inquryTitle = string.Empty;
		inputArea.value = string.Empty;
		inquiryTitleLabel.text = string.Empty;
		sendButton.bright = false;
		sendButton.isEnabled = false;
		this.errorCode = errorCode;
		this.closeDialogCallback = callback;
		// The close button follows the same steps as the cancel path: remove the screen, then run
		// the callback once.
		buttonCloseOverride = ()=>{
			UISceneManager.Instance.RemoveScreen(false);
			buttonCloseOverride = null;
			if(closeDialogCallback != null)
				closeDialogCallback();
			closeDialogCallback = null;
		};
		// Opened in None mode, so OK stays disabled until a topic is picked, and cancel reports
		// back here.
		InquirySelectDialog.Show(DialogOkButtonClick, DialogCancelButtonClick, InquirySelectDialog.OpneMode.None);
	}

	//InputArea
	public void OnInputAreaClick( )
	{
		// Sound is turned off while typing; InputAreaOff turns it back on.
		SoundManager.CanPlaySound = false;

		inputTextHeight = inputArea.label.height;

		inputAreaCollider.enabled = true;
		inputArea.isSelected = true;
		inputButton.isEnabled = false;
		inputButtonCollider.enabled = false;
	}

	public void InputAreaOff()
	{
		SoundManager.CanPlaySound = true;

		inputAreaCollider.enabled = false;
		inputArea.isSelected = false;
		inputButton.isEnabled = true;
		inputButtonCollider.enabled = true;
	}

	public void OnInputCheck()
	{
		// Removes spaces, full-width spaces, tabs, CR and LF. For example, " \n " becomes empty,
		// so the value is cleared and Send stays disabled.
		var text = string.Join(string.Empty, inputArea.value.Split(
			new char[]{ ' ','　', '\t', '\r', '\n' }
			));
		if( string.IsNullOrEmpty( text ) )
		{
			inputArea.value = null;
			sendButton.bright = false;
			sendButton.isEnabled = false;
		}
		else
		{
			sendButton.bright = true;
			sendButton.isEnabled = true;
		}

		if(inputTextHeight != inputArea.label.height)
		{
			// Once the text is as tall as the view, the scrollbar moves to 1 to keep the latest
			// line visible; shorter text resets the scroll position.
			if(inputArea.label.height >= scroll.panel.GetViewSize().y )
			{
				scroll.verticalScrollBar.value = 1f;
				scroll.UpdatePosition();
			}
			else
				scroll.ResetPosition();
			inputTextHeight = inputArea.label.height;
		}

	}

	//mailSend
	public void OnSendMailButton()
	{
		// Each part is escaped with Uri.EscapeDataString, so spaces, newlines, '&' and '?' inside
		// them cannot break the mailto query.
		string address = EscapeDataString(DMUtility.GetDicMappedString("CUSTOMER_SUPPORT_MAIL_ADDRESS"));
		string subject = EscapeDataString(inquryTitle);

		// The body is the typed text, a newline, the caution text, then the block from
		// GetUserData.
		string text = string.Format( "{0}\n{1}", inputArea.value, DMUtility.GetDicMappedString("CUSTOMER_SUPPORT_MAIL_CAUTION"));
		string info = GetUserData();
		string body = EscapeDataString( string.Format("{0}{1}", text, info) );
		Application.OpenURL("mailto:" + address + "?subject=" + subject + "&body=" + body);
	}

	//Dialog
	public void OnInquiryTiTleChange( )
	{
		InquirySelectDialog.Show(DialogOkButtonClick, DialogCancelButtonClick, InquirySelectDialog.OpneMode.Change);
	}

	void DialogOkButtonClick(string title)
	{
		inquryTitle = title;
		inquiryTitleLabel.text =  inquryTitle;
	}

	void DialogCancelButtonClick()
	{ 
		isBack = true;
	}

	string EscapeDataString( string s )
	{
		return Uri.EscapeDataString( s );
	}

	//userdata
	string GetUserData()
	{
		string userData;
		userData =  '\n' + "---------------------------------------------------------------";
		// If PlayerService is null, "Empty" is written instead of an ID.
		userData += '\n' + "PlayerID:" + (Model.Instance.D.PlayerService!=null?Model.Instance.D.PlayerService.ID.ToString():"Empty");
		// Written only for codes 0 and above; the default of -1 leaves this line out.
		if(errorCode >= 0) userData += '\n' + "ErrorCode:" + errorCode;
		userData += '\n' + "ApplicationVersion:" + AppConfig.version;
		userData += '\n' + "DeviceModel:" + DeviceConfig.DeviceModel;
		userData += '\n' + "DeviceVersion:" + DeviceConfig.OSVersion;
		userData += '\n' + "Locale:" + DeviceConfig.LocaleIdentifier;
		// The "K" specifier adds the local time-zone offset to the timestamp.
		userData += '\n' + "Time:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss K");
		return userData;
	}
}

/// <summary>
/// One selectable row in the topic dialog. IsSelected holds its state, and activeSprite shows that
/// state on screen.
/// </summary>
public class InquiryCell : MonoBehaviour
{
	public int Index { get; private set; }
	public bool IsReset { get; private set; }
	public string Title { get; private set; }
	bool IsToggleActive{ get{ return activeSprite.activeSelf; } set{ activeSprite.SetActive(value); } }

	[SerializeField]
	UILabel label;
	[SerializeField]
	GameObject activeSprite;

	System.Action<int, bool> onSelected;

	bool IsSelected;

	public void SetUp (int index, DataModel.IInquiry inquiry, System.Action<int, bool> selectedCallback, bool isInitSelect = false)
	{
		Index = index;
		Title = inquiry.Title;
		label.text = inquiry.Title;
		onSelected = selectedCallback;
		InitSelectCtrl( isInitSelect );
	}

	public void OnClick()
	{
		// Clicking a row that is already selected reports the selection again instead of turning
		// it off, so a click never deselects a row.
		if(IsSelected) 
		{
			if(onSelected!= null)
				onSelected( Index, IsSelected);
			
			return;
		}
		
		ExecuteSelectCtrl(!IsSelected);
	}

	public void UnSelected()
	{
		// Does nothing for a row that is not selected.
		if(!IsSelected)return;

		ExecuteSelectCtrl(false);
	}

	void InitSelectCtrl( bool isSelect )
	{
		ExecuteSelectCtrl( isSelect );
	}

	/// <summary>
	/// Deselecting only updates the visuals. The callback fires only on selection, including the
	/// initial selection made by SetUp when isInitSelect is true.
	/// </summary>
	void ExecuteSelectCtrl( bool isSelect )
	{
		IsSelected = isSelect;
		IsToggleActive = isSelect;
		if(!IsSelected)return;

		if(onSelected!= null)
			onSelected( Index, IsSelected);
	}
}
