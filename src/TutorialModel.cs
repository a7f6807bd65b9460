/*
 * Tracks the player's tutorial stage and the list of steps for it. The stage is stored in
 * PlayerPrefs. Every assignment saves it and rebuilds the step list through UpdateProgress, which
 * resets the step index to 0. CurrentTutorial indexes that list with TutorialProgress and returns
 * null once the index leaves range, which marks the stage's steps as done.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialModel {
	public enum ProgressEnum {
		None = 0 ,
		BattleTutorial = 100 ,
		BattleTutorialEnd = 200 ,
		InputPlayerInfo = 300 ,
		CityTutorial = 400 ,
		Finished = 600
	}

	private IList<DataModel.ITutorial> tutorials;

	public TutorialModel ( ) {
	}

	public ProgressEnum Progress {
		get {
			// A missing key reads as 0, which is ProgressEnum.None.
			return ( ProgressEnum ) PlayerPrefs.GetInt ( PrefKey.TUTORIAL_PROGRESS );
		}
		set {
			PlayerPrefs.SetInt ( PrefKey.TUTORIAL_PROGRESS , ( int ) value );
			PlayerPrefs.Save ( );
			this.UpdateProgress ( );
		}
	}

	private bool isFirstBuild = false;
	/// <summary>
	/// Returns the configured position only on the first read per instance, and only while the
	/// tutorial is not cleared; later reads return null.
	/// </summary>
	public int[] FirstBuildPosition {
		get {
			if ( Model.Instance.D.PlayerService.IsTutorialClear || isFirstBuild ) {
				return null;
			}
			isFirstBuild = true;
			return new int[] { Model.Instance.D.Constant.TUTORIAL_FIRST_BUILD_POSITION_X , Model.Instance.D.Constant.TUTORIAL_FIRST_BUILD_POSITION_Y };
		}
	}

	private int tutorialProgress = 0;//Tutorialの中の進行度


	public int TutorialProgress {
		get {
			return tutorialProgress;
		}
		set {
			tutorialProgress = value;
		}
	}

	public bool IsEndTutorialProgress {
		get {
			return CurrentTutorial == null;
		}
	}
	/** 
	 * 現在のTutorialを返す getter , 作業一式完了したらnullを返す
	 */
	public DataModel.ITutorial CurrentTutorial {
		get {
			if ( tutorials == null ) {
				return null;
			} else if ( tutorialProgress >= tutorials.Count || tutorialProgress < 0 ) {
				return null;
			}
			return tutorials [ tutorialProgress ];
		}
	}

	public void UpdateProgress ( ) {
		tutorials = null;
		// Stages without a case, and Finished without a started technology tutorial, leave the
		// list null, so CurrentTutorial returns null.
		switch ( Progress ) {
		case ProgressEnum.CityTutorial:
			tutorials = Model.Instance.D.TutorialService.GetCitySequenceList ( );
			break;
		case ProgressEnum.BattleTutorial: {
				int tutorialId = Model.Instance.D.Constant.FIRST_BATTLE_TUTORIAL_ID;//FirstBattleのWave番号
				// For the battle stage, battle conditions are reset before the step list is built
				// and the battle is prepared.
				DataModel.BattleCondition.Initialize ( );
				tutorials = Model.Instance.D.TutorialService.GetBattleSequenceList ( tutorialId );
				Model.Instance.D.TutorialService.BattlePreparation ( tutorialId );
			}
			break;
		case ProgressEnum.Finished:
			if ( Model.Instance.D.PersonData.TechnologyTutorialProgress == DataModelImplements.TechnologyTutorialProgress.Started ) {
				tutorials = Model.Instance.D.TutorialService.GetTechnologySequenceList ( );
			}
			break;
		default:
			break;
		}

		this.TutorialProgress = 0;

	}

	public void SetTutorialSequence ( IList<DataModel.ITutorial> sequenceList ) {
		tutorialProgress = 0;
		tutorials = sequenceList;
	}

	/** 
	 * チュートリアルをすべて終了した際に呼ぶ
	 * チュートリアル終了の報酬リスト
	 */
	public void EndTutorial ( System.Action<IList<DataModel.ITutorialReward>> callback ) {
		if ( tutorials != null ) {
			tutorials.Clear ( );
		}
		tutorialProgress = 0;
		Model.Instance.D.PlayerService.EndTutorial ( rewards => {
			this.Progress = ProgressEnum.Finished;
			callback ( rewards );
		} );
	}

	// セーブデータの内容からチュートリアル進捗度を算出
	public void ApplySaveData ( ) {
		// A cleared tutorial moves up to Finished only if its stored stage is below it. An
		// uncleared player at any other stage, BattleTutorial included, is set to CityTutorial.
		// When nothing is assigned, the step list is not rebuilt here.
		if ( Model.Instance.D.PlayerService.IsTutorialClear ) {
			if ( ( int ) Progress < ( int ) ProgressEnum.Finished ) {
				Progress = ProgressEnum.Finished;
			}
		} else if ( Progress != ProgressEnum.CityTutorial ) {
			Progress = ProgressEnum.CityTutorial;

		}
	}

}
