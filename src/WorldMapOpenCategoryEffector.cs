using DataModel;

/// <summary>
/// Shows a newly opened area of the world map: the camera moves to the newest category, its fog
/// fades out, and then the callback runs.
/// </summary>
public class WorldMapOpenCategoryEffector {
    private const float FogFadeDuration = 1.0f;

    WorldMapCtrl mapCtrl;

    public WorldMapOpenCategoryEffector(WorldMapCtrl mapCtrl, WorldMapListCtrl listCtrl, WorldMapPinCtrl pinCtrl) {
        this.mapCtrl = mapCtrl;
    }

    public void Start(System.Action callback) {
        ICampaignCategory category = Model.Instance.D.CampaignService.GetNewestCategory();
        if (category == null) {
            if (callback != null) {
                callback();
            }
            return;
        }

        var chain = new GoTweenChain();
        chain.appendDelay(0.5f);
        chain.append(new GoTween(this, 0.6f, new GoTweenConfig()
            .onBegin((tw) => {
                mapCtrl.Move(category);
            })
            .onComplete((tw) => {
                mapCtrl.CategoryOpenEffect(category);
            })
        ));
        chain.appendDelay(FogFadeDuration);
        chain.setOnCompleteHandler((c) => {
            if (callback != null) {
                callback();
            }
        });
        chain.play();
    }
}
