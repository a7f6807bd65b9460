/*
 * Runs a step-by-step objective guide overlay. The static Show starts a sequence in
 * Model.Instance.GuideObjModel, spawns the overlay prefab and calls Initialize, which pulls the
 * first step. Each step is turned into a command object that Update and LateUpdate tick every
 * frame. A completed command is hidden and replaced by the next step, and a failed one ends the
 * whole sequence. The static IsShow flag and Instance property are shared state that Show and Hide
 * read to end an overlay already on screen. ExecPreLoadCommand reserves or queues the prefabs
 * ahead of time and reports back once the asynchronous loads finish.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuideObjectiveUI : MonoBehaviour
{
	[SerializeField]
	private UIPanel panel = null;
	[SerializeField]
	private BoxCollider preventCollider = null;

	//ガイド実態
	private AbstractGuideObjectiveCommand command = null;

	/// <summary>
	/// Set true by Initialize and false by EndSequence and OnDestroy; Show and Hide end the current
	/// overlay only when this flag is true and Instance is set.
	/// </summary>
	public static bool IsShow = false;
	public static GuideObjectiveUI Instance { get; private set; }
	public bool IsPause { get; private set; }

	/// <summary>
	/// Update イベント.
	/// </summary>
	private void Update()
	{
		if (this.IsPause) return;
		if (this.command == null) return;
		this.command.Update();

		// Completion is checked after the tick, so a command that finishes inside its own Update
		// advances in the same frame. The command is cleared before Next so that Next does not
		// hide it a second time.
		if (this.command.IsComplete)
		{
			this.command.Hide();
			this.command = null;
			this.Next();
		}
		else if (this.command.IsFail)
		{
			// A failed step ends the whole sequence rather than skipping ahead to the next step.
			this.EndSequence();
		}
	}

	/// <summary>
	/// LateUpdate イベント.
	/// </summary>
	private void LateUpdate()
	{
		if (this.IsPause) return;
		if (this.command == null) return;
		this.command.LateUpdate();
	}

	/// <summary>
	/// OnDestroy イベント.
	/// </summary>
	private void OnDestroy()
	{
		// The static state is reset here so that Show and Hide stop reaching this object once it
		// is destroyed.
		this.preventCollider.enabled = false;
		GuideObjectiveUI.IsShow = false;
		GuideObjectiveUI.Instance = null;
		this.IsPause = false;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		this.IsPause = false;
		GuideObjectiveUI.IsShow = true;
		// Instance is published before Next because Next can end the sequence at once through
		// EndSequence, which sets IsShow back to false.
		GuideObjectiveUI.Instance = this;

		this.Next();
	}

	/// <summary>
	/// ガイド表示内部制御.
	/// </summary>
	/// <param name='isPrevent'>
	/// true=操作不能、false=操作可能
	/// </param>
	public void SetPrevent(bool isPrevent)
	{
		this.preventCollider.enabled = isPrevent;
	}

	/// <summary>
	/// 描画位置の設定
	/// </summary>
	/// <param name="depth"></param>
	public void SetDepth(int depth = 200)
	{
		this.panel.depth = depth;
	}

	/// <summary>
	/// ポーズ
	/// </summary>
	public void Pause()
	{
		this.IsPause = true;
		if (this.command != null)
		{
			this.command.Pause();
		}
	}

	/// <summary>
	/// ポーズ解除.
	/// </summary>
	public void Resume()
	{
		this.IsPause = false;
		if (this.command != null)
		{
			this.command.Resume();
		}
	}

	/// <summary>
	/// シークエンスの終了
	/// </summary>
	public void EndSequence()
	{
		// Hides the current step, tells the model the sequence is over and returns this object to
		// ResourceManager. Instance stays set until OnDestroy, so the IsShow flag cleared at the
		// end is what keeps Show and Hide from ending it again.
		if (this.command != null)
		{
			this.command.Hide();
		}

		this.command = null;
		Model.Instance.GuideObjModel.EndSequence();

		// 未使用ならアンスポーンする
		if (ResourceManager.IsContainsUsed(this.gameObject))
		{
			ResourceManager.Unspawn(this.gameObject);
		}

		GuideObjectiveUI.IsShow = false;
	}

	/// <summary>
	/// 次のシークエンスを起動
	/// </summary>
	private void Next()
	{
		// 古いシークエンスは終了しておく
		if (this.command != null)
		{
			this.command.Hide();
		}
		this.command = null;

		// A null step means the model has no steps left, which ends the sequence. SetDepth with
		// its default resets the panel to depth 200 before every step.
		var sequenceInfo = Model.Instance.GuideObjModel.Next;
		this.SetDepth();

		if (sequenceInfo == null)
		{
			this.EndSequence();
		}
		else
		{
			this.SetCommand(sequenceInfo.Command, sequenceInfo);
		}
	}

	/// <summary>
	/// 実際に動作するコマンドを取得
	/// </summary>
	/// <param name="type"></param>
	/// <param name="info"></param>
	private void SetCommand(Sisters.GuideCommand type, DataModel.IObjectiveGuideSequence info)
	{
		// Maps the step's command type to a command built on this transform. The select_building,
		// screen_transition, select_building_cell and select_soldier steps need TargetValue and
		// throw a UnityException with SequenceNo when it is missing. The other types pass
		// TargetValue on even when it has no value, and an unknown type throws.
		switch (type)
		{
			case Sisters.GuideCommand.select_building:
				if (!info.TargetValue.HasValue)
					throw new UnityException("sequence must has target id..." + info.SequenceNo);
				this.command = new GuideSelectBuildingCommand(this.transform, info.TargetValue);
				break;
			case Sisters.GuideCommand.screen_transition:
				if (!info.TargetValue.HasValue)
					throw new UnityException("sequence must has target id..." + info.SequenceNo);
				this.command = new GuideScreenTransitionCommand(this.transform, info.TargetValue);
				break;
			case Sisters.GuideCommand.select_enchant:
				this.command = new GuideSelectEnchantCommand(this.transform, info.TargetValue);
				break;
			case Sisters.GuideCommand.select_building_cell:
				if (!info.TargetValue.HasValue)
					throw new UnityException("sequence must has target id..." + info.SequenceNo);
				this.command = new GuideSelectBuildingCellCommand(this.transform, info.TargetValue);
				break;
			case Sisters.GuideCommand.select_campaign_battle:
				this.command = new GuideSelectCampaignBattleCommand(this.transform, info.TargetValue);
				break;
			case Sisters.GuideCommand.select_deck_member:
				this.command = new GuideSelectDeckMemberCommand(this.transform, info.TargetValue);
				break;
			case Sisters.GuideCommand.select_evo_age:
				this.command = new GuideSelectAgeEvolveCommand(this.transform, info.TargetValue);
				break;
			case Sisters.GuideCommand.select_level_up:
				this.command = new GuideSelectLevelUpCommand(this.transform, info.TargetValue);
				break;
			case Sisters.GuideCommand.select_soldier:
				if (!info.TargetValue.HasValue)
					throw new UnityException("sequence must has target id..." + info.SequenceNo);
				this.command = new GuideSelectSoldierCommand(this.transform, info.TargetValue);
				break;
			case Sisters.GuideCommand.select_training:
				this.command = new GuideSelectTrainingCommand(this.transform, info.TargetValue);
				break;
			default:
				throw new Exception("guide objective sequence command is null..." + info.SequenceNo);
		}
		// A command whose Validate returns false ends the sequence right away instead of running.
		if (this.command == null || !this.command.Validate())
		{
			this.EndSequence();
		}
	}
	#region Static
	/// <summary>
	/// ガイドを開始
	/// </summary>
	public static void Show(int buidlingMId)
	{
		// もしガイドが既に一つ表示されていたら、上書きする
		if (GuideObjectiveUI.Instance != null && GuideObjectiveUI.IsShow)
		{
			GuideObjectiveUI.Instance.EndSequence();
		}
		// The model sequence is started before any of the screen checks below. When a check
		// returns early, the model holds a started sequence but no overlay is spawned.
		Model.Instance.GuideObjModel.StartSequence(buidlingMId);

		// 残りがなければ、終了後処理を実行
		if (!Model.Instance.GuideObjModel.IsRemainSequence)
		{
			Model.Instance.GuideObjModel.EndSequence();
			return;
		}

		// 特定のUIでない場合は表示しない
		if(UISceneManager.Instance.State != UISceneManager.StateEnum.Idle)
		{
			return;
		}
		// Besides an idle UISceneManager, display needs the active controller to be a
		// Home.HomeCtrl whose status is Home, SelectBuilding or CtrlOther.
		var active = Game.ActiveCtrl as Home.HomeCtrl;
		if(active == null)
		{
			return;
		}
		if(Home.HomeCtrl.Instance.CurrentStatus != Home.HomeCtrl.Status.Home
	    	&& Home.HomeCtrl.Instance.CurrentStatus != Home.HomeCtrl.Status.SelectBuilding
	    		&& Home.HomeCtrl.Instance.CurrentStatus != Home.HomeCtrl.Status.CtrlOther)
		{
			return;
		}

		// リソース確認（基本はこの遷移中にロード済み）
		if(!ResourceManager.ReserveIfContains("Prefabs/Common/UI/GuideObjective/GuideObjectiveUI"))
		{
			// If the prefab is not already held, a synchronous load is requested so that the Spawn
			// call below can find it.
			ResourceManager.AddLoadRequest("Prefabs/Common/UI/GuideObjective/GuideObjectiveUI", Daughters.PriorityEnum.Synchronous,Daughters.LifeTimeEnum.OnLevelChange);
		}

		// 表示
		var o		= ResourceManager.Spawn("Prefabs/Common/UI/GuideObjective/GuideObjectiveUI",UISceneManager.Instance.Root.transform,Daughters.CategoryEnum.Home);

		// Depth 200 matches the default of SetDepth, which Next applies again for each step.
		NGUIToolsAOE.AdjustDepth(o,200);
		NGUIToolsAOE.SetUnifiedAnchorsToZero(o.GetComponent<UIRect>(),NGUIToolsAOE.GetUIRoot().transform);
		
		var ctrl = o.GetComponent<GuideObjectiveUI>();
		ctrl.Initialize();
	}

    /// <summary>
    /// ガイドを終了
    /// </summary>
    public static void Hide()
    {
        if (GuideObjectiveUI.Instance != null && GuideObjectiveUI.IsShow)
        {
            GuideObjectiveUI.Instance.EndSequence();
        }
    }

    /// <summary>
    /// ガイド用事前ロード処理
    /// </summary>
    /// <param name="callback"></param>
    public static void ExecPreLoadCommand(Action callback)
    {
        // required and done are captured by loadCallback. required is set only after every task is
        // collected and before any task runs, so no load can report back early. For one async
        // task, required is 1, and the first callback makes done 1, which is not below 1, so
        // callback fires. With no tasks, callback runs directly. The overlay prefab is requested
        // synchronously and is not counted.
        var required = 0;
        var done = 0;
        Action<Type, String> loadCallback = (t, n) => {
                if (++done < required) {return;}
                if (callback != null) callback();
        };

        var tasks = new List<Action>();
        if (!ResourceManager.ReserveIfContains("Prefabs/Common/UI/GuideObjective/GuideObjectiveUI"))
        {
            ResourceManager.AddLoadRequest("Prefabs/Common/UI/GuideObjective/GuideObjectiveUI",
				Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
        }
        if (!ResourceManager.ReserveIfContains("Prefabs/Tutorial/tuto001/tuto001"))
        {
			tasks.Add(() =>
			{
				ResourceManager.AddLoadRequest("Prefabs/Tutorial/tuto001/tuto001",
					Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, loadCallback);
			});
        }
        
        required = tasks.Count;
        if (required == 0 && callback != null)
        {
            callback();
        }
        tasks.ForEach(f=>{f.Invoke();});
    }
    #endregion
}
