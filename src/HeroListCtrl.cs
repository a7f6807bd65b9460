/*
 * Controllers that configure and drive a hero list screen, one subclass for each purpose: picking
 * a profile avatar hero, filling a deck slot, or choosing a hero to enhance. The abstract base
 * supplies default screen settings (scene attributes, background, button keys and flags) and the
 * shared empty-list handling. Each subclass SetUp calls the base SetUp first and then builds a
 * HeroSelectCtrl from its own GetHeroes, GetBaseHero and GetCurrentInDecksHeroes results.
 * SelectInfo and Dispose rely on that HeroSelectCtrl, so SetUp must run before either is used. The
 * deck and enhance controllers keep their sort choice in static fields, so it survives between
 * instances of the same class.
 */
using System.Collections.Generic;
using DataModel;
using Sisters;
using UnityEngine;
using System;

/// <summary>
/// Base for all hero list controllers; the virtual members give defaults that subclasses override
/// only where their screen differs.
/// </summary>
public abstract class HeroListCtrlBase : IDisposable
{
	public    virtual UISceneAttributes Attributes{ get{ return UISceneAttributes.ButtonClose|UISceneAttributes.ResourcesUI|UISceneAttributes.WeakHeader|UISceneAttributes.WeakFrame|UISceneAttributes.SubRoot;} }
	public    virtual string BackgroundPath{ get{ return "ui-background.unity3d|bg-window-hero";} }
	public    virtual string BlankListKey{ get{ return "HERO_LIST_ERROR_FILTER_BLANK";} }
	public    abstract string Name {get;}
	public    virtual bool      IsStatusShow{ get{ return false; } }
	public    virtual bool      IsHeroCountShow{ get{ return false; } }
	public    virtual bool      IsSellSPShow{ get{ return false; } }
	public    virtual string    CenterTitleText{get{return string.Empty;}}
	public    virtual string    SortButtonKey{ get{ return "HERO_LIST_SORT"; } }
	public    virtual string    SortButtonIconName{ get{ return "icon-filter"; } }
	public    virtual string    LeftButtonKey{ get{ return string.Empty; } }
	public    virtual string    LeftButtonSpriteName{ get{ return "icon-footer-hero"; } }
	public    virtual HeroListScreen.AtlasType    LeftButtonAtlas{ get{ return HeroListScreen.AtlasType.Common; } }
	public    virtual bool      LeftButtonEnable{ get{ return false; } }
	public    virtual string    RightButtonKey{ get{ return string.Empty; } }
	public    virtual string    RightButtonSpriteName{ get{ return "icon-footer-decision"; } }
	public    virtual HeroListScreen.AtlasType    RightButtonAtlas{ get{ return HeroListScreen.AtlasType.Common; } }
	public    virtual bool      RightButtonEnable{ get{ return false; } }
	public    virtual bool      HasDetailFooterButton{get{return false;}}
	/// <summary>
	/// Stays null until a subclass SetUp assigns heroListInfo.
	/// </summary>
	public    HeroSelectCtrl SelectInfo{ get{ return heroListInfo; } }
	/// <summary>
	/// Subclasses that offer a sort dialog return the icon names recorded from its last result.
	/// </summary>
	public    virtual string[] SortSelectedParam{ get{ return null; } }

	protected UILabel sellPLabel;
	protected UICircularPlate       circularPlate;
	protected HeroSelectCtrl        heroListInfo;

	private   UIWidget              emptyRoot;
	private   EmptyListNotification emptyNotification;

	/// <summary>
	/// Only stores the widgets; the base never creates heroListInfo, so overrides call this first
	/// and then build it.
	/// </summary>
	public    virtual void SetUp(UILabel sellPLabel, EmptyListNotification emptyNotification, UIWidget emptyRoot)
	{
		this.sellPLabel = sellPLabel;
		this.emptyNotification = emptyNotification;
		this.emptyRoot = emptyRoot;
	}
	public    virtual IHero GetBaseHero(){ return null; }
	public    abstract IList<IHero> GetHeroes();
	public    virtual HashSet<long> GetCurrentInDecksHeroes(){ return null; }
	public    virtual void OpenHeroList(){}
	public    virtual void CloseHeroList(){ Model.Instance.D.DeckService.ReadNewHeroes();}
	public    virtual MultipleSelectedColumn[] CreateSortDialogContents(){ return null; }

