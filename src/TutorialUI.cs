using System;
using UnityEngine;

/// <summary>
/// Runs the steps of the current tutorial (TutorialModel.CurrentTutorial) over the screens: each
/// step shows its message at the top or bottom and ends when the player taps, after its waiting
/// time; when no step is left the end callback runs. Only one instance is shown, through Instance.
/// </summary>
public class TutorialUI : MonoBehaviour
{
    [SerializeField]
    private UIPanel panel = null;
    [SerializeField]
    private UIWidget topMessage = null;
    [SerializeField]
    private UILabel topMessageLabel = null;
    [SerializeField]
    private UIWidget bottomMessage = null;
    [SerializeField]
    private UILabel bottomMessageLabel = null;

    private Action endCallback;
    private DataModel.ITutorial step;
    private float waitRemain;

    public static bool IsShow = false;
    public static TutorialUI Instance { get; private set; }
    public bool IsPause { get; private set; }

    /// <summary>Shows the tutorial over the current screen and runs its steps; callback runs when they are done.</summary>
    public static void Show(Action callback)
    {
        if (Instance != null && IsShow)
        {
            Instance.End(false);
        }
        if (!ResourceManager.ReserveIfContains(ResType.TUTORIAL_UI))
        {
            ResourceManager.AddLoadRequest(ResType.TUTORIAL_UI, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
        }
        var o = ResourceManager.Spawn(ResType.TUTORIAL_UI, UISceneManager.Instance.Root.transform, Daughters.CategoryEnum.Tutorial);
        var ctrl = o.GetComponent<TutorialUI>();
        ctrl.Initialize(callback);
    }

    /// <summary>Loads the tutorial's prefab, then calls callback once.</summary>
    public static void ExecPreLoadCommand(Action callback)
    {
        if (ResourceManager.ReserveIfContains(ResType.TUTORIAL_UI))
        {
            if (callback != null) callback();
            return;
        }
        ResourceManager.AddLoadRequest(ResType.TUTORIAL_UI, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, (t, n) =>
        {
            if (callback != null) callback();
        });
    }

    private void Initialize(Action callback)
    {
        endCallback = callback;
        IsPause = false;
        IsShow = true;
        Instance = this;
        panel.depth = 300;
        SetStep(Model.Instance.TutorialModel.CurrentTutorial);
    }

    private void Update()
    {
        if (IsPause || step == null)
        {
            return;
        }
        if (waitRemain > 0f)
        {
            waitRemain -= Time.deltaTime;
        }
        else if (step.Command == Sisters.TutorialCommand.battle_wait_move_hero && HeroesMoved())
        {
            Model.Instance.TutorialModel.TutorialProgress++;
            SetStep(Model.Instance.TutorialModel.CurrentTutorial);
        }
    }

    /// <summary>
    /// The player's heroes out on the field walk a path to the enemy's garrison; true once every one of them is there.
    /// </summary>
    private static bool HeroesMoved()
    {
        var enemy = BattleModel.BattleGarrisonModel.Get(DataModel.BattleCondition.EnemyArmy.GroupID);
        bool moved = true;
        foreach (var model in BattleModel.BattleBattalionModel.Get(DataModel.BattleCondition.MyArmy.GroupID).GetHeroes(true))
        {
            var hero = Battle.Hero.GetHeroGameObject(model);
            if (hero == null)
            {
                moved = false;
                continue;
            }
            if (!hero.Path.IsCreatedPath)
            {
                hero.CreateTutorialMovePath(enemy.Position);
            }
            moved &= hero.IsTutorialMoveEnd();
        }
        return moved;
    }

    /// <summary>
    /// A tap anywhere on the tutorial ends the current step once its waiting time is over; a step that waits for the
    /// heroes' move ends by itself. Sending the heroes to war lets the battle run.
    /// </summary>
    public void OnScreenTapped()
    {
        if (IsPause || step == null || waitRemain > 0f || step.Command == Sisters.TutorialCommand.battle_wait_move_hero)
        {
            return;
        }
        if (step.Command == Sisters.TutorialCommand.battle_set_war_heroes)
        {
            SetWarHeroes();
        }
        Model.Instance.TutorialModel.TutorialProgress++;
        SetStep(Model.Instance.TutorialModel.CurrentTutorial);
    }

    /// <summary>The player's heroes go out of their garrison towards the enemy's, and the battle runs with the player's input.</summary>
    private static void SetWarHeroes()
    {
        int group = DataModel.BattleCondition.MyArmy.GroupID;
        var garrison = BattleModel.BattleGarrisonModel.Get(group);
        var enemy = BattleModel.BattleGarrisonModel.Get(DataModel.BattleCondition.EnemyArmy.GroupID);
        foreach (var hero in BattleModel.BattleBattalionModel.Get(group).GetHeroes(false))
        {
            new Battle.HeroSortieCommand(hero, garrison);
            new Battle.ForceMoveCommand(hero).TargetPosition = garrison.SortiePosition;
            new Battle.MoveToCommand(hero).TargetPosition = enemy.Position;
        }
        Battle.BattleCtrl.Instance.TutorialInput = true;
        BattleModel.BattleMainModel.Instance.BattleResume();
    }

    /// <summary>The tutorial covers the screen: a tap on it is a tap on the screen.</summary>
    private void OnClick()
    {
        OnScreenTapped();
    }

    /// <summary>The back key does not leave a tutorial.</summary>
    public void OnBackKey()
    {
        UISceneManager.Instance.ShowNotificationText(DMUtility.GetDicMappedString(UISceneNode.BackKeyDisabledKey));
    }

    public void Pause()
    {
        IsPause = true;
    }

    public void Resume()
    {
        IsPause = false;
    }

    private void SetStep(DataModel.ITutorial next)
    {
        step = next;
        if (step == null)
        {
            End(true);
            return;
        }
        waitRemain = step.WaitingTime / 1000f;
        topMessage.gameObject.SetActive(step.MessagePosition == Sisters.TutorialMessagePosition.top);
        bottomMessage.gameObject.SetActive(step.MessagePosition == Sisters.TutorialMessagePosition.bottom);
        var label = step.MessagePosition == Sisters.TutorialMessagePosition.bottom ? bottomMessageLabel : topMessageLabel;
        label.text = step.Message ?? string.Empty;
    }

    private void End(bool callEnd)
    {
        IsShow = false;
        Instance = null;
        var callback = endCallback;
        endCallback = null;
        if (ResourceManager.IsContainsUsed(gameObject))
        {
            ResourceManager.Unspawn(gameObject);
        }
        if (callEnd && callback != null)
        {
            callback();
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            IsShow = false;
            Instance = null;
        }
    }
}
