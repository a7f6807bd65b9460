/*
 * Keeps the map's pins in four ID-keyed dictionaries (category, scenario, opponent and treasure),
 * spawning them from prefabs under one parent transform and returning them through
 * ResourceManager. Setup must run first: it stores the controllers that every pin receives, then
 * Initialize builds the starting layout from CampaignService. One category is viewed at a time;
 * its scenario pins replace its category pin, and OpenCategory swaps them back when another
 * category opens. Selection goes through SelectPin and SetCurrentPin, which record currentPin and
 * push current or not-current state to every pin. Running tweens are tracked in three lists so
 * ResetBulkAnimation can finish them before new transitions start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DataModel;
using WebAPIRequest;

public class WorldMapPinCtrl : MonoBehaviour
{
    [SerializeField]
    private Transform parentOfPinsTransform;
    /// <summary>
    /// Offset of 32 units up in local space: pins start this far above their spot when dropping in,
    /// and rival pins end this far up when hiding.
    /// </summary>
    private static Vector3 DiffPosPinAnimation = new Vector3(0, 32, 0);
    /// <summary>
    /// One-shot flag, read and cleared through IsPressing.
    /// </summary>
    private bool isPressing = false;
    private WorldMapListCtrl listCtrl;
    private WorldMapCtrl mapCtrl;
    private UIEffectLoader efLoader;
    /// <summary>
    /// Pins are keyed by category ID, scenario ID, rival PersonId and treasure ID; the Create
    /// methods add to these and Remove empties all four.
    /// </summary>
    private Dictionary<int, WorldMapCategoryPinCtrl> categoryPins = new Dictionary<int, WorldMapCategoryPinCtrl>();
    private Dictionary<int, WorldMapScenarioPinCtrl> scenarioPins = new Dictionary<int, WorldMapScenarioPinCtrl>();
    private Dictionary<long, WorldMapOpponentCtrl> opponentPins = new Dictionary<long, WorldMapOpponentCtrl>();
    private Dictionary<long, WorldMapTreasureCtrl> treasurePins = new Dictionary<long, WorldMapTreasureCtrl>();
    /// <summary>
    /// Tweens started by the bulk and fade helpers; ResetBulkAnimation completes, destroys and
    /// empties them.
    /// </summary>
    private IList<GoTween> currentScenarioPinAnim = new List<GoTween>();
    private IList<GoTween> currentRivalPinAnim = new List<GoTween>();
    private IList<GoTween> currentFadeAnim = new List<GoTween>();
    /// <summary>
    /// The selected pin of any kind, or null.
    /// </summary>
    private WorldMapOverlayPartBaseCtrl currentPin;
    /// <summary>
    /// Category whose scenario pins are spawned, or a locked category shown only by its category
    /// pin; null after Remove or CloseOnCategoryOpenEffect.
    /// </summary>
    private ICampaignCategory viewingCategoryData;

    #region Properties
    public ICampaignScenario CurrentScenario
    {
        // Non-null only while the selected pin is a scenario pin.
        get { return this.currentPin == null ? null : this.currentPin is WorldMapScenarioPinCtrl ? (this.currentPin as WorldMapScenarioPinCtrl).ScenarioData : null; }
    }

    public ICampaignCategory CurrentCatgeory
    {
        get { return this.viewingCategoryData; }
    }

	public bool IsPressing
	{
		// Reading returns the flag and clears it, so a second read returns false until the flag is
		// set again.
		get { bool tq = this.isPressing; this.isPressing = false; return tq; }
		set { this.isPressing = value; }
	}
    #endregion


    #region Public Functions
    /// <summary>
    /// Must run before any other call, because the stored controllers are handed to every pin
    /// created in Initialize and later.
    /// </summary>
    public void Setup(WorldMapCtrl mapCtrl, WorldMapListCtrl listCtrl, UIEffectLoader efLoader)
    {
        this.listCtrl = listCtrl;
        this.mapCtrl = mapCtrl;
        this.efLoader = efLoader;
        
        this.Initialize();        
    }

    public void SetCurrentPin(ICampaignCategory category)
    {
        this.OpenCategory(category);
    }
    
    /// <summary>
    /// The scenario must have a pin in scenarioPins, which holds only the viewed category's
    /// scenarios; the dictionary indexer throws KeyNotFoundException otherwise.
    /// </summary>
    public void SetCurrentPin(ICampaignScenario scenario)
    {
        // Locked scenarios, and every scenario during the async battle tutorial, are recorded as
        // currentPin without the state-pushing overload, so no pin is marked current or not
        // current.
        if (scenario.Easy.Status == CampaignLevelStatus.LOCKED || Model.Instance.D.BattleService.IsAsyncBattleTutorial)
        {
            this.ResetCurrentPin();
            this.currentPin = this.scenarioPins[scenario.CampaignScenarioID];
        }
        else 
        {
            // Re-selecting the scenario that is already current does nothing, so its current-state
            // animation is not restarted.
            if (this.CurrentScenario != null && this.CurrentScenario.CampaignScenarioID == scenario.CampaignScenarioID) return;
            this.ResetCurrentPin();            
            this.currentPin = this.scenarioPins[scenario.CampaignScenarioID];
            this.SetCurrentPin(currentPin);
        }
    }

    /// <summary>
    /// The rival must already have a pin keyed by its PersonId.
    /// </summary>
    public void SetCurrentPin(IWorldMapRival opponent)
    {
        this.ResetCurrentPin();
        this.currentPin = this.opponentPins[opponent.PersonId];
        this.SetCurrentPin(currentPin);
    }

    /// <summary>
    /// With setCurrentScenario, tapping the category already viewed selects its newest scenario as
    /// reported by CampaignService; without it the tap only clears the selection.
    /// </summary>
    public void SelectPin(ICampaignCategory category, bool setCurrentScenario = false)
    {
        // Locked categories are never opened: the pin shakes and an alert plays.
        if (!category.IsUnlocked)
        {
            this.categoryPins[category.CampaignCategoryID].Shake();
            SoundManager.Instance.PlaySE("Play_UI_ALERT_TOUCH");
            return;
        }
        
        if (this.viewingCategoryData != null && category.CampaignCategoryID == this.viewingCategoryData.CampaignCategoryID)
        {
            if (setCurrentScenario)
            {
                ICampaignScenario scenario = Model.Instance.D.CampaignService.GetNewestScenario(category);
                this.currentPin = this.scenarioPins[scenario.CampaignScenarioID];
                this.SetCurrentPin(this.currentPin);
            }
            else this.ResetCurrentPin();
        }
        else
        {
            // Earlier transition tweens are completed and destroyed before OpenCategory starts new
            // ones.
            this.ResetBulkAnimation();
            this.ResetCurrentPin();
            this.OpenCategory(category);
        }
    }

    public void SelectPin(ICampaignScenario scenario)
    {
        // Locked scenarios, or any scenario during the async battle tutorial, clear the selection
        // and shake instead of being selected.
        if (scenario.Easy.Status == CampaignLevelStatus.LOCKED || Model.Instance.D.BattleService.IsAsyncBattleTutorial)
        {
            this.ResetCurrentPin();
            this.scenarioPins[scenario.CampaignScenarioID].Shake();
            SoundManager.Instance.PlaySE("Play_UI_ALERT_TOUCH");
        }
        else this.SetCurrentPin(scenario);
    }

    public void SelectPin(IWorldMapRival opponent)
    {
        // NPC opponents get no action here; other rivals open their profile.
        if(opponent.IsNPC) 
        { }
        else Profile.Show(opponent.PersonId, false);
    }

    /// <summary>
    /// Does nothing when nothing is selected; otherwise returns every pin to its default state, not
    /// only the selected one.
    /// </summary>
    public void ResetCurrentPin()
    {
        if (this.currentPin == null) return;

        foreach (WorldMapCategoryPinCtrl p in this.categoryPins.Values)
        {
            p.ResetState();
        }

        foreach (WorldMapScenarioPinCtrl p in this.scenarioPins.Values)
        {
            p.ResetState();
        }

        foreach (WorldMapOpponentCtrl p in this.opponentPins.Values)
        {
            p.ResetState();
        }

        foreach (WorldMapTreasureCtrl p in this.treasurePins.Values)
        {
            p.ResetState();
        }

        this.currentPin = null;
    }

    /// <summary>
    /// Rebuilds all rival pins from CampaignService data: pins are reset and disabled, rivals
    /// animate out after 0.35 s, their pins are unspawned and recreated, they animate in after
    /// another 0.35 s delay, then category, scenario and treasure pins are enabled again and
    /// callback runs.
    /// </summary>
    public void RefreshRevival(Action callback)
    {
        foreach (WorldMapCategoryPinCtrl pin in this.categoryPins.Values)
        {
            pin.ResetState();
            pin.SetEnable(false);
        }
        foreach (WorldMapScenarioPinCtrl pin in this.scenarioPins.Values)
        {
            pin.ResetState();
            pin.SetEnable(false);
        }
        foreach (WorldMapTreasureCtrl pin in this.treasurePins.Values)
        {
            pin.ResetState();
            pin.SetEnable(false);
        }
        foreach (WorldMapOpponentCtrl pin in this.opponentPins.Values)
        {
            pin.ResetState();
            pin.SetEnable(false);
        }
        this.currentPin = null;

        // The whole rebuild runs inside this completion callback, which fires once after the last
        // rival pin finishes hiding, or at once when there are none.
        this.BulkRivalPinAnimation(false, delay: 0.35f, callback: () =>
        {
            foreach (WorldMapOpponentCtrl po in this.opponentPins.Values)
            {
                ResourceManager.Unspawn(po.gameObject);
            }
            // Clearing before recreating matters: CreateOpponentPin uses Dictionary.Add, which
            // throws for a PersonId already present.
            this.opponentPins.Clear();

            IList<ICampaignCategory> currentCategories = Model.Instance.D.CampaignService.CampaignCategories;
            foreach(ICampaignCategory category in currentCategories)
            {
                category.RivalPersons.ForEach(opponent => this.CreateOpponentPin(opponent, false));
		    }
            this.BulkRivalPinAnimation(true, 0.35f, () => 
            {
                // Only these three kinds are re-enabled here; the freshly created opponent pins
                // are left as their Setup made them.
                foreach (WorldMapCategoryPinCtrl pin in this.categoryPins.Values)
                {
                    pin.SetEnable(true);
                }
                foreach (WorldMapScenarioPinCtrl pin in this.scenarioPins.Values)
                {
                    pin.SetEnable(true);
                }
                foreach (WorldMapTreasureCtrl pin in this.treasurePins.Values)
                {
                    pin.SetEnable(true);
                }
                if (callback != null) callback();
            });
        });
    }

    /// <summary>
    /// Finishes tweens and clears the selection, then stops each pin's own animations (treasure
    /// pins through ReleaseAnimation) before returning it to ResourceManager, and empties all pin
    /// and view state.
    /// </summary>
    public void Remove()
    {
        this.ResetBulkAnimation();
        this.ResetCurrentPin(); 

        foreach (WorldMapCategoryPinCtrl pin in this.categoryPins.Values)
        {
            pin.ResetAnim();
            ResourceManager.Unspawn(pin.gameObject);
        }

        foreach (WorldMapScenarioPinCtrl pin in this.scenarioPins.Values)
        {
            pin.ResetAnim();
            ResourceManager.Unspawn(pin.gameObject);
        }

        foreach (WorldMapOpponentCtrl pin in this.opponentPins.Values)
        {
            pin.ResetAnim();
            ResourceManager.Unspawn(pin.gameObject);
        }

        foreach (WorldMapTreasureCtrl pin in this.treasurePins.Values)
        {
            pin.ReleaseAnimation();
            ResourceManager.Unspawn(pin.gameObject);
        }

        this.categoryPins.Clear();
        this.scenarioPins.Clear();
        this.opponentPins.Clear();
        this.treasurePins.Clear();
        this.currentPin = null;
        this.viewingCategoryData = null;
    }

    /// <summary>
    /// Returns true when the back key was used to clear a selection, false when nothing was
    /// selected.
    /// </summary>
    public bool OnBackKey()
    {
        if(this.currentPin != null)
        {
            this.ResetCurrentPin();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Spawns one rival pin at alpha 0 and fades it in over 0.25 s, running callback when the fade
    /// ends; the rival must not already have a pin, since it is added by PersonId.
    /// </summary>
    public void CreateAndEffectOpponentPin(IWorldMapRival rival, bool isEnable, Action callback)
    {
        this.CreateOpponentPin(rival, isFirstAnim: false);

        WorldMapOpponentCtrl pin = this.opponentPins[rival.PersonId];
        pin.Widget.alpha = 0;
        pin.SetEnable(isEnable);

        // Declared before assignment so the completion lambda can destroy its own tween; this
        // tween is not tracked in currentRivalPinAnim, so ResetBulkAnimation does not stop it.
        GoTween anim = null;
        SoundManager.Instance.PlaySE("Play_UI_MAP_PINPIN_C");
        anim = UIAnimationUtil.FadeIn(this.opponentPins[rival.PersonId].Widget, 0.25f, completeCallback: () =>
        {
            callback();
            anim.destroy();
        });
    }

    /// <summary>
    /// Collapses the viewed category back into a category pin, with sound, and fades out its
    /// scenario pins; at least one scenario pin must exist, because the category to restore is
    /// taken from the first pin's ScenarioData.
    /// </summary>
    public void CloseOnCategoryOpenEffect(ICampaignCategory category)
    {
        IEnumerator<WorldMapScenarioPinCtrl> pinEnumerator = this.scenarioPins.Values.GetEnumerator();
        pinEnumerator.MoveNext();
        this.CreateCategoryPin(pinEnumerator.Current.ScenarioData.Category, isPlaySE: true);
        // Unspawn copies the widgets into its own list before fading, so clearing the dictionary
        // right after does not stop their removal.
        this.Unspawn(this.scenarioPins);
        this.scenarioPins.Clear();
        this.viewingCategoryData = null;
    }

    /// <summary>
    /// Throws when no opponent pin exists; otherwise taps the first pin in dictionary enumeration
    /// order, then clears the press flag so the next IsPressing read returns false.
    /// </summary>
    public void MovePinForAsyncBattleTutorial()
    {
        if (this.opponentPins == null || this.opponentPins.Count == 0) throw new System.Exception("not found opponentPin.");
        IEnumerator<WorldMapOpponentCtrl> opponentEnumerator = this.opponentPins.Values.GetEnumerator();
        if (opponentEnumerator.MoveNext()) 
        {
            opponentEnumerator.Current.OnTap(true);
            this.IsPressing = false;
        }
    }

    /// <summary>
    /// Returns null rather than throwing when the category has no pin, as while it is shown as
    /// scenario pins.
    /// </summary>
    public WorldMapCategoryPinCtrl GetCategoryPin(ICampaignCategory category)
    {
        if (this.categoryPins.ContainsKey(category.CampaignCategoryID))
        {
            return this.categoryPins[category.CampaignCategoryID];
        }
        return null;
    }

    /// <summary>
    /// Returns null when the scenario has no pin, as for scenarios outside the viewed category.
    /// </summary>
    public WorldMapScenarioPinCtrl GetScenarioPin(ICampaignScenario scenario)
    {
        if (this.scenarioPins.ContainsKey(scenario.CampaignScenarioID))
        {
            return this.scenarioPins[scenario.CampaignScenarioID];
        }
        return null;
    }

    /// <summary>
    /// Disabling also resets each pin's state first; enabling leaves states as they are, and
    /// currentPin is left unchanged either way.
    /// </summary>
    public void SetEnablePin(bool isEnable)
    {
        Action<WorldMapOverlayPartBaseCtrl> PinEnableSetter = p => {
            if (!isEnable) p.ResetState();
            p.SetEnable(isEnable);
        };

        foreach (WorldMapCategoryPinCtrl p in this.categoryPins.Values)
        {            
            PinEnableSetter(p);
        }

        foreach (WorldMapScenarioPinCtrl p in this.scenarioPins.Values)
        {
            PinEnableSetter(p);
        }

        foreach (WorldMapTreasureCtrl p in this.treasurePins.Values)
        {
            PinEnableSetter(p);
        }

        foreach (WorldMapOpponentCtrl p in this.opponentPins.Values)
        {
            PinEnableSetter(p);
        }
    }
    #endregion


    #region Private Functions
    /// <summary>
    /// Opening the viewed category again does nothing. Example: viewing unlocked A with scenarios
    /// 1-3 and opening unlocked B restores A's category pin, fades out and unspawns pins 1-3, fades
    /// out B's category pin, then spawns B's scenario pins and drops them in one after another.
    /// </summary>
    private void OpenCategory(ICampaignCategory category)
    {
        if (this.viewingCategoryData != null && this.viewingCategoryData.CampaignCategoryID == category.CampaignCategoryID) return;

        // Both unlocked: the old category goes back to a single pin and its scenario pins are
        // removed.
        if (this.viewingCategoryData != null && this.viewingCategoryData.IsUnlocked && category.IsUnlocked)
        {
            this.CreateCategoryPin(this.viewingCategoryData);
            this.Unspawn(this.scenarioPins);            
            this.scenarioPins.Clear();            
        }
        else if (this.viewingCategoryData != null && !this.viewingCategoryData.IsUnlocked)
        {
            // A viewed locked category is shown only by its category pin, which fades out here.
            this.Unspawn(this.viewingCategoryData);            
        }

        if (category.IsUnlocked)
        {
            // Viewing a locked category leaves the earlier scenario pins on the map, so they can
            // still be present here; they are collapsed into their own category's pin first.
            if (0 < this.scenarioPins.Count)
            {
                IEnumerator<WorldMapScenarioPinCtrl> pinEnumerator = this.scenarioPins.Values.GetEnumerator();
                pinEnumerator.MoveNext();
                this.CreateCategoryPin(pinEnumerator.Current.ScenarioData.Category);
                this.Unspawn(this.scenarioPins);

                this.scenarioPins.Clear();
            }

            // The opened category's own pin fades out, replaced by its scenario pins.
            this.Unspawn(category);
            foreach (ICampaignScenario scenario in category.CampaignScenarios)
            {
                this.CreateScenarioPin(scenario);
            }
            this.BulkScenarioPinAnimation(this.scenarioPins);
        }
        else
        {
            // A locked category only gets a category pin; CreateCategoryPin skips it if one
            // already exists.
            this.CreateCategoryPin(category);
        }

        this.viewingCategoryData = category;
    }

    /// <summary>
    /// Builds the first layout: the viewed category is the newest one, or the one before the newest
    /// when CampaignService reports a pending open effect. That category gets scenario pins,
    /// unlocked categories whose ID is not above it get category pins, and higher IDs get none
    /// here.
    /// </summary>
    private void Initialize()
    {
        bool isShowOpenEffectCategory = Model.Instance.D.CampaignService.IsShowOpenEffectCampaignCategory();
        ICampaignCategory categoryData = null;
        if(isShowOpenEffectCategory) 
        {
            categoryData = Model.Instance.D.CampaignService.GetBeforeCategoryFromNewest(1);
        }
        else 
        {
            categoryData = Model.Instance.D.CampaignService.GetNewestCategory();
        }

        foreach (ICampaignCategory category in Model.Instance.D.CampaignService.CampaignCategories)
        {
            if (categoryData.CampaignCategoryID == category.CampaignCategoryID)
            {
                foreach (ICampaignScenario scenario in category.CampaignScenarios)
                {
                    this.CreateScenarioPin(scenario);
                }
                this.viewingCategoryData = category;
            }
            else if (category.IsUnlocked && category.CampaignCategoryID <= categoryData.CampaignCategoryID)
            {
                this.CreateCategoryPin(category);
            }

            // Every category's treasures get pins, whether or not the category is unlocked or
            // viewed.
            foreach (IWorldMapTreasure treasure in category.PersonWorldMapTreasures)
            {
                this.CreateTreasurePin(treasure);
            }

            // Rival pins are skipped for every category until IsClearAsyncBattleTutorialDisplay is
            // true.
            if (!Model.Instance.D.BattleService.IsClearAsyncBattleTutorialDisplay)
            {
                continue;
            }
            else 
            {
                foreach (IWorldMapRival opponent in category.RivalPersons)
                {
                    this.CreateOpponentPin(opponent, true);
                }
            }
        }
    }

    /// <summary>
    /// No-op for null or an already pinned category, so restoring callers need no check of their
    /// own.
    /// </summary>
    private void CreateCategoryPin(ICampaignCategory category, bool isPlaySE = false)
    {
        if (category == null || this.categoryPins.ContainsKey(category.CampaignCategoryID)) return;

        GameObject clone = ResourceManager.Spawn("Prefabs/WorldMap/WorldMapCategoryPin", parent: this.parentOfPinsTransform, daughter: Daughters.CategoryEnum.PreBattle);
        if(isPlaySE) 
        {
            SoundManager.Instance.PlaySE("Play_UI_MAP_PINPIN_B");
        }
        WorldMapCategoryPinCtrl ctrl = clone.GetComponent<WorldMapCategoryPinCtrl>();
        ctrl.Setup(category, this, this.mapCtrl, this.listCtrl, isFirstAnim: true);
        this.categoryPins.Add(category.CampaignCategoryID, ctrl);
    }

    /// <summary>
    /// Duplicate scenario IDs are skipped.
    /// </summary>
    private void CreateScenarioPin(ICampaignScenario scenario)
    {
        if (this.scenarioPins.ContainsKey(scenario.CampaignScenarioID)) return;

		GameObject clone = ResourceManager.Spawn("Prefabs/WorldMap/WorldMapScenarioPin", parent: this.parentOfPinsTransform, daughter: Daughters.CategoryEnum.PreBattle);
        WorldMapScenarioPinCtrl ctrl = clone.GetComponent<WorldMapScenarioPinCtrl>();
        ctrl.Setup(scenario, this, this.mapCtrl, this.listCtrl, isFirstAnim: true);
        this.scenarioPins.Add(scenario.CampaignScenarioID, ctrl);
    }

    /// <summary>
    /// Treasure pins are added without a duplicate check, so Dictionary.Add throws if the same ID
    /// is created twice.
    /// </summary>
    private void CreateTreasurePin(IWorldMapTreasure treasure)
    {
        GameObject clone = ResourceManager.Spawn("Prefabs/WorldMap/WorldMapTreasure", parent : this.parentOfPinsTransform, daughter: Daughters.CategoryEnum.PreBattle);
        WorldMapTreasureCtrl ctrl = clone.GetComponent<WorldMapTreasureCtrl>();
        // Each treasure pin receives the first effect resource from the loader passed to Setup.
        ctrl.OpenEffect = this.efLoader.GetResource(WorldMapScreen.EfPaths[0]);
        ctrl.Setup(treasure, this, this.mapCtrl, this.listCtrl, isFirstAnim: true);
        this.treasurePins.Add(treasure.ID, ctrl);
    }

    /// <summary>
    /// Also adds without a duplicate check; isFirstAnim is true for the initial layout and false
    /// for rebuilt or effected rival pins.
    /// </summary>
    private void CreateOpponentPin(IWorldMapRival opponent, bool isFirstAnim)
    {
        GameObject clone = ResourceManager.Spawn("Prefabs/WorldMap/WorldMapOpponent", parent: this.parentOfPinsTransform, daughter: Daughters.CategoryEnum.PreBattle);
        WorldMapOpponentCtrl ctrl = clone.GetComponent<WorldMapOpponentCtrl>();
        ctrl.Setup(opponent, this, this.mapCtrl, this.listCtrl, isFirstAnim: isFirstAnim);
        this.opponentPins.Add(opponent.PersonId, ctrl);
    }

    /// <summary>
    /// Applies the selection to all four pin kinds; with currentPin null every pin gets the
    /// not-current state.
    /// </summary>
    private void SetCurrentPin(WorldMapOverlayPartBaseCtrl currentPin)
    {
        foreach (WorldMapCategoryPinCtrl pin in this.categoryPins.Values)
        {
            this.SetCurrentPin(pin, currentPin);
        }

        foreach (WorldMapScenarioPinCtrl pin in this.scenarioPins.Values)
        {
            this.SetCurrentPin(pin, currentPin);
        }

        foreach (WorldMapOpponentCtrl pin in this.opponentPins.Values)
        {
            this.SetCurrentPin(pin, currentPin);
        }

        foreach (WorldMapTreasureCtrl pin in this.treasurePins.Values)
        {
            this.SetCurrentPin(pin, currentPin);
        }
    }

    private void SetCurrentPin(WorldMapOverlayPartBaseCtrl pin, WorldMapOverlayPartBaseCtrl currentPin)
    {
        // Reference comparison: only the exact selected instance becomes current.
        if (pin == currentPin) pin.SetCurrentState();
        else pin.SetNotCurrentState();
    }

    /// <summary>
    /// Fades out every given scenario pin and unspawns them all when the last fade ends; the
    /// widgets are copied into a local list first, so the caller can clear the dictionary at once.
    /// </summary>
    private void Unspawn(Dictionary<int, WorldMapScenarioPinCtrl> scenarioPins)
    {
        IList<UIWidget> widgetList = new List<UIWidget>(scenarioPins.Values.Count);
        foreach (WorldMapScenarioPinCtrl ctrl in scenarioPins.Values)
        {
            widgetList.Add(ctrl.GetComponent<UIWidget>());
        }

        this.BulkFadeOutAnimation(widgetList, () =>
        {
            foreach (UIWidget widget in widgetList)
            {
                ResourceManager.Unspawn(widget.gameObject);
            }
            widgetList.Clear();
        });
    }

    private void Unspawn(ICampaignCategory categoryData)
    {      
        if (!this.categoryPins.ContainsKey(categoryData.CampaignCategoryID)) return;
        // The pin stays in categoryPins until its 0.25 s fade completes and is then unspawned and
        // removed, so during the fade CreateCategoryPin still sees it.
        this.currentFadeAnim.Add(UIAnimationUtil.FadeOut(this.categoryPins[categoryData.CampaignCategoryID].Widget, 0.25f, completeCallback: () =>
        {
            ResourceManager.Unspawn(this.categoryPins[categoryData.CampaignCategoryID].gameObject);
            this.categoryPins.Remove(categoryData.CampaignCategoryID);
        }));
    }

    /// <summary>
    /// Calls callback at once for a null or empty list. Otherwise all widgets fade over 0.25 s with
    /// no delay and only the last tween carries the callback; with three widgets, tweens 0 and 1
    /// have none and tween 2 triggers it.
    /// </summary>
    private void BulkFadeOutAnimation(IList<UIWidget> lists, Action callback)
    {
        if(lists == null || lists.Count == 0)
        {
            if(callback != null) callback();
            return;
        }

        for (int i = 0; i < lists.Count; i++)
        {
            if (i == lists.Count - 1)
			{
				this.currentFadeAnim.Add(UIAnimationUtil.FadeOut(lists[i], 0.25f, completeCallback: callback));
			}
			else {
				this.currentFadeAnim.Add(UIAnimationUtil.FadeOut(lists[i], 0.25f, completeCallback: null));
			}
        }
    }

    /// <summary>
    /// Drops each scenario pin in from 32 units above its place while fading it in, staggered by
    /// 0.2 s per pin in dictionary order: the first starts at once, the third after 0.4 s, each
    /// lasting 0.25 s with BackOut easing.
    /// </summary>
    private void BulkScenarioPinAnimation(Dictionary<int, WorldMapScenarioPinCtrl> scenarioPins)
    {
        if (scenarioPins == null || scenarioPins.Count == 0) return;
        int count = 0;
        foreach (KeyValuePair<int, WorldMapScenarioPinCtrl> pin in scenarioPins)
        {
            UIWidget target = pin.Value.gameObject.GetComponent<UIWidget>();
            // The target is read before the offset is applied, so the pin returns exactly to its
            // laid-out spot.
            Vector3 end = target.transform.localPosition;            
            target.transform.localPosition += DiffPosPinAnimation;
            target.alpha = 0f;
            GoTweenConfig targetConfig = new GoTweenConfig()
                .setDelay(0.2f * count)
                .setEaseType(GoEaseType.BackOut)
                .localPosition(end)
                .onIterationStart(tw =>
                {
                    SoundManager.Instance.PlaySE("Play_UI_MAP_PINPIN_A");
                })
                .onUpdate(tw =>
                {
                    // Alpha follows the elapsed fraction of the tween, from 0 to 1.
                    target.alpha = Mathf.Lerp(0, 1, tw.totalElapsedTime / tw.totalDuration);
                })
                .onComplete(tw =>
                {
                    // Final alpha and position are set explicitly at completion.
                    target.alpha = 1;
                    target.transform.localPosition = end;
                });

            this.currentScenarioPinAnim.Add(Go.to(target.transform, 0.25f, targetConfig));
            count++;
        }
    }

    /// <summary>
    /// Animates all rival pins together with one shared delay and no stagger, after finishing every
    /// tracked tween. Showing starts each pin 32 units up at alpha 0 and moves it to its spot;
    /// hiding moves it 32 units up while fading to 0, leaving it displaced and inactive.
    /// </summary>
    private void BulkRivalPinAnimation(bool toShow, float delay = 0, Action callback = null)
    {
        this.ResetBulkAnimation();
        // With no rival pins, callback runs immediately and no tween starts.
        if (this.opponentPins == null || this.opponentPins.Count == 0)
        {
            if (callback != null) callback();
            return;
        }

        Vector3 diffPosition = toShow ? Vector3.zero : WorldMapPinCtrl.DiffPosPinAnimation;
        float startAlpha = toShow ? 0 : 1;
        float endAlpha = toShow ? 1 : 0;

        int count = 0;
        // Each completion increments count, and callback runs when it reaches the pin count, e.g.
        // on the third completion with three pins.
        int requiredCount = this.opponentPins.Count;
        
        foreach (KeyValuePair<long, WorldMapOpponentCtrl> pin in this.opponentPins)
        {
            // Each pin's own animations are stopped before the group tween starts.
            pin.Value.ResetAnim();

            UIWidget target = pin.Value.gameObject.GetComponent<UIWidget>();

            Vector3 end = target.transform.localPosition;            
            end += diffPosition;

            if (toShow)
            {
                target.transform.localPosition += DiffPosPinAnimation;
                target.alpha = startAlpha;
            }

            GoTweenConfig targetConfig = new GoTweenConfig()
                .setDelay(delay)
                .setEaseType(GoEaseType.BackOut)
                .localPosition(end)
                .onUpdate(tw =>
                {
                    target.alpha = Mathf.Lerp(startAlpha, endAlpha, tw.totalElapsedTime / tw.totalDuration);
                })
                .onComplete(tw =>
                {
                    target.alpha = endAlpha;
                    target.transform.localPosition = end;
                    // Pins end active when shown and inactive when hidden.
                    target.gameObject.SetActive(toShow);
                    count++;
                    if (callback != null && requiredCount == count) callback();
                });
            this.currentRivalPinAnim.Add(Go.to(target.transform, 0.25f, targetConfig));
        }
    }

    /// <summary>
    /// Completes and destroys every tracked fade, rival and scenario tween, then empties the lists.
    /// </summary>
    private void ResetBulkAnimation()
    {
        if (this.currentFadeAnim.Count > 0)
        {
            foreach (GoTween tween in this.currentFadeAnim)
            {
                tween.complete();
                tween.destroy();
            }
            this.currentFadeAnim.Clear();
        }
        if (this.currentRivalPinAnim.Count > 0)
        {
            // The rival list is swapped for a fresh one before the loop, so rival tweens
            // registered while the old ones are being finished go to the new list and not the one
            // being enumerated; RefreshRevival starts a rival animation from inside a rival
            // tween's completion callback.
            IList<GoTween> rivalAnim = this.currentRivalPinAnim;
            this.currentRivalPinAnim = new List<GoTween>();
            foreach (GoTween tween in rivalAnim)
            {
                tween.complete();
                tween.destroy();
            }
        }

        if (this.currentScenarioPinAnim.Count > 0)
        {
            foreach (GoTween tween in this.currentScenarioPinAnim)
            {
                tween.complete();
                tween.destroy();
            }
            this.currentScenarioPinAnim.Clear();
        }
    }
    #endregion
}