	/// <summary>
	/// Calls GetHeroes again on every update, so subclasses that do not cache re-query the deck
	/// service each time. With no emptyNotification nothing is shown or hidden; otherwise its
	/// visibility depends only on whether the list has zero entries.
	/// </summary>
	public    void UpdateHeroList()
	{
		var heroes = GetHeroes();
		if (null != emptyNotification) 
		{
			if (heroes.Count == 0) 
			{
				// Places the notice relative to emptyRoot, using the localized text looked up by
				// BlankListKey.
				emptyNotification.AdjustPositionAndDepth(emptyRoot, DMUtility.GetDicMappedString(BlankListKey), false);
				emptyNotification.gameObject.SetActive(true);
			} 
			else 
			{
				emptyNotification.gameObject.SetActive(false);
			}
		}

	}

	/// <summary>
	/// Expects SetUp to have assigned heroListInfo; subclass overrides clear their own caches
	/// before calling this.
	/// </summary>
	public    virtual void Dispose()
	{
		heroListInfo.Dispose();
		heroListInfo = null;
	}

	public    virtual void OnCoverFlowCenter(UICircularList.IndexRange range){}
	public    virtual void OnSortContentDecide(SortDialog.SelectedResult result){}
	public    virtual void OnLeftButtonClick(){}
	public    virtual void OnRightButtonClick(){}
	public    abstract void OnCellClick(HeroListCell cellItem);
}

/// <summary>
/// Lists the player's known heroes so one can be chosen as the profile icon hero.
/// </summary>
public    class AvatarHeroSelectCtrl : HeroListCtrlBase
{
	/// <summary>
	/// May be null; when set, it receives the person value returned by UpdateIconHero.
	/// </summary>
	private Action<OtherPerson> avatarSelectCallback;

	private IHero baseHero;
	private IList<IHero> heros;

	public    AvatarHeroSelectCtrl(Action<OtherPerson> avatarSelectCallback){this.avatarSelectCallback = avatarSelectCallback;}

	public    override string       Name{get{return "PROFILE_AVATAR_MAIN_TITLE";}}
	/// <summary>
	/// Shows a back button instead of a close button and leaves out SubRoot.
	/// </summary>
	public    override UISceneAttributes Attributes{ get{ return UISceneAttributes.ButtonBack|UISceneAttributes.ResourcesUI|UISceneAttributes.WeakHeader|UISceneAttributes.WeakFrame;} }

	public    override void         SetUp(UILabel sellPLabel, EmptyListNotification emptyNotification, UIWidget emptyRoot)
	{
		base.SetUp(sellPLabel, emptyNotification, emptyRoot);
		// GetCurrentInDecksHeroes is not overridden here, so it passes the base default of null,
		// and false as the last flag.
		heroListInfo = new HeroSelectCtrl(HeroSelectCtrl.SceneType.AvatarSelect, GetHeroes(), GetBaseHero(), GetCurrentInDecksHeroes(), false);
	}
	/// <summary>
	/// Fetched on the first call and reused until Dispose clears it.
	/// </summary>
	public    override IList<IHero> GetHeroes(){ return heros ?? (heros = Model.Instance.D.PlayerService.GetKnownHeroes()); }
	/// <summary>
	/// Linear scan that keeps the first hero whose level master hero_m_id equals IconHeroMID, e.g.
	/// IconHeroMID 105 over heroes with ids 101, 105 picks the second. If nothing matches, baseHero
	/// stays null and the scan repeats on every call.
	/// </summary>
	public    override IHero GetBaseHero()
	{
		if (baseHero == null)
		{
			int hero_m_id = Model.Instance.D.PlayerService.IconHeroMID;
			foreach (var hero in GetHeroes())
			{
				if (hero.levelMaster.hero_m_id == hero_m_id)
				{
					baseHero = hero;
					break;
				}
			}
		}

		return baseHero;
	}
	/// <summary>
	/// The indicator stays up until the UpdateIconHero callback runs; that callback stops it,
	/// removes this screen and only then notifies avatarSelectCallback.
	/// </summary>
	public    override void OnCellClick(HeroListCell cellItem)
	{
		UISceneManager.StartIndicator(true);
		var heroData = SelectInfo.GetHeroData(cellItem.Index);
		Model.Instance.D.PlayerService.UpdateIconHero(heroData.Hero, (person) => 
			{
				UISceneManager.StopIndicator();
				UISceneManager.Instance.RemoveScreen(false);
				if(avatarSelectCallback != null)
					avatarSelectCallback(person);
			});
	}

