/*
 * Fills the battle info panel with one of two layouts. The async, rob and revenge setters store a
 * PersonInfo and activate the async block: avatar, tier plate and title, civilization, name and
 * honor title. The campaign setter stores the army and activates the campaign block: civilization,
 * age, and the main hero from slot 0. Every setter toggles both GameObjects, so whichever setter
 * was called last decides the visible layout.
 */
using UnityEngine;

public class BattlePreparationInfo : MonoBehaviour
{
	private BattleType battleType;

    private PersonInfo info;

    private DataModel.ActiveArmy army;


    [SerializeField]
    private GameObject asyncInfo;
    [SerializeField]
    private GameObject campaignInfo;
    #region AsyncInfo
        [SerializeField]
        private UIDoubleSprite heroThumb;

        [SerializeField] 
        private UISprite tierPlate;
        [SerializeField]
        private UISprite tierIconSprite;
        [SerializeField]
        private UILabel tierTitle;
        [SerializeField]
        private UIWidget tierWidget;
        [SerializeField]
        private UISmartGrid tierGrid;

        [SerializeField]
        private UISprite playerCivilizationIcon;
        [SerializeField]
        private UILabel playerName;

        [SerializeField]
        private UISprite honerIcon;
        [SerializeField]
        private UILabel honerTitle;

    #endregion
    #region CampaignInfo
		[SerializeField]
        private UISprite civilizationIcon;
		[SerializeField]
        private UISprite civilizationAge;

		[SerializeField]
		private UILabel mainHeroName;

		[SerializeField]
		private UISprite typeIcon;

		[SerializeField]
		private UILabel mainHeroLevel;
    #endregion

    public void SetAsyncInfo( PersonInfo info )
    {
        this.info = info;
        SetupAsync();
    }

    public void SetCampaignInfo( DataModel.ActiveArmy army )
    {
        this.army = army;
        SetupCampaign();
    }

    public void SetRobInfo( PersonInfo info )
    {
        this.info = info;
        SetupRob();
    }
    
    public void SetRevengeInfo( PersonInfo info )
    {
        this.info = info;
        // Revenge reuses SetupRob, whose body matches SetupAsync, so all three person-based types
        // look the same.
        SetupRob();
    }

    private void SetupAsync()
    {
        asyncInfo.SetActive( true );
        campaignInfo.SetActive( false );
        
        // Gives this thumbnail its own copy of its current material before atlasB is changed. Each
        // call clones again, starting from whatever material the widget already holds.
        heroThumb.material = Instantiate( heroThumb.material ) as Material;
        heroThumb.atlasB = LoadThumbnailHelper.Get(info.AvatarSpriteName, Daughters.CategoryEnum.PreBattle);
        heroThumb.spriteNameB = info.AvatarSpriteName;

        tierPlate.spriteName = info.TierSpriteName;
        // The tier width is measured while the title font is one size larger, and the original
        // size is restored only after the grid is repositioned. For example, a 40-wide icon and a
        // 60-wide title give a tierWidget 100 wide and as tall as tierPlate.
        var org = tierTitle.fontSize;
        tierTitle.fontSize = org + 1;
        tierTitle.text = info.TierClassNumber;
        tierIconSprite.spriteName = info.TierIconSpriteName;
        var width = tierIconSprite.width + tierTitle.width;
        tierWidget.SetDimensions(width, tierPlate.height);
        tierGrid.Reposition();
        tierTitle.fontSize = org;
        
        playerCivilizationIcon.spriteName = DMUtility.CivilizationToIconName( info.CivilizationId );
        playerName.text = info.Name;

        honerIcon.spriteName = info.TitleSpriteName;
        honerTitle.text = info.TitleName;
    }

    private void SetupCampaign()
    {
        asyncInfo.SetActive( false );
        campaignInfo.SetActive( true );

        civilizationIcon.spriteName = DMUtility.CivilizationToIconName(army.Civ, DMUtility.VALUE_LEVEL.CIVILIZATION_BATTLE_PREPARATION);
        civilizationAge.spriteName = DMUtility.CivilizationAgeToIconName(army.Age);
        
        // Assumes slot 0 has a hero. A null hero throws on hero.Name before the type icon and
        // level are set.
        var hero = army[0].hero;
        mainHeroName.text = hero.Name;
        typeIcon.spriteName = army[0].SoldierTypeIconRich;
        mainHeroLevel.text = hero.Level.ToString();
    }

    private void SetupRob()
    {
        asyncInfo.SetActive( true );
        campaignInfo.SetActive( false );
        
        // Same material cloning as SetupAsync; each rob or revenge call makes another copy.
        heroThumb.material = Instantiate( heroThumb.material ) as Material;
        heroThumb.atlasB = LoadThumbnailHelper.Get(info.AvatarSpriteName, Daughters.CategoryEnum.PreBattle);
        heroThumb.spriteNameB = info.AvatarSpriteName;

        tierPlate.spriteName = info.TierSpriteName;
        // Same widen-measure-restore sequence as SetupAsync, so the tier block is sized to icon
        // width plus title width.
        var org = tierTitle.fontSize;
        tierTitle.fontSize = org + 1;
        tierTitle.text = info.TierClassNumber;
        tierIconSprite.spriteName = info.TierIconSpriteName;
        var width = tierIconSprite.width + tierTitle.width;
        tierWidget.SetDimensions(width, tierPlate.height);
        tierGrid.Reposition();
        tierTitle.fontSize = org;
        
        playerCivilizationIcon.spriteName = DMUtility.CivilizationToIconName( info.CivilizationId );
        playerName.text = info.Name;

        honerIcon.spriteName = info.TitleSpriteName;
        honerTitle.text = info.TitleName;
    }
}
