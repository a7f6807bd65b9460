/*
 * Fills a list cell for one building class from an IBuildingClassData. SetBuildingList first calls
 * SetCost, then shows build time, built/limit count, building size, category and civilization
 * icons, the new mark, and either a short description or a sale countdown. SetCost shows a gem
 * price for charged buildings or four resource prices otherwise, and SetCostColor colours each
 * price against what the player currently holds. The campaign badge is taken from the first
 * SetBuildingList call and reused until Retire disposes it. Both click handlers forward the
 * building data stored by the last setup.
 */
using System;
using System.Collections.Generic;
using DataModel;
using Sisters;
using UnityEngine;
using ResourceSet = DataModel.ResourceSet;

public class BuildingListCell : JITContentCell
{
	/// <summary>
	/// Pairs each resource label with its UILabelAOE, so SetCost can set the number and its colour
	/// separately.
	/// </summary>
	[Serializable]
	public struct ResourceInfo
	{
		public UILabel Food;
		public UILabelAOE FoodLabelAOE;
		public UILabel Wood;
		public UILabelAOE WoodLabelAOE;
		public UILabel Gold;
		public UILabelAOE GoldLabelAOE;
		public UILabel Stone;
		public UILabelAOE StoneLabelAOE;
	}

	/// <summary>
	/// Same pairing for the gem price.
	/// </summary>
	[Serializable]
	public struct VirtualMoneyInfo
	{
		public UILabel Money;
		public UILabelAOE MoneyLabelAOE;
	}

	#region Fields

	/// <summary>建設・変更ボタンのUIButtonAOE</summary>
	[SerializeField] private UIButtonAOE uiButton;

	/// <summary>建物の要求資源</summary>
	[SerializeField] private ResourceInfo resourceInfo;

	/// <summary>GEMの表示</summary>
	[SerializeField] private VirtualMoneyInfo virtualMoneyInfo;

	/// <summary>建設時間</summary>
	[SerializeField] private UILabel makeTimeLabel;

	/// <summary>建設数</summary>
	[SerializeField] private UILabel buildNumLabel;

	/// <summary>建設数</summary>
	[SerializeField] private UILabelAOE buildNumLabelAOE;

	/// <summary>"MAX"ラベル</summary>
	[SerializeField] private GameObject buildNumLimit;
	
	/// <summary>
	/// SetBuildingList writes the building's Name into this label.
	/// </summary>
	[SerializeField] private UILabel soldierNameLabel;

	/// <summary>建物画像</summary>
	[SerializeField] private UISprite thumbnail;

	/// <summary>新規マーク</summary>
	[SerializeField] private UISprite newMarkSprite;

	/// <summary>セール中マーク</summary>
	[SerializeField] private UISprite saleMarkSprite;

	/// <summary>建物の属性アイコン</summary>
	[SerializeField] private UISprite resourceIcon;

	/// <summary>建物の属性アイコン</summary>
	[SerializeField] private UISprite soldierIcon;

	/// <summary>建物の変更ボタン</summary>
	[SerializeField] private UIButtonAOE thumbnailButton;

	[SerializeField] private GameObject      buildNumObject;          // 通常時建設数オブジェクト
	[SerializeField] private GameObject      needResourceObject;      // 通常時必要資源オブジェクト
	[SerializeField] private GameObject      needGemObject;           // セール時必要資源オブジェクト
	[SerializeField] private GameObject      makeTimeObject;          // 建築時間オブジェクト

	[SerializeField] private UILabel         descriptionLabel;        // 概要説明ラベル
	[SerializeField] private GameObject      saleTimeArea;            // 残り時間アラートのオブジェクト（セール時）
	[SerializeField] private UILabel         saleTimeLabel;           // 残り時間ラベル（セール時）
	[SerializeField] private UILabel         saleTextLabel;           // 残り時間文言ラベル（セール時）
	
