/*
 * Name entry screen. Show loads the background only if it is not already reserved, then adds the
 * prefab and calls Setup, which starts with the confirm button disabled. checkName runs on
 * deselect and on confirm: it writes back the service's filtered text, and only a name that is
 * neither short nor an NG word enables confirm. Confirm stores the name and opens the civilization
 * picker.
 */
using UnityEngine;
using Daughters;
using DataModel;

/// <summary>
/// 名前を決定するUI
/// </summary>
public class RegisterUI : UISceneNode {
	private const string bgName = "ui-background.unity3d|bg-window-win";

	[SerializeField] private UITextureBackground background;
	[SerializeField] private UIInputAOE inputArea;
	[SerializeField] private UISprite editIcon;
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UILabel promptLabel;
	
	[SerializeField] private UIButtonAOE confirmButton;
	private string preValidName;
	
	public override UISceneAttributes Attributes { get { return UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame; } }

	public override string Name {
		get {
			return "NAME_REGISTRATION";
		}
	}

	public static void Show()
	{
		var command = new RegisterLoadingCommand();
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, () =>
		{
			UISceneManager.Instance.AddScreen("Prefabs/Startup/RegisterUI", new TransitionFade(), CategoryEnum.Opening, (go) =>
			{
				go.GetComponent<RegisterUI>().Setup();
			});
		});
	}

	/// <summary>
	/// 名前登録用UISceneの初期化
	/// </summary>
	public void Setup()
	{
		background.mainTexture = ResourceManager.Get<Texture2D>(RegisterUI.bgName, CategoryEnum.Opening);
		
		// ボタンの設定
		confirmButton.bright = false;
		confirmButton.isEnabled = false;

		// InputAreaの仕様上、必要
		preValidName = string.Empty;

		// 初期化テキスト
		ResetPromptLabel();
	}
	
	/// <summary>選択したときの反応</summary>
	public void OnSelectInputText()
	{
		editIcon.gameObject.SetActive(false);
	}
	
	/// <summary>not selectしたときの反応</summary>
	public void OnDeselectInputText()
	{
		// NGワードチェック
		checkName();
	}
	
	public void OnConfirmClicked()
	{
		// Checking again on confirm validates the final text even if deselect never fired.
		if (!checkName())
		{
			return;
		}
		Model.Instance.PreDataModel.SetName(inputArea.value);

		CivilizationFirstSelectScreen.Show();
	}
	
	/// <summary>
	/// NGワードチェック
	/// </summary>
	private bool checkName()
	{
		// The service's FinalText replaces the input before the status is handled.
		var result = Model.Instance.D.TextService.GetNamingStatus(inputArea.value);
		inputArea.value = result.FinalText;
		
		switch (result.Status)
		{
		// A short name is kept as the fallback value, but confirm stays disabled and the prompt is
		// reset.
		case TextStatus.SHORT:
			preValidName = inputArea.value;
			
			confirmButton.bright = false;
			confirmButton.isEnabled = false;
			
			ResetPromptLabel();
			
			return false;
		case TextStatus.NGWORD:
			var ngWord = result.IncludedNgWord;
			// The rejected word is shown; on OK the last valid name is restored, and the prompt is
			// reset when there is none.
			UICommonDialog.Show(string.Format(DMUtility.GetDicMappedString("INPUT_DIALOG_NGWORD_DES"), ngWord), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("INPUT_DIALOG_NGWORD_OK"), (i) => {
				inputArea.value = preValidName;
				if(string.IsNullOrEmpty(preValidName)) {
					ResetPromptLabel();
				}
			});

			return false;
		default:
			// Overflowing text is cut to what the label actually shows before it is accepted.
			if (inputArea.IsOverflow)
			{
				//NGワードが無ければここで織り込み。NGワードに織り込む文字数があるか分からないので保留
				UICommonDialog.Show(DMUtility.GetDicMappedString("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS_OK"));
				inputArea.value = inputArea.label.processedText;
			}
			
			preValidName = inputArea.value;
			
			confirmButton.bright = true;
			confirmButton.isEnabled = true;
			
			promptLabel.text = DMUtility.GetDicMappedString("NAME_SELECT_CONFIRM");
			
			return true;
		}
	}
	
	private void ResetPromptLabel()
	{
		promptLabel.text = DMUtility.GetDicMappedString("NAME_SELECT_DESCRIPTION");
		editIcon.gameObject.SetActive(true);
	}

	/// <summary>
	/// Works like the picker's loading command: when the texture is already reserved, required
	/// stays 0 and the command is done at once.
	/// </summary>
	class RegisterLoadingCommand : ILoadingIndicatorCommand
	{
		private int required = 0;
		private int count = 0;
		
		public bool isDone { get { return required == count; } }
		
		public void Process()
		{
			// AssetBundle
			if (!ResourceManager.ReserveIfContains(RegisterUI.bgName))
			{
				++required;
				ResourceManager.AddLoadRequest<Texture2D>(RegisterUI.bgName, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, name) =>
				{
					++count;
				});
			}
		}
	}
}
