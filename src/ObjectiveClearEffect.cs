/*
 * Plays a cleared-objective effect for each objective in a list, one after another. Show hides the
 * guide UI, spawns the effect prefab stretched over the UI root, and Initialize queues the list.
 * Each SetUp fills the title and reward icons and starts the effect; Update then counts down
 * WAIT_NEXT_ACTION seconds before stopping it and moving to the next entry. The first click skips
 * the effect's animation, and a second click ends the entry early. When the queue is empty, Next
 * sets GuideObjectiveEffect.IsAnim so the banner replays its intro, then disposes; at the end of
 * that frame the objective badge is refreshed and the caller's callback runs.
 */
using DataModel;
using DataModel.Extensions;
using Sisters;
using Daughters;

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class ObjectiveClearEffect : MonoBehaviour
{
    /// <summary>
    /// Seconds each cleared objective stays on screen before Update ends it and advances.
    /// </summary>
    const float WAIT_NEXT_ACTION = 4;



    [SerializeField]
    private UIPanel rootPanel;
    [SerializeField]
    private UILabel labelObjectiveTitle;
    [SerializeField]
    private UISmartGrid rewardGrid;
    [SerializeField]
    private GameObject[] goRewards;
    [SerializeField]
    private UISprite[] spRewards;



    private AlreadyExistEffect effect = null;

    private Queue<PersonObjective> objectives = null;
    private Action endCallback = null;

    private float elapsedTime = 0f;
    private GoTween currentTween = null;
    private bool isSkip = false;
    private bool isPlay = false;

    private static UIAtlas itemAtlas = null;
    private static UIAtlas emblemAtlas = null;



    /// <summary>
    /// The AlreadyExistEffect is ticked from this component's Update and LateUpdate.
    /// </summary>
    private void Update()
    {
        if (effect != null)
        {
            effect.Update();
        }

        // The countdown runs only while an effect plays. Once it drops below 0, EffectEnd clears
        // isPlay so the entry advances only once, and the next EffectStart resets the countdown to
        // 4.
        if (!isPlay || elapsedTime < 0) return;

        elapsedTime -= Time.deltaTime;

        if (elapsedTime < 0)
        {
            EffectEnd(() =>
            {
                Next();
            });
        }
    }

    private void LateUpdate ()
    {
        if (effect != null)
        {
            effect.LateUpdate();
        }
    }

    public static void Show (IList<PersonObjective> list, Action callback)
    {
        GuideObjectiveUI.Hide();

        ObjectiveClearEffect instance = Spawn();
        instance.Initialize(list, callback);
    }

    public void Initialize(IList<PersonObjective> list, Action callback)
    {
        objectives = new Queue<PersonObjective>(list);

        endCallback = callback;

        // An empty list disposes at once, and the callback still runs at end of frame through
        // Dispose.
        if (objectives == null || objectives.Count == 0)
        {
            Dispose();
            return;
        }

        effect = new AlreadyExistEffect(gameObject);
        effect.SetActive(false);
        // Auto-dispose and auto-disable are turned off; Dispose releases the effect itself after
        // the last objective.
        effect.IsAutoDispose = false;
        effect.IsAutoDisable = false;

        SetUp(objectives.Dequeue());
    }

	public void SetUp(PersonObjective objective)
    {
     	IList<IObjectiveRewardPack> rewards = objective.ObjectiveReward;
        // Unlike the list cell, slots are filled in reward order, and rewards beyond
        // spRewards.Length are not shown.
        for (int i = 0, count = spRewards.Length; i < count; ++i)
        {
            if (rewards.Count > i)
            {
                SetGraphic(rewards[i], spRewards[i]);

                goRewards[i].SetActive(true);
            }
            else
            {
                goRewards[i].SetActive(false);
            }
        }

        rewardGrid.Reposition();


        labelObjectiveTitle.text = objective.Objective.Name;

        EffectStart();
    }

    public void OnClick()
    {
        // Clicks before Initialize has built the effect do nothing. The first click skips the
        // effect's animation; the next click ends the entry and advances, or clears the tween when
        // nothing is playing.
        if (effect == null) return;

        if (isSkip)
        {
            if (isPlay)
            {
                EffectEnd(() =>
                {
                    Next();
                });
            }
            else
            {
                ClearTween();
            }
        }
        else
        {
            effect.Skip();
            isSkip = true;
        }
    }

    private void Next ()
    {
        if (objectives != null)
        {
            if (objectives.Count > 0)
            {
                SetUp(objectives.Dequeue());
            }
            else
            {
                GuideObjectiveEffect.IsAnim = true;
                Dispose();
            }
        }
    }

    private void EffectStart()
    {
        // The guard stops an effect that is already running from being restarted; isSkip is reset
        // so the next click skips again.
        if (isPlay) return;
        isPlay = true;
        isSkip = false;
        elapsedTime = WAIT_NEXT_ACTION;

        ClearTween();

        effect.Play("missonCleared");
    }

    private void EffectEnd(Action callback)
    {
        // Both the timer and a click can end an entry, and this check makes Next run only once for
        // it.
        if (!isPlay) return;
        isPlay = false;

        effect.Stop();

        if (callback != null) callback();
    }
    private void Dispose()
    {
        ClearTween();

        if (objectives != null) { objectives.Clear(); objectives = null; }
        if (effect != null) { effect.Dispose(); effect = null; }

        // The badge refresh and callback are deferred to the end of the frame, run as a coroutine
        // through the game launcher.
        Game.Instance.Launcher.Launch(WaitNextFrame());
    }

    private IEnumerator WaitNextFrame()
    {
        yield return new WaitForEndOfFrame();

        // The objective badge count is refreshed only when the easy-tutorial list for objectives
        // is null.
        if (Model.Instance.D.TutorialService.GetEasyTutorialList(EasyTutorialType.OBJECTIVE) == null)
            if(LeftBadgesUpdate.Instance != null && Model.Instance != null)
                LeftBadgesUpdate.Instance.objectiveBadge.Value = Model.Instance.D.ObjectiveService.GetNewObjectiveCount();

        if (endCallback != null) endCallback();
        // Cleared after the call so the callback runs only once.
        endCallback = null;
    }


    private void ClearTween()
    {
        if(currentTween == null) return;

        currentTween.complete();
        if (currentTween != null)
        {
            currentTween.destroy();
        }
        currentTween = null;
    }


    #region graphic
    private static void SetGraphic(IObjectiveRewardPack reward, UISprite sprite)
    {
        switch (reward.GameElementType)
        {
            case GameElementType.food:
            case GameElementType.gold:
            case GameElementType.wood:
            case GameElementType.stone:
            case GameElementType.social_point:
            case GameElementType.money:
            case GameElementType.civilization_point:
            case GameElementType.item:
            case GameElementType.alliance_point:
            case GameElementType.shop_pack:
            case GameElementType.person_title:
                // Item and emblem atlases are cached in static fields after their first load so
                // later rewards assign them directly; building atlases are loaded on every call.
                if (itemAtlas == null)
                {
                    LoadAtlasHelper.Load("Prefabs/Atlas/ui-ItemAtlas",
                        () => {
                            itemAtlas = LoadAtlasHelper.Get("Prefabs/Atlas/ui-ItemAtlas", CategoryEnum.Home);
                            sprite.atlas = itemAtlas; });
                }
                else
                {
                    sprite.atlas = itemAtlas;
                }
                break;
            case GameElementType.building:
                string path = DMUtility.GetRewardBuildingBundlePath(reward.ElementMId);
                LoadAtlasHelper.Load(path, () => sprite.atlas = LoadAtlasHelper.Get(path, CategoryEnum.Reward));
                break;
            case GameElementType.hero:
                LoadThumbnailHelper.Load(
                    () => sprite.atlas = LoadThumbnailHelper.Get(reward.Graphic, CategoryEnum.Home));
                break;
            case GameElementType.alliance_emblem:
                if (emblemAtlas == null)
                {
                    LoadAtlasHelper.Load("Prefabs/Atlas/ui-EmblemAtlas",
                        () =>
                        {
                            emblemAtlas = LoadAtlasHelper.Get("Prefabs/Atlas/ui-EmblemAtlas", CategoryEnum.Home);
                            sprite.atlas = emblemAtlas;
                        });
                }
                else
                {
                    sprite.atlas = emblemAtlas;
                }
                break;
            default:
                throw new UnityException("unhandled game element type in objective rewards: " + reward.GameElementType);
        }

        // The sprite name is set at once, while the atlas may be assigned later by a load
        // callback.
        sprite.spriteName = reward.Graphic;
    }
    #endregion graphic

    #region spawn
    private static ObjectiveClearEffect Spawn()
    {
        // The prefab is loaded synchronously and kept until the level changes. It is spawned under
        // the UI root and anchored to all four of its edges so the panel covers the screen.
        ResourceManager.AddLoadRequest("Effects/Objective/obj002/obj002_prefab", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);

        Transform uiRoot = NGUIToolsAOE.GetUIRoot().transform;

        GameObject go = ResourceManager.Spawn("Effects/Objective/obj002/obj002_prefab", uiRoot, CategoryEnum.Home);

        UIPanel panel = go.GetComponent<UIPanel>();
        NGUIToolsAOE.SetAnchors(panel, new List<NGUIToolsAOE.AnchorSetting>()
        {
            new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left),
            new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right),
            new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom),
            new NGUIToolsAOE.AnchorSetting(uiRoot, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top),
        });

        return go.GetComponent<ObjectiveClearEffect>();
    }
    #endregion spawn
}