	[SerializeField] private UISprite buildingSizeIcon;
	[SerializeField] private UISprite civIconSprite;

	/// <summary>
	/// Reference rectangle the campaign badge is anchored to when it is spawned.
	/// </summary>
	[SerializeField] private Transform frame;

	/// <summary>
	/// Null until the first SetBuildingList call, and null again after Retire. While it is set, any
	/// badgeEffect passed to a later setup is ignored.
	/// </summary>
	private EffectBase campaignBadge;
	private UILabel campaignLabel;

	public UIEffectLoader EfLoader { get; private set; }

	public bool IsCommon { get; set; }
	
	public override int Index { get; set; }
	
	public UIButtonAOE executeButton;
	
	// 建物データ
	private IBuildingClassData buildingData;

	// セールが表示中か
	bool isDiscounted;
	#endregion

	#region EventHandler

	/// <summary>
	/// Arguments are the building data, the discount flag captured at setup, and an Action that
	/// OnExecuteClick always passes as null.
	/// </summary>
	public event Action<IBuildingClassData, bool, Action> OnExecuteCallback;
	
	public event Action<IBuildingClassData> OnDetailCallback;

	#endregion

	/// <summary>
	/// 入力として受け取った建設情報をセットアップする
	/// </summary>
	/// <param name="param"> 建設物の情報</param>
	/// <param name="atlas"> 建設物の画像が所属するアトラス</param>
	public void SetBuildingList(IBuildingClassData param, UIAtlas atlas, EffectBase badgeEffect)
	{
		// Stored before anything else so both click handlers report this building.
		buildingData = param;
		SetCost(param);

		ICity city = Model.Instance.D.City;

		// The player's current civilization and age, not the building's, drive the thumbnail and
		// the civilization icon. Each value is passed twice to GetBuildingGraphic.
		int civId = city.PlayerCivilization.CurrentCivilization.CivilizationID;
		int age = city.PlayerCivilization.CurrentCivilization.Age;
		
		thumbnail.atlas = atlas;
		thumbnail.spriteName = DMUtility.GetBuildingGraphic(param.BuildingClassID, age,civId,civId,age);
		
		// 新規表示
		newMarkSprite.gameObject.SetActive(param.IsNew);
		
		//キャンペーン添付のエフェクトを設定
		if (campaignBadge == null)
		{
			// Spawned only once per cell lifetime. Later calls only play or hide the badge that
			// already exists.
			campaignBadge = badgeEffect;
			
			// Anchored to frame: left to its left edge, right to its right edge with offset 8, and
			// top and bottom to frame's top edge with offsets 4 and -32.
			campaignBadge.Spawn(transform,
			                            new List<NGUIToolsAOE.AnchorSetting>
				                            {
				                                new NGUIToolsAOE.AnchorSetting(frame, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 8),
				                            	new NGUIToolsAOE.AnchorSetting(frame, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
				                                new NGUIToolsAOE.AnchorSetting(frame, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 4),
				                            	new NGUIToolsAOE.AnchorSetting(frame, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Top, -32),
			                                }
			                           );
			
			campaignBadge.SetDepth(12);
			campaignLabel = campaignBadge.Target.GetComponentInChildren<UILabel>();
			// The label text is set only at spawn time, from the dictionary entry
			// "SHOP_ICON_SALE".
			campaignLabel.text = Model.Instance.D.UIDicMapping.Get("SHOP_ICON_SALE");
		}
		
		//キャンペーン
		if (param.IsDiscounted)
		{
			campaignBadge.Play("Highlight");
		}
		else
		{
			campaignBadge.SetActive(false);
		}
		
		soldierNameLabel.text = param.Name;
		
		// 建築時間（ここから）
		makeTimeObject.SetActive(true);
		makeTimeLabel.text = TimeFormat.BuildingTime(param.PeriodBuild);

		// 建物建設数
		buildNumObject.SetActive(true);
		int build = param.NumBuilt;
		int limit = param.LimitNum;
		
		// Example: 3 built with a limit of 5 shows "3 / 5".
		buildNumLabel.text = string.Format("{0} / {1}",build,limit);
		
		// The max state comes from the city's build status rather than from comparing the two
		// numbers above. It sets both the warning colour and the MAX mark.
		bool isMaxBuild = (city.GetStatusBuild(param.BuildingClassID) == DataModel.BuildingClasses.BuildStatus.MAX_NUMBER_BUILT);
		//現在建設数のラベル色を変更(デフォルトまたは赤)
		buildNumLabelAOE.FontColor = isMaxBuild ?  UILabelAOE.FontColorType.Warning : UILabelAOE.FontColorType.DarkBrown;
		
		//MAXラベルの画像を、現在建設数が建設上限の場合のみ表示
		buildNumLimit.SetActive(isMaxBuild);
		int size = Model.Instance.D.City.GetBuildingSize(param.BuildingClassID);
		// Example: size 3 gives "icon-site-area-3x3".
		buildingSizeIcon.spriteName = string.Format("icon-site-area-{0}x{0}", size);

		// Captured here so a later execute click reports the sale state as it was when this cell
		// was last set up.
		isDiscounted = param.IsDiscounted;
		
		// Both the description and the sale area are hidden first, so a reused cell never shows
		// both. The description appears without a sale, and the countdown appears during one.
		descriptionLabel.gameObject.SetActive(false);
		saleTimeArea.SetActive(false);
		if (false == param.IsDiscounted )
		{
			descriptionLabel.text = param.ShortDescription;
			descriptionLabel.gameObject.SetActive(true);
		}
		else
		{
			saleTimeLabel.text = TimeFormat.RemainTime(param.DiscountedPeriod);
			saleTextLabel.text = DMUtility.GetDicMappedString("CITY_LIST_BUILDING_REMINING_TIME");
			saleTimeArea.SetActive(true);
		}

		// Both type icons are hidden first. Food, wood, stone and gold buildings then show the
		// resource icon, the four soldier-producing categories show the soldier icon, and any
		// other category shows neither.
		resourceIcon.gameObject.SetActive(false);
		soldierIcon.gameObject.SetActive(false);
		
		string spriteName = GetTypeIconSpriteName(param.BuildingCategory);
		if (!string.IsNullOrEmpty(spriteName))
		{
			switch (param.BuildingCategory)
			{
			case BuildingCategory.produce_resource_food:
			case BuildingCategory.produce_resource_wood:
			case BuildingCategory.produce_resource_stone:
			case BuildingCategory.produce_resource_gold:
				resourceIcon.spriteName = spriteName;
				resourceIcon.gameObject.SetActive(true);
				break;
			default:
				soldierIcon.spriteName = spriteName;
				soldierIcon.gameObject.SetActive(true);
				break;
			}
		}

		BuildingCategory category = param.BuildingCategory;
		// Embassies, and decorations that DMUtility treats as common buildings, have no
		// civilization icon. Every other building shows the player's current civilization.
		if (category == BuildingCategory.embassy ||
			(category == BuildingCategory.decoration && DMUtility.IsCommonBuilding(param.BuildingClassID)))
		{
			civIconSprite.gameObject.SetActive(false);
		}
		else
		{
			civIconSprite.spriteName = DMUtility.CivilizationToIconName(civId);
			civIconSprite.gameObject.SetActive(true);
		}

	}

	/// <summary>
	/// 即座に表示を切り替える(キャンペーンの日時切り替わりに使用する)
	/// </summary>
	public void GrayoutImmediate(bool isGrayout)
	{
		// Greys the button out and disables it together, or restores both together.
		uiButton.SetBrightnessImmediate(!isGrayout);
		uiButton.isEnabled = !isGrayout;
	}

	/// <summary>
	/// 終了時、明るさを戻す、キャンペーンエフェクトを破棄する
	/// </summary>
	public void Retire()
	{
		// Disposing and clearing the badge lets the next SetBuildingList spawn the effect it is
		// given. The button is also reset to enabled and full brightness.
		if (campaignBadge != null)
		{
			campaignBadge.Dispose();
			campaignBadge = null;
		}
		uiButton.isEnabled = true;
		uiButton.SetBrightnessImmediate(true);
	}

	public void OnExecuteClick()
	{
		if (OnExecuteCallback != null)
		{
			OnExecuteCallback(buildingData,isDiscounted,null);
		}
	}

	public void OnThumbnailClick()
	{
		if (OnDetailCallback != null)
		{
			OnDetailCallback(buildingData);
		}
	}

	/// <summary>
	/// 建設の要求資源をセットアップする
	/// </summary>
	/// <param name="param">建設物の情報</param>
	private void SetCost(IBuildingClassData param)
	{
		// Both cost groups are hidden first and exactly one is shown again, so a reused cell never
		// shows gem and resource prices together.
		needResourceObject.SetActive(false);	
		needGemObject.SetActive(false);
		
		IPlayerService playerService = Model.Instance.D.PlayerService;

		// Charged buildings show only the gem price, compared against the player's virtual money.
		if (param.IsCharged)
		{
			int money = param.CostVirtualMoneyBuild;
			virtualMoneyInfo.Money.text = money.ToString();
			SetCostColor(param, money, playerService.VirtualMoney, virtualMoneyInfo.MoneyLabelAOE);
			needGemObject.SetActive(true);
			
		}
		else
		{
			// Each of the four resources is shown with its own colour check against the matching
			// holding.
			ResourceSet cost = param.CostBuild;

			int food = cost.Food;
			resourceInfo.Food.text = food.ToString();
			SetCostColor(param, food, playerService.Food, resourceInfo.FoodLabelAOE);

			int wood = cost.Wood;
			resourceInfo.Wood.text = wood.ToString();
			SetCostColor(param, wood, playerService.Wood, resourceInfo.WoodLabelAOE);

			int gold = cost.Gold;
			resourceInfo.Gold.text = gold.ToString();
			SetCostColor(param, gold, playerService.Gold, resourceInfo.GoldLabelAOE);

			int stone = cost.Stone;
			resourceInfo.Stone.text = stone.ToString();
			SetCostColor(param, stone, playerService.Stone, resourceInfo.StoneLabelAOE);
			needResourceObject.SetActive(true);
		}
	}

	private void SetCostColor(IBuildingClassData param, int cost, int current, UILabelAOE label)
	{
		// Warning only when the cost is strictly higher than the holding. Example: a cost of 100
		// with 100 held is affordable and shows dark brown, or blue when the building is
		// discounted.
		if (cost > current)
		{
			label.FontColor = UILabelAOE.FontColorType.Warning;
		}
		else
		{
			label.FontColor = (param.IsDiscounted) ? UILabelAOE.FontColorType.BlueStrong : UILabelAOE.FontColorType.DarkBrown;
		}
	}

	/// <summary>
	/// Returns an empty string for categories without an icon, which SetBuildingList treats as
	/// showing no type icon at all.
	/// </summary>
	private string GetTypeIconSpriteName(BuildingCategory category)
	{
		switch (category)
		{
			case BuildingCategory.produce_resource_food:   return "icon-food";
			case BuildingCategory.produce_resource_wood:   return "icon-wood";
			case BuildingCategory.produce_resource_gold:   return "icon-gold";
			case BuildingCategory.produce_resource_stone:  return "icon-stone";
			case BuildingCategory.produce_soldier_militia: return "icon-military-militia";
			case BuildingCategory.produce_soldier_spearman:return "icon-military-spearman";
			case BuildingCategory.produce_soldier_archer:  return "icon-military-archer";
			case BuildingCategory.produce_soldier_cavalry: return "icon-military-cavaly";
			default: return string.Empty;
		}
	}
}
