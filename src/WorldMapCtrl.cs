/*
 * Drives the world-map camera. It centres on a campaign category's pin and moves between category
 * and scenario pins at two zoom levels. It turns taps, swipes and pinches into closing the side
 * list or clearing the current pin. Setup must run before any Move overload or gesture handler,
 * because those use the list and pin controllers that it stores.
 */
using System.Collections.Generic;
using UnityEngine;
using Sisters;
using DataModel;

public class WorldMapCtrl : WorldMapMapCtrl
{
	/// <summary>
	/// Added to the pin's Y in both the category and scenario Move overloads, so the camera stops
	/// 100 units off the pin on Y.
	/// </summary>
	private const float PinYDiff = 100f;

	public override float MaxScale
	{
		get { return 1.8f; }
	}

	public override float MinScale
	{
		get { return 1.0f; }
	}

	public override float CameraPosZ
	{
		get { return -200.0f; }
	}

	public override float InertiaAnimDuration
	{
		get { return 2.0f; }
	}

	private WorldMapListCtrl scrollCtrl
	{
		get;
		set;
	}
	private WorldMapPinCtrl pinCtrl
	{
		get;
		set;
	}

	#region public
	public void Setup(WorldMapListCtrl listCtrl, WorldMapPinCtrl pinCtrl)
	{
		SetupMap();

		// The map extent comes from the grid counts that SetupMap sets, so this call must follow
		// it. For example, 3 columns by 2 rows of 512-unit tiles give 1536 by 1024.
		SetUp(MapQuadSize.x * mapColumnsMax, MapQuadSize.y * mapRowsMax, touchAbleColllider.center, 1.8f);
		ICampaignCategory category = null;
		// When a category open effect is pending, the camera starts one category before the newest
		// instead of at the newest.
		if (Model.Instance.D.CampaignService.IsShowOpenEffectCampaignCategory()) {
			category = Model.Instance.D.CampaignService.GetBeforeCategoryFromNewest(1);
		}
		else {
			category = Model.Instance.D.CampaignService.GetNewestCategory();
		}
		// Passes immediate as true and bypasses the local Move overload, so the starting position
		// plays no move sound.
		base.Move(new Vector3(category.PinX, category.PinY), MinScale, true, false);
		
		this.scrollCtrl = listCtrl;
		this.pinCtrl = pinCtrl;
	}
	public override void Remove()
	{
		base.Remove();

		RemoveMap();

		scrollCtrl = null;
	}

	/// <summary>
	/// Category view zooms to MaxScale and stops any fog blink. The scenario overload stays at
	/// MinScale and blinks the fog for the pin controller's current category.
	/// </summary>
	public void Move(ICampaignCategory category, float diffX = 0)
	{
		Move(category.PinX + diffX, category.PinY + PinYDiff, true);

		RemoveFogAnim();
	}
	public void Move(ICampaignScenario scenario, float diffX = 0)
	{
		Move(scenario.PinX + diffX, scenario.PinY + PinYDiff);

		if (pinCtrl.CurrentCatgeory != null) {
			SetFogAnim(pinCtrl.CurrentCatgeory.CampaignCategoryID);
		}
	}

	public void Move(float posX, float posY, bool isCategoryView = false, bool immediate = false, bool isEasing = false)
	{
		var scale = isCategoryView ? MaxScale : MinScale;
		var pos = new Vector3(posX, posY, this.position.z);

		var isMoved = base.Move(pos, scale, immediate, isEasing);

		// The move sound plays only for an animated move that base.Move reports as having
		// happened.
		if (isMoved && !immediate)
			SoundManager.Instance.PlaySE("Play_UI_MAP_MOVE", null);
	}

	/// <summary>
	/// Looks up the fog quad keyed by this category's ID and fades its material out, with the
	/// new-map sound.
	/// </summary>
	public void CategoryOpenEffect(ICampaignCategory category) {
		Material targetMat = null;
		foreach(var fog in this.fogItems) {
			if (fog.Key == category.CampaignCategoryID) {
				targetMat = fog.Value.renderer.material;
				break;
			}
		}

		SoundManager.Instance.PlaySE("Play_UI_MAP_NEWMAP", null);
		UIAnimationUtil.FadeOut(targetMat, 1.0f, 0.0f, GoEaseType.Linear, null);
	}
	#endregion
	#region gesture
	protected override void OnTouchUp(Gesture gesture)
	{
		base.OnTouchUp(gesture);

		// Does nothing while the pin controller reports a press.
		if (pinCtrl.IsPressing)
			return;

		// For a touch that started on the map, an open list is closed first; only when the list is
		// already hidden is the current pin cleared.
		if (isTouchStart)
		{
			if (scrollCtrl.IsShow)
				scrollCtrl.Close();
			else
				pinCtrl.ResetCurrentPin();
		}
	}

	protected override void OnSwipe(Gesture gesture)
	{
		base.OnSwipe(gesture);

		scrollCtrl.Close();
	}
	protected override void OnPinch(Gesture gesture)
	{
		base.OnPinch(gesture);

		// A pinch closes the list only once the camera reports it is set up.
		if (IsSetUp == false)
			return;

		scrollCtrl.Close();
	}
	#endregion
}