	/// <summary>
	/// Drops the cached hero and list before the base disposes heroListInfo.
	/// </summary>
	public    override void         Dispose()
	{
		baseHero = null;
		heros = null;
		base.Dispose();
	}
}

/// <summary>
/// Lets the player put a hero into slot memberIndex of deck deckIndex, or empty that slot.
/// </summary>
public    class DeckHeroSelectCtrl : HeroListCtrlBase
{
	public    override string Name {get{return "DECK_SELECT_HERO_MAIN_TITLE";} }
	/// <summary>
	/// ResourcesUI is added only when the constructor flag showResourceUI is true.
	/// </summary>
	public    override UISceneAttributes Attributes
	{
		get
		{ 
			var attribute = UISceneAttributes.ButtonBack|
				UISceneAttributes.WeakHeader|
				UISceneAttributes.WeakFrame;
			if(showResourceUI)
				attribute |= UISceneAttributes.ResourcesUI;
			return attribute;
		}
	}
	public    override bool IsStatusShow{ get{ return true; } }
	public    override bool IsHeroCountShow{ get{ return true; } }

	/// <summary>
	/// Static, so every instance reports the icons from the most recent sort choice made on this
	/// screen type.
	/// </summary>
	public    override string[]     SortSelectedParam{ get{ return currentSortSprite; } }

	public    DeckHeroSelectCtrl(int deckIndex, int memberIndex, bool showResourceUI)
	{
		this.deckIndex  = deckIndex;
		this.memberIndex = memberIndex;
		this.showResourceUI = showResourceUI;
	}



	public    override void     SetUp(UILabel sellPLabel, EmptyListNotification emptyNotification, UIWidget emptyRoot)
	{
		base.SetUp(sellPLabel, emptyNotification, emptyRoot);
		// The last flag is true only for slot 0.
		heroListInfo = new HeroSelectCtrl(HeroSelectCtrl.SceneType.DeckHeroSelect, GetHeroes(), GetBaseHero(), GetCurrentInDecksHeroes(), memberIndex == 0);
	}
	/// <summary>
	/// Maps the static sort index to a HeroSortType: 1 rarity, 2 level, 3 unit, anything else type;
	/// Asc picks the plain value, any other order the Desc one. E.g. index 2 with Desc gives
	/// LevelDesc. The result is not cached, so each call asks the deck service again.
	/// </summary>
	public    override IList<IHero> GetHeroes()
	{
		DataModel.TroopsClasses.HeroSortType type;
		switch (currentFilterIndex) 
		{
		case 1:
			type = currentSortOder == SortDialog.SortOrder.Asc ? DataModel.TroopsClasses.HeroSortType.Rarity : DataModel.TroopsClasses.HeroSortType.RarityDesc;
			break;
		case 2:
			type = currentSortOder == SortDialog.SortOrder.Asc ? DataModel.TroopsClasses.HeroSortType.Level : DataModel.TroopsClasses.HeroSortType.LevelDesc;
			break;
		case 3:
			type = currentSortOder == SortDialog.SortOrder.Asc ? DataModel.TroopsClasses.HeroSortType.Unit : DataModel.TroopsClasses.HeroSortType.UnitDesc;
			break;
		default:
			type = currentSortOder == SortDialog.SortOrder.Asc ? DataModel.TroopsClasses.HeroSortType.Type : DataModel.TroopsClasses.HeroSortType.TypeDesc;
			break;
		}

		return Model.Instance.D.DeckService.GetOwnHeroes(type);
	}
	/// <summary>
	/// The hero now in the chosen slot. Both indexes must be valid for the deck list and its hero
	/// list; an empty slot yields null, and the lookup then repeats on each call.
	/// </summary>
	public    override IHero GetBaseHero()
	{
		if (baseHero == null)
		{
			baseHero = Model.Instance.D.DeckService.GetDecks()[deckIndex].GetHeroes()[memberIndex];
		}

		return baseHero;
	}
	/// <summary>
	/// Holds person_hero_id values of this deck's members only, skipping empty slots and repeats.
	/// It is built once and kept until Dispose.
	/// </summary>
	public    override HashSet<long> GetCurrentInDecksHeroes()
	{
		if (inDeckHeros == null)
		{
			inDeckHeros = new HashSet<long>();
			var deck = Model.Instance.D.DeckService.GetDecks()[deckIndex];
			var heros = deck.GetHeroes();

			foreach (var hero in heros)
			{
				if (hero == null || inDeckHeros.Contains(hero.person_hero_id)) continue;
				inDeckHeros.Add(hero.person_hero_id);
			}
		}

		return inDeckHeros;
	}

