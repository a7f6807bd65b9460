/*
 * Fills one row of the honor ranking list from a HonorRank: a medal or rank number, level, name,
 * points, hero thumbnail, tier sprite, tier icon, tier title and title ribbon. It also highlights
 * the row when it belongs to the local player. The rank is kept so that a click opens that
 * person's profile and passes the returned person to OnPersonSelected, which the list assigns
 * after Setup.
 */
using System;
using UnityEngine;
using DataModel;
using Sisters;

public class HonorRankingCell : MonoBehaviour
{
	[SerializeField] UILabel	playerLevel;
	[SerializeField] UILabel 	playerName;
	[SerializeField] UILabel 	gradePoint;
	
	[SerializeField] UISprite	danTierSprite;
	[SerializeField] UISprite 	danTierIconSprite;
	
	[SerializeField] UILabel	rankInTierLabel;
	
	[SerializeField] UIWidget	tierWidget;
	[SerializeField] UISmartGrid	tierGrid;
	
	[SerializeField] UISprite 	heroSprite;
	[SerializeField] UISprite   topThreeSprite;
	[SerializeField] UILabel    rankLevelLabel;
	[SerializeField] UILabel    rankLevelValue;
	
	[SerializeField] UISprite   myRankBg;
	
	[SerializeField] TitleRibbon titleRibbon;

	HonorRank honorRank;
	
	public System.Action<int, Sisters.OtherPerson> OnPersonSelected;

	public void Setup(HonorRank honorRank, UIAtlas heroThumbAtlas)
	{
		int width;
		
		// Ranks 1 to 3 show a medal sprite and hide the number; a rank of 0 or below also enters
		// this branch but matches no case, so the medal keeps whatever sprite name it had.
		if (honorRank.Rank<=3)
		{
			rankLevelLabel.gameObject.SetActive(false);
			rankLevelValue.gameObject.SetActive(false);
			topThreeSprite.gameObject.SetActive(true);
			switch(honorRank.Rank)
			{
			case 1:
				topThreeSprite.spriteName = "img-1st";
				break;
			case 2:
				topThreeSprite.spriteName = "img-2nd";
				break;
			case 3:
				topThreeSprite.spriteName = "img-3rd";
				break;
			}
		}
		else
		{
			topThreeSprite.gameObject.SetActive(false);
			rankLevelLabel.gameObject.SetActive(true);
			rankLevelValue.gameObject.SetActive(true);
			rankLevelValue.text = honorRank.Rank.ToString();
		}
		playerLevel.text	= honorRank.Person.Level.ToString();
		playerName.text		= honorRank.Person.Name;
		gradePoint.text		= honorRank.Points.ToString();
		heroSprite.atlas		= heroThumbAtlas;
		heroSprite.spriteName	= honorRank.Person.IconGraphic;
		rankInTierLabel.text 	= honorRank.TierTitle;
		danTierSprite.spriteName 	= honorRank.TierType.ToSpriteName();
		danTierIconSprite.spriteName = honorRank.TierType.ToTierIconSpriteName();
		
		// The tier box width is the icon width plus the label width, for example 40 + 120 = 160,
		// and its height comes from the tier sprite. The grid is then repositioned so the icon and
		// label lay out inside that box.
		width = danTierIconSprite.width + rankInTierLabel.width;
		tierWidget.SetDimensions(width, danTierSprite.height);
		tierGrid.Reposition();
		
		// The highlight appears only when the row's person ID equals the logged-in player's ID;
		// pooled cells are reused, so the else branch has to hide it again.
		if(Model.Instance.D.PlayerService.ID == honorRank.Person.ID)
		{
			myRankBg.color = new Color(214f, 219f, 223f, 255f);
			myRankBg.gameObject.SetActive(true);
		}
		else
		{
			myRankBg.gameObject.SetActive(false);
		}

		titleRibbon.Setup(honorRank.Person.Title, true);
		
		// Stored last, for OnCellClicked to read.
		this.honorRank = honorRank;
	}
	
	public void OnCellClicked()
	{
		// Passes the clicked ID along with the person returned by the profile, so the list can
		// refresh its cached entries.
		Profile.Show(honorRank.Person.ID, false, Profile.Mode.NORMAL, person => {
			if (OnPersonSelected!=null)
				OnPersonSelected(honorRank.Person.ID, person);
		});
	}

}
