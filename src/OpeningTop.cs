/*
 * Root node of the opening flow. Awake registers it as the scene manager's root. Right after the
 * battle tutorial ends, Start advances tutorial progress to player info input, shows name
 * registration and starts the title BGM if it is not already playing; otherwise it shows the
 * title.
 */
using UnityEngine;
using System;
using DataModel;

/// <summary>
/// 事前データPreDataModel等初期設定完了後の遷移処理、ゲームのトップメニュー画面表示等
/// GAMESTART
/// </summary>
public class OpeningTop : UISceneNode {

	public override string Name {
		get {
			return "OpeningTop";
		}
	}

	public override UISceneAttributes Attributes { get { return UISceneAttributes.None; } }

	protected override void Awake ()
	{

		base.Awake ();
		// 初期化用のUIはこれくらいしか残っていないので消さない様に注意

		UISceneManager.Instance.Root = this;
	}

	// Use this for initialization
	void Start () {
		if(Model.Instance.TutorialModel.Progress == TutorialModel.ProgressEnum.BattleTutorialEnd) {
			Model.Instance.TutorialModel.Progress = TutorialModel.ProgressEnum.InputPlayerInfo;
			RegisterUI.Show();
			// BGMが再生中でなければ再生開始
			if (!SoundManager.Instance.IsPlayBGM("Play_BGM_TITLE")) {
				SoundManager.Instance.PlayBGM("Play_BGM_TITLE");
			}
		} else {
			Title.Show();
		}	
	}
	
}
