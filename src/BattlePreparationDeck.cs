/*
 * Builds the pre-battle deck panel from an army. Initialize stores the army and display type, then
 * SetDisplayData runs three steps in order: it loads the main hero texture from slot 0, sets up
 * one deck item per member slot, and fills the info panel. The display type decides which
 * BattlePreparationInfo setter runs. It also decides whether the panel shows the local player
 * (parameterless PersonInfo) or a rival person taken from the battle, rob or alliance revenge
 * service. Campaign types hide the main hero status object, and a campaign enemy also hides every
 * deck item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattlePreparationDeck : MonoBehaviour
{
	private DataModel.ActiveArmy army;

	/// <summary>
	/// Set only by Initialize and read through the is* properties below.
	/// </summary>
	private DisplayType displayType;

	public enum DisplayType
	{
		AsyncPlayer,
		AsyncEnemy,
		CampaignPlayer,
		CampaignEnemy,
		RobPlayer,
		RobEnemy,
		RevengePlayer,
		RevengeEnemy
	}

	[SerializeField]
	private UITextureAdvance mainHeroSprite;
	[SerializeField]
	private GameObject mainHeroStatus;
	[SerializeField]
	private List<BattlePreparationDeckItem> deckItems;
	[SerializeField]
	private BattlePreparationInfo battleInfo;

	private bool isAsyncPlayer
	{
		get { return displayType == DisplayType.AsyncPlayer; }
	}

	private bool isRobPlayer
	{
		get { return displayType == DisplayType.RobPlayer; }
	}

	private bool isRevengePlayer
	{
		get { return displayType == DisplayType.RevengePlayer; }
	}

	private bool isAsyncEnemy
	{
		get { return displayType == DisplayType.AsyncEnemy; }
	}

	private bool isCampaignEnemy
	{
		get { return displayType == DisplayType.CampaignEnemy; }
	}

	private bool isRobEnemy
	{
		get { return displayType == DisplayType.RobEnemy; }
	}

	private bool isRevengeEnemy
	{
		get { return displayType == DisplayType.RevengeEnemy; }
	}

	private Action onAnimationFinished;

	/// <summary>
	/// Must be called before anything is shown. Calling it again reruns the whole setup with the
	/// new army and type.
	/// </summary>
	public void Initialize(DataModel.ActiveArmy army,  DisplayType type = DisplayType.AsyncPlayer)
	{
		this.army = army;
		this.displayType = type;
		SetDisplayData();
	}

	private void SetDisplayData()
	{
		LoadHeroSprite();
		SetupDeckItems();
		SetupInformation();
	}

	private void LoadHeroSprite()
	{
		// Slot 0 holds the main hero. A null hero throws before any deck items or info are set, so
		// the panel stays partly filled.
		var mainHero = army[0].hero;
		if (mainHero == null)
		{
			throw new UnityException("invalid deck. main hero can't be null");
		} 
		mainHeroSprite.mainTexture = LoadHeroSpriteHelper.Get(mainHero.SpriteName, Daughters.CategoryEnum.PreBattle);
		mainHeroSprite.Key = mainHero.SpriteName;
	}

	private void SetupDeckItems()
	{
		// Runs DECK_MEMBER_COUNT times, so deckItems needs at least that many entries. Any extra
		// entries are still shown or hidden below but never set up.
		for (int i = 0; i < DataModel.Constants.DECK_MEMBER_COUNT; i++)
		{
			deckItems[i].Setup(army[i], displayType);
		}
		
		// Items are set up before being hidden, so a campaign enemy's slots hold data even while
		// inactive.
		if (isCampaignEnemy)
		{
			HideDeckItems();
		}
		else
		{
			ShowDeckItems();
		}
	}

	private void ShowDeckItems()
	{
		foreach (var deck in deckItems)
		{
			deck.gameObject.SetActive(true);
		}
	}

	private void HideDeckItems()
	{
		foreach (var deck in deckItems)
		{
			deck.gameObject.SetActive(false);
		}
	}

	private void SetupInformation()
	{
		// Each player/enemy pair maps to one setter. Only CampaignPlayer and CampaignEnemy reach
		// the final else.
		if (isAsyncPlayer || isAsyncEnemy)
		{
			SetupAsyncInfo();
		}
		else if (isRobPlayer || isRobEnemy)
		{
			SetupRobInfo();
		}
		else if (isRevengePlayer || isRevengeEnemy)
		{
			SetupRevengeInfo();
		}
		else
		{
			SetupCampaignInfo();
		}
	}

	private void SetupAsyncInfo()
	{
		PersonInfo info;
		if (isAsyncPlayer)
		{
			// The player side uses a parameterless PersonInfo. The enemy side wraps the rival
			// person held by the battle service.
			info = new PersonInfo();
		}
		else
		{
			var person = Model.Instance.D.BattleService.RivalInfo.person;
			info = new PersonInfo(person);
		}
		battleInfo.SetAsyncInfo(info);
		mainHeroStatus.SetActive(true);
	}

	private void SetupCampaignInfo()
	{
		battleInfo.SetCampaignInfo(army);
		mainHeroStatus.SetActive(false);
	}
	
	private void SetupRobInfo()
	{
		PersonInfo info;
		if (isRobPlayer)
		{
			info = new PersonInfo();
		}
		else
		{
			var person = Model.Instance.D.BattleRobService.RivalInfo.person;
			info = new PersonInfo(person);
		}
		battleInfo.SetRobInfo(info);
		mainHeroStatus.SetActive(true);
	}

	private void SetupRevengeInfo()
	{
		PersonInfo info;
		if (isRevengePlayer)
		{
			info = new PersonInfo();
		}
		else
		{
			// A revenge enemy is read from the alliance revenge info's other person rather than
			// from a battle service.
			var person = Model.Instance.D.AllianceService.RevengeInfo.alliance_revenge.as_other_person;
			info = new PersonInfo(person);
		}
		battleInfo.SetRevengeInfo(info);
		mainHeroStatus.SetActive(true);
	}
}
