/*
 * Builds and tears down the 3D world map under the camera controller. The map has ground tiles,
 * terrain layer sprites, the player's town center mark, a touch collider over the tile grid, and a
 * base fog plus one fog quad per campaign category. SetupMap must keep its order, because the
 * collider size comes from the grid counts computed in LoadQuad, and LoadFog scales the fog parent
 * to that collider. Fog quads are kept by category ID in fogItems. Unlocked fogs, except a newly
 * opened category's, also go into fogAnimItems, which SetFogAnim blinks and RemoveFogAnim hides
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using DataModel;
using Sisters;

public class WorldMapMapCtrl : CameraBaseCtrl
{
	#region properties

	/// <summary>
	/// Every fog quad is drawn at alpha 0.7. FogFirstAlpha and FogLastAlpha are passed to the blink
	/// in SetFogAnim, and FogLastAlpha also scales fogColor.
	/// </summary>
	private const float FogAlpha = 0.7f;
	private const float FogFirstAlpha = 0.3f;
	private const float FogLastAlpha = 0.525f; // 0.7 * 0.75

	/// <summary>
	/// Each ground tile is a 512 by 512 quad at z 0. Layers, the town center and fog sit at more
	/// negative Z, the side the camera is on at -200.
	/// </summary>
	protected readonly Vector2 MapQuadSize = new Vector2(512f,512f);
	protected readonly float MapLayerZ = -5f;
	protected readonly float MapTownCenterZ = -8f;
	protected readonly float MapFogZ = -10f;

  #endregion

	#region cached

  [SerializeField]
	private Transform parentOfMapsTransform;
	[SerializeField]
	private Transform parentOfFogsTransform;

	protected int mapColumnsMax;
	protected int mapRowsMax;

	private BetterList<GameObject> quads = new BetterList<GameObject>();
	private BetterList<GameObject> quadsLayer = new BetterList<GameObject>();
	protected BoxCollider touchAbleColllider;

	private Dictionary<string, UIAtlas> cacheMapAtlases;
	private UIAtlas cacheLayerAtlas;
  private GameObject townCenterGO;

  /// <summary>
  /// Keyed by CampaignCategoryID, with -1 for the base fog. WorldMapCtrl.CategoryOpenEffect looks
  /// entries up here.
  /// </summary>
  protected IDictionary<int, GameObject> fogItems = new Dictionary<int, GameObject>();
  private IDictionary<int, GameObject> fogAnimItems = new Dictionary<int, GameObject>();

  private Color fogColor;

  private IList<GoTweenChain> currentAnims;

  #endregion

  #region method
  protected void SetupMap()
	{
		cacheMapAtlases = new Dictionary<string, UIAtlas>();

		LoadQuad();
		LoadLayerObj();
    LoadTownCenter();
    CreateCollider();
    LoadFog();
	}

	protected void RemoveMap()
	{
		// The blink is stopped before the fog quads are unspawned.
		RemoveFogAnim();
    fogAnimItems.Clear();

    foreach (var item in quads)
		{
			ResourceManager.Unspawn(item);
    }
		quads.Clear();

    foreach (var item in quadsLayer)
		{
			ResourceManager.Unspawn(item);
    }
		quadsLayer.Clear();

		ResourceManager.Unspawn(townCenterGO);
		// Only the collider component is destroyed; the maps parent object stays.
		GameObject.Destroy(touchAbleColllider);

    foreach (var value in this.fogItems) {
			ResourceManager.Unspawn(value.Value);
    }
    fogItems.Clear();

		// Undoes the scale that LoadFog applied, so a later SetupMap measures from scale 1.
		parentOfFogsTransform.transform.localScale = Vector3.one;
  }

  protected void SetFogAnim(int campaignCategoryId) {
		RemoveFogAnim();

		IList<Material> materials = new List<Material>();
		// Every animated fog except the given category's is reset to fogColor, shown, and added to
		// the blink. The given category's fog is left as it is.
		foreach(var item in fogAnimItems) {
			if (item.Key == campaignCategoryId) {
				continue;
			}
			materials.Add(item.Value.renderer.material);
			item.Value.renderer.material.color = fogColor;
			item.Value.SetActive(true);
		}

		currentAnims = UIAnimationUtil.BulkBlinkAnimation(materials, 1.0f, 0.0f, FogFirstAlpha, FogLastAlpha);
	}

	protected void RemoveFogAnim() {
		// With no blink running, this returns early and leaves the fogs' active state unchanged.
		if (this.currentAnims == null || this.currentAnims.Count == 0) {
			return;
		}

		foreach(var anim in this.currentAnims) {
			anim.complete();
			anim.destroy();
		}
		this.currentAnims.Clear();

		// Afterwards all animated fogs are reset to fogColor and hidden.
		foreach(var fog in fogAnimItems) {
			fog.Value.renderer.material.color = fogColor;
			fog.Value.SetActive(false);
		}
	}

	private void LoadQuad()
	{
    var list = Model.Instance.D.CampaignService.GetCampaignWorldMapInfoForSplice(WorldMapGraphicType.ground);

    int xMax = 0;
		int yMax = 0;

		for (int i = 0, c = list.Count; i < c; i++)
		{
			var data = list[i];

			// Tracks the largest tile coordinates to size the grid.
			xMax = Mathf.Max(xMax, (int)data.MapX);
			yMax = Mathf.Max(yMax, (int)data.MapY);
			
			var quad = CreatePlane();
			quad.name = string.Format("mapbase-{0}", i);
			quad.transform.localPosition = new Vector3(data.MapX, data.MapY);
			quad.transform.localScale = new Vector3(MapQuadSize.x, MapQuadSize.y, 1f);
			
      var assetBundle = DMUtility.CampaignMapSpriteToAssetBundle(data.AssetPath);
			// Each atlas is loaded once per bundle name and reused for later tiles.
			if (cacheMapAtlases.ContainsKey(assetBundle) == false)
				cacheMapAtlases[assetBundle] = ResourceManager.Get<GameObject>(assetBundle).GetComponent<UIAtlas>();

			quad.renderer.material.mainTexture = cacheMapAtlases[assetBundle].texture;
			quad.GetComponent<MeshFilter>().mesh.uv = NGUIToolsAOE.GetTextureUVFromAtlas(cacheMapAtlases[assetBundle], data.AssetPath);

			quads.Add(quad);
		}

		// Tile positions act as tile centres. For example, xMax 1280 gives (1280 + 256) / 512 = 3
		// columns, and an empty list gives 0.
		mapColumnsMax = (int)((xMax + MapQuadSize.x / 2) / MapQuadSize.x);
		mapRowsMax = (int)((yMax + MapQuadSize.y / 2) / MapQuadSize.y);
	}

	private void LoadLayerObj()
	{
		var list = Model.Instance.D.CampaignService.GetCampaignWorldMapInfoForSplice(WorldMapGraphicType.terrain);

		for (int i = 0, c = list.Count; i < c; i++)
		{
			var data = list[i];

			var quad = CreateLayer();
			quad.name = string.Format("maplayer-{0}", i);
			quad.transform.localPosition = new Vector3(data.MapX, data.MapY, MapLayerZ);

			// The layer atlas is loaded on the first terrain tile only. Each quad is scaled to its
			// sprite's pixel size.
			if (cacheLayerAtlas == null)
				cacheLayerAtlas = ResourceManager.Get<GameObject>("Prefabs/Atlas/ui-WorldMapLayAtlas").GetComponent<UIAtlas>();
			quad.renderer.material.mainTexture = cacheLayerAtlas.texture;

			quad.GetComponent<MeshFilter>().mesh.uv = NGUIToolsAOE.GetTextureUVFromAtlas(cacheLayerAtlas, data.AssetPath);

			var spriteData = cacheLayerAtlas.GetSprite(data.AssetPath);
			quad.transform.localScale = new Vector3(spriteData.width, spriteData.height, 1f);

			quadsLayer.Add(quad);
		}
	}

  private void LoadTownCenter()
  {
    IBuilding building = null;
    var cityBuildingIds = Model.Instance.D.City.GetBuildingIds();
    // Stops at the first town_center building; if none matches, the last building checked is used.
    foreach (var id in cityBuildingIds) {
      building = Model.Instance.D.City.GetBuilding(id);
      if (building.BuildingCategory == BuildingCategory.town_center) {
        break;
      }
    }

    var assetBundle = DMUtility.GetBuildingAssetBundleName(building.BuildingClassId, building.CivilizationAge, building.CivilizationId);
    var atlasName = DMUtility.GetBuildingAtlasName(building.BuildingClassId, building.CivilizationAge, building.CivilizationId);
    var uri = DMUtility.AssetBundlePathOf(assetBundle, atlasName);
    var atlas = ResourceManager.Get<GameObject>(uri).GetComponent<UIAtlas>();
		// The mark graphic also depends on the player's current civilization and age.
		var markImageName = DMUtility.GetBuildingGraphic(building.BuildingClassId, building.CivilizationAge, building.CivilizationId, Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID, Model.Instance.D.City.PlayerCivilization.CurrentCivilization.Age);

    // The mark is placed 40 units below and left of the first campaign category's pin, at the
    // town-center Z.
    var category = Model.Instance.D.CampaignService.CampaignCategories[0];

		var quad = CreateTownCenter();
		quad.name = "town-center";
    quad.transform.localPosition = new Vector3(category.PinX-40, category.PinY-40, MapTownCenterZ);
    quad.renderer.material.mainTexture = atlas.texture;
    quad.GetComponent<MeshFilter>().mesh.uv = NGUIToolsAOE.GetTextureUVFromAtlas(atlas, markImageName);
    var spriteData = atlas.GetSprite(markImageName);
    quad.transform.localScale = new Vector3(spriteData.width, spriteData.height, 1f);
    townCenterGO = quad;
  }

  private void LoadFog()
  {
    var quad = CreateFog("worldmap-area000");
    quad.transform.localPosition = Vector3.zero;
    quad.renderer.material.shader = Shader.Find("Transparent/Diffuse");
    var color = quad.renderer.material.color;
    color.a = FogAlpha;
    quad.renderer.material.color = color;
    fogItems.Add(-1, quad);
    var firstArea = quad;

    // int.MaxValue matches no category. When the open effect is pending, this holds the newest
    // category's ID instead, and that category's fog is then kept out of the blink set.
    var newestCategoryId = int.MaxValue;
    if (Model.Instance.D.CampaignService.IsShowOpenEffectCampaignCategory()) {
      newestCategoryId = Model.Instance.D.CampaignService.GetNewestCategory().CampaignCategoryID;
    }

    foreach (var item in Model.Instance.D.CampaignService.CampaignCategories) {
      quad = CreateFog(item.FogAssetBundle);
      quad.transform.localPosition = Vector3.zero;
      quad.renderer.material.shader = Shader.Find("Transparent/Diffuse");
      color = quad.renderer.material.color;
      color.a = FogAlpha;
      quad.renderer.material.color = color;

      // Unlocked fogs start hidden and join the blink set, while the others stay shown at alpha
      // 0.7. fogColor ends up as the last such fog's color with alpha 0.7 * 0.525 = 0.3675.
      if (item.IsUnlocked && item.CampaignCategoryID != newestCategoryId) {
        quad.SetActive(false);
        fogColor = quad.renderer.material.color;
        fogColor.a *= FogLastAlpha;
        fogAnimItems.Add(item.CampaignCategoryID, quad);
      }

      fogItems.Add(item.CampaignCategoryID, quad);
    }

    // Stretches the fog parent so the base fog matches the collider's size: each scale is the
    // collider size over the base fog's bounds. The parent is then moved by the base fog's bounds
    // minimum and set to MapFogZ.
    float scaleX = touchAbleColllider.size.x / firstArea.renderer.bounds.size.x;
    float scaleY = touchAbleColllider.size.y / firstArea.renderer.bounds.size.y;
	parentOfFogsTransform.transform.localScale = new Vector3(scaleX, scaleY, 1f);
    float posX = parentOfFogsTransform.localPosition.x - firstArea.renderer.bounds.min.x;
    float posY = parentOfFogsTransform.localPosition.y - firstArea.renderer.bounds.min.y;
    parentOfFogsTransform.localPosition = new Vector3(posX, posY, MapFogZ);
  }

	private GameObject CreatePlane()
	{
		return ResourceManager.Spawn("Prefabs/WorldMap/WorldMapBase", parentOfMapsTransform, Daughters.CategoryEnum.PreBattle, true);
	}

	private GameObject CreateLayer()
	{
		return ResourceManager.Spawn("Prefabs/WorldMap/WorldMapLayer", parentOfMapsTransform, Daughters.CategoryEnum.PreBattle, true);
	}

  /// <summary>
  /// The town center mark reuses the terrain layer prefab.
  /// </summary>
  private GameObject CreateTownCenter()
  {
    return ResourceManager.Spawn("Prefabs/WorldMap/WorldMapLayer", parentOfMapsTransform, Daughters.CategoryEnum.PreBattle, true);
  }

  private GameObject CreateFog(string fogAssetBundle)
  {
    // The bundle file is the fog name plus .unity3d, and the asset inside has the same name.
    var uri = DMUtility.AssetBundlePathOf(fogAssetBundle+".unity3d", fogAssetBundle);
    return ResourceManager.Spawn(uri, parentOfFogsTransform, Daughters.CategoryEnum.PreBattle, true);
  }

  private void CreateCollider()
	{
		// The collider spans the whole grid from the origin. For example, 3 by 2 tiles give a size
		// of 1536 by 1024 and a center of 768, 512.
		touchAbleColllider = parentOfMapsTransform.gameObject.AddComponent<BoxCollider>();
		touchAbleColllider.size = new Vector3(mapColumnsMax * MapQuadSize.x, mapRowsMax * MapQuadSize.y, 1f);
		touchAbleColllider.center = new Vector3(touchAbleColllider.size.x / 2, touchAbleColllider.size.y / 2, 0);
	}
	#endregion
}