	/// <summary>
	/// The array is static, so the first instance's sortParam is stored and handed to every later
	/// instance of this class.
	/// </summary>
	public    override MultipleSelectedColumn[] CreateSortDialogContents()
	{
		if (overviewModeColumnInfo == null)
		{
			overviewModeColumnInfo = new MultipleSelectedColumn[]
			{
				sortParam,
			};
		}

		return overviewModeColumnInfo;
	}

	/// <summary>
	/// Column1Indexes must have at least one entry. Sort icons are recorded on every call, with an
	/// empty string for a column that has no icon, but the list is refreshed only when the index or
	/// the order actually changed.
	/// </summary>
	public    override void OnSortContentDecide(SortDialog.SelectedResult result)
	{
		var column1Index = result.Column1Indexes[0];
		var column1sortOrder = result.Column1SortOrder;

		currentSortSprite = new[]
			{
				result.Column1Icon != null && result.Column1Icon.Count > 0 ? result.Column1Icon[0] : string.Empty,
				result.Column2Icon != null && result.Column2Icon.Count > 0 ? result.Column2Icon[0] : string.Empty,
				result.Column3Icon != null && result.Column3Icon.Count > 0 ? result.Column3Icon[0] : string.Empty,
			};

		if (column1Index == currentFilterIndex && column1sortOrder == currentSortOder)
			return;
		currentFilterIndex = column1Index;
		currentSortOder = column1sortOrder; 
		SelectInfo.UpdateHeroData(GetHeroes()); 
	}
	/// <summary>
	/// Clicking another member of the deck does nothing. Clicking the slot's own hero empties the
	/// slot, unless that hero is the leader, in which case a dialog is shown and nothing changes.
	/// Any other hero is put into the slot. If SetHero returns false, a UnityException is thrown
	/// and the screen stays open.
	/// </summary>
	public    override void OnCellClick(HeroListCell cellItem)
	{
		var heroData = SelectInfo.GetHeroData(cellItem.Index);
		if (heroData.IsInDeck)
		{
			if (!heroData.IsBase) return;
			if (heroData.IsLeader)
			{
				UICommonDialog.Show(DMUtility.GetDicMappedString("DECK_DIALOG_ERROR_SELECT_LEADER_DESCRIPTION"),
					UICommonDialog.ButtonStyle.Positive,
					DMUtility.GetDicMappedString("DECK_DIALOG_ERROR_SELECT_LEADER_OK"));
				return;
			}
		}

		var set = Model.Instance.D.DeckService.SetHero(deckIndex, memberIndex, 
			heroData.IsBase ? null : heroData.Hero);
		if (set)
			UISceneManager.Instance.RemoveScreen(false);
		else
			throw new UnityEngine.UnityException("change hero error!");
	}

	public    override void Dispose()
	{
		baseHero = null;
		inDeckHeros = null;
		base.Dispose();
	}

