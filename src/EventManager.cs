/*
 * Collects city events from a fixed set of sources and plays them one at a time on the player's
 * own home screen. Initialize builds the source list and a matching list of last-check times, and
 * it must run before the first Update. On each Update, once a UI scene exists, the tutorials are
 * done and no resume is in progress, every source whose interval has passed is polled. New events
 * are merged into a sorted queue, which is drained while the home screen stays active and idle.
 * The isPlayingEffect flag allows only one draining chain at a time.
 */
using Common.Define;
using DataModelImplements;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    private List<IEventTriggerable> triggerables;
    /// <summary>
    /// Matches triggerables by index and starts at 0, so a source is due as soon as the clock
    /// passes its interval.
    /// </summary>
    private List<long> lastCheckAt;
    private List<CityEvent> events;
    private bool isPlayingEffect;

    public void Initialize()
    {
        triggerables = new List<IEventTriggerable>()
        {
            G.navigationService,
            G.accountService,
            G.loginBonusService,
            G.objectiveService,
            G.playerCivilization,
            G.notificationService,
            G.battleSrvc,
            G.battleRobService.BattleRobEventCheck,
            G.battleRobService.BattleRobLoadCheck,
        };
        
        lastCheckAt = new List<long>();
        foreach(var trig in triggerables)
        {
            lastCheckAt.Add(0);
        }

        events = new List<CityEvent>();
        isPlayingEffect = false;
    }

    private void Update()
    {
        if (UISceneManager.Instance.Current == null) return;
        if (Model.Instance.TutorialModel.Progress != TutorialModel.ProgressEnum.Finished ||
            Model.Instance.D.PersonData.TechnologyTutorialProgress == TechnologyTutorialProgress.Started) return;
        if (Model.Instance.IsResuming) return;

        CheckEvents();

        ExecuteEvent();
    }

    /// <summary>
    /// 建物移動直後、EventCityを始動させたいのでpublicで公開
    /// </summary>
    public void CheckEventPlayerCivilization()
    {
        // Skips the interval check for PlayerCivilization entries only; the poll still resets
        // their timer, so their regular check then waits a full interval again.
        for (int i = 0, e = triggerables.Count; i < e; i++)
        {
            var trig = triggerables[i] as PlayerCivilization;
            if (trig == null) continue;
            CheckEventsCore(trig, i);
        }
    }
    
    private void CheckEvents()
    {
        for (int i = 0, e = triggerables.Count; i < e; i++)
        {
            var trig = triggerables[i];
            // For example, with IntervalSeconds 60 and a last check at 1000, a Now of 1030 skips
            // the source and a Now of 1060 polls it.
            if (G.Clock.Now - lastCheckAt[i] < trig.IntervalSeconds) continue;
            CheckEventsCore(trig, i);
        }
    }

    private void CheckEventsCore(IEventTriggerable trig, int index)
    {
        // The time is recorded before GetEvents, so a null result still counts as a check.
        lastCheckAt[index] = G.Clock.Now;
        var es = trig.GetEvents();
        if (es == null) return;

        var addEvents = new List<CityEvent>();
        foreach (var e in es)
        {
            var isAdded = false;
            // Each incoming event is compared with Equals only against events already queued, not
            // against the others in the same batch, so a batch that holds an event twice queues it
            // twice.
            foreach (var addEvent in events)
            {
                if (addEvent.Equals(e))
                {
                    isAdded = true;
                    break;
                }
            }

            if (isAdded == false)
            {
                addEvents.Add(e);
            }
        }
        
        events.AddRange(addEvents);
        // The order comes from CityEvent's own comparison, and events[0] plays next, so a newly
        // added event can move ahead of older ones.
        events.Sort();
    }

    private void ExecuteEvent()
    {
        var current = UISceneManager.Instance.Current;

        // These are the same gates as in the overload below, plus the flag that stops a second
        // chain from starting while one is running.
        if (events.Count == 0 || isPlayingEffect == true || UIHomeScene.HomeName != current.Name ||
            !Home.HomeCtrl.Instance.IsMyHome ||
            !(Home.HomeCtrl.Instance.CurrentStatus == Home.HomeCtrl.Status.Home ||
                Home.HomeCtrl.Instance.CurrentStatus == Home.HomeCtrl.Status.SelectBuilding) ||
            current.Status != BasicUIState.Active ||
            UISceneManager.Instance.State != UISceneManager.StateEnum.Idle)
        {
            return;
        }

        isPlayingEffect = true;

        // The flag clears only when the chain ends, which happens when the queue empties or a gate
        // fails.
        ExecuteEvent(() =>
        {
            isPlayingEffect = false;
        });
    }

    private void ExecuteEvent(Action callback)
    {
        var current = UISceneManager.Instance.Current;

        // The gates are checked again after every event, so leaving home, changing status or a
        // busy UI stops the chain, and the remaining events wait for a later Update.
        if (events.Count == 0 || UIHomeScene.HomeName != current.Name ||
            !Home.HomeCtrl.Instance.IsMyHome ||
            !(Home.HomeCtrl.Instance.CurrentStatus == Home.HomeCtrl.Status.Home ||
                Home.HomeCtrl.Instance.CurrentStatus == Home.HomeCtrl.Status.SelectBuilding) ||
            current.Status != BasicUIState.Active ||
            UISceneManager.Instance.State != UISceneManager.StateEnum.Idle)
        {
            callback();
            return;
        }
        
        var e = events[0];
        e.Execute(() =>
        {
            // The event is removed only after it reports completion, so it stays at the head of
            // the queue while it plays, and CheckEventsCore keeps treating it as already added.
            events.Remove(e);
            ExecuteEvent(callback);
        });
    }
}