	/// <summary>
	/// Static state shared by all instances and kept after Dispose; it starts at index 0 with Desc,
	/// which GetHeroes maps to TypeDesc.
	/// </summary>
	private static int currentFilterIndex = 0;
	private static SortDialog.SortOrder currentSortOder = SortDialog.SortOrder.Desc;
	private static string[] currentSortSprite = new string[]{};

	private IHero     baseHero;
	private HashSet<long>           inDeckHeros;

	private int                     deckIndex;
	private int                     memberIndex;
	private bool                    showResourceUI;

	/// <summary>
	/// The entry order, new, rarity, level, soldier number, matches indexes 0 to 3 in the switch in
	/// GetHeroes.
	/// </summary>
	private readonly SortColumn sortParam = new SortColumn(
		"SORT_TITLE_HERO_STATUS",
		new List<SortDialog.SortCellParam>()
		{
			SortDialog.CreateParam("SORT_HERO_NEW",  SortDialog.IconType.None,     false),
			SortDialog.CreateParam("SORT_RARITY_UP", SortDialog.IconType.Rarity,   false),
			SortDialog.CreateParam("SORT_LV_UP",     SortDialog.IconType.Lv,       false),
			SortDialog.CreateParam("SORT_SOLDIER_NUMBER_UP", SortDialog.IconType.ArmyLimit, false),
		},
		true,
		0);
	private static MultipleSelectedColumn[]  overviewModeColumnInfo;
}

/// <summary>
/// Lists owned heroes so one can be opened in the enhancement view; GetBaseHero is not overridden,
/// so it stays null.
/// </summary>
class EnchantHeroSelectCtrl : HeroListCtrlBase
{
	private static MultipleSelectedColumn[]  overviewModeColumnInfo;
	private HashSet<long> inDeckHeros;

	public    override string Name{get{return "DECK_SELECT_HERO_MAIN_TITLE";}}
	public    override bool IsStatusShow{ get{ return true; } }
	public    override bool IsHeroCountShow{ get{ return true; } }
	public    override string[]     SortSelectedParam{ get{ return currentSortSprite; } }
	
	/// <summary>
	/// A hero at maximum level only gets a dialog; any other hero opens HeroEnchantViewCtrl, told
	/// to return to this list.
	/// </summary>
	public    override void OnCellClick(HeroListCell cellItem)
	{
		var heroData = SelectInfo.GetHeroData(cellItem.Index);
		
		if (heroData.IsLevelMax)
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("MERGE_SET_ERROR_REINFORCE_MAX"),
				                UICommonDialog.ButtonStyle.Positive,
			                    DMUtility.GetDicMappedString("MERGE_SET_ERROR_REINFORCE_MAX_OK"));
			
			return ;
		}
		
		HeroEnchantViewCtrl.Show(heroData.Hero,
		                         HeroEnchantViewCtrl.PrevScreen.HeroEnchantList);
	}

	public    EnchantHeroSelectCtrl()
	{
		
	}
	
	/// <summary>
	/// While the enhance tutorial is not cleared, the indicator covers the screen until the
	/// tutorial assets are preloaded, and then the tutorial is shown.
	/// </summary>
	public    override void     SetUp(UILabel sellPLabel, EmptyListNotification emptyNotification, UIWidget emptyRoot)
	{
		base.SetUp(sellPLabel, emptyNotification, emptyRoot);
		heroListInfo = new HeroSelectCtrl(HeroSelectCtrl.SceneType.EnchantHeroSelect, GetHeroes(), GetBaseHero(), GetCurrentInDecksHeroes(), false);
		
		bool isTutorial = Model.Instance.D.TutorialService.IsNotClearEnchant;
		if (isTutorial)
		{
			UISceneManager.StartIndicator(false);
			EasyTutorialUI.PreloadEnchant(() => {
				UISceneManager.StopIndicator();
				EasyTutorialUI.ShowEnchant(null);
			});
		}
	}
	
	/// <summary>
	/// Uses the same index-to-sort-type mapping as the deck controller, but reads this class's own
	/// static sort state.
	/// </summary>
	public    override IList<IHero> GetHeroes()
	{
		DataModel.TroopsClasses.HeroSortType type;
		switch (currentSortIndex)
		{
		case 1:
			type = currentSortOder == SortDialog.SortOrder.Asc ? DataModel.TroopsClasses.HeroSortType.Rarity : DataModel.TroopsClasses.HeroSortType.RarityDesc;
			break;
		case 2:
			type = currentSortOder == SortDialog.SortOrder.Asc ? DataModel.TroopsClasses.HeroSortType.Level : DataModel.TroopsClasses.HeroSortType.LevelDesc;
			break;
		case 3:
			type = currentSortOder == SortDialog.SortOrder.Asc ? DataModel.TroopsClasses.HeroSortType.Unit : DataModel.TroopsClasses.HeroSortType.UnitDesc;
			break;
		default:
			type = currentSortOder == SortDialog.SortOrder.Asc ? DataModel.TroopsClasses.HeroSortType.Type : DataModel.TroopsClasses.HeroSortType.TypeDesc;
			break;
		}
		
		var heros = Model.Instance.D.DeckService.GetOwnHeroes(type);
		
		return heros;
	}

	/// <summary>
	/// Unlike the deck controller, this collects owned heroes whose IsInDeck flag is set, not one
	/// deck's members. It runs the sorted GetHeroes query once and caches the result.
	/// </summary>
	public    override HashSet<long> GetCurrentInDecksHeroes()
	{
		if (inDeckHeros == null)
		{
			inDeckHeros = new HashSet<long>();
			var heros = GetHeroes();

			foreach (var hero in heros)
			{
				if (hero == null || inDeckHeros.Contains(hero.person_hero_id) || !hero.IsInDeck) continue;
				inDeckHeros.Add(hero.person_hero_id);
			}
		}

		return inDeckHeros;
	}

	public    override MultipleSelectedColumn[] CreateSortDialogContents()
	{
		if (overviewModeColumnInfo == null)
		{
			overviewModeColumnInfo = new MultipleSelectedColumn[]
			{
				sortParam,
			};
		}

		return overviewModeColumnInfo;
	}
	
	/// <summary>
	/// Same flow as the deck controller's version, but it updates this class's separate static
	/// fields.
	/// </summary>
	public    override void OnSortContentDecide(SortDialog.SelectedResult result)
	{
		var column1Index = result.Column1Indexes[0];
		var column1sortOrder = result.Column1SortOrder;

		currentSortSprite = new[]
			{
				result.Column1Icon != null && result.Column1Icon.Count > 0 ? result.Column1Icon[0] : string.Empty,
				result.Column2Icon != null && result.Column2Icon.Count > 0 ? result.Column2Icon[0] : string.Empty,
				result.Column3Icon != null && result.Column3Icon.Count > 0 ? result.Column3Icon[0] : string.Empty,
			};

		if (column1Index == currentSortIndex && column1sortOrder == currentSortOder)
			return;
		currentSortIndex = column1Index;
		currentSortOder = column1sortOrder;
		SelectInfo.UpdateHeroData(GetHeroes()); 
	}

	/// <summary>
	/// Clears the deck service's TempSelectedItems before the base disposes heroListInfo; the
	/// inDeckHeros cache is left as it is.
	/// </summary>
	public    override void Dispose()
	{
		Model.Instance.D.DeckService.TempSelectedItems = null;
		base.Dispose();
	}

	private readonly SortColumn sortParam = new SortColumn(
		"SORT_TITLE_HERO_STATUS",
		new List<SortDialog.SortCellParam>()
		{
			SortDialog.CreateParam("SORT_HERO_NEW",  SortDialog.IconType.None,     false),
			SortDialog.CreateParam("SORT_RARITY_UP", SortDialog.IconType.Rarity,   false),
			SortDialog.CreateParam("SORT_LV_UP",     SortDialog.IconType.Lv,       false),
			SortDialog.CreateParam("SORT_SOLDIER_NUMBER_UP", SortDialog.IconType.ArmyLimit, false),
		},
		true,
		0);

	/// <summary>
	/// These static fields are separate from the deck controller's, so a sort chosen on one screen
	/// does not change the other.
	/// </summary>
	private static int currentSortIndex = 0;
	private static SortDialog.SortOrder currentSortOder = SortDialog.SortOrder.Desc;
	private static string[] currentSortSprite = new string[]{};
}
