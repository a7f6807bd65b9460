/*
 * Plays the world map tutorial sequence that reveals each rival's pin, then opens the async battle
 * tutorial. Start gathers the rival persons of all campaign categories and runs the callback at
 * once when there are none. Otherwise a tween chain handles each rival in turn: it waits 0.5 s,
 * moves the map to the rival's pin when a 0.6 s tween begins, and creates the pin effect when that
 * tween completes.
 */
using System.Collections.Generic;
using Sisters;
using DataModel;
using Home;

public class WorldMapTutorialEffector {
    WorldMapCtrl mapCtrl;
    WorldMapListCtrl listCtrl;
    WorldMapPinCtrl pinCtrl;

    public WorldMapTutorialEffector(WorldMapCtrl mapCtrl, WorldMapListCtrl listCtrl, WorldMapPinCtrl pinCtrl) {
        this.mapCtrl = mapCtrl;
        this.listCtrl = listCtrl;
        this.pinCtrl = pinCtrl;
    }

    public void Start(System.Action callback) {
        // rival取得
        List<IWorldMapRival> rivals = new List<IWorldMapRival>();
        foreach (var campaign in Model.Instance.D.CampaignService.CampaignCategories) {
            foreach (var rival in campaign.RivalPersons) {
                rivals.Add(rival);
            }
        }

        // 0rivalなら終了
        if (rivals.Count == 0) {
            if (callback != null) {
                callback();
            }
            return;
        }

        // 演出開始
        var chain = new GoTweenChain();

        for (int i = 0; i < rivals.Count; i++) {
            var rival = rivals[i];
            // count holds a per-iteration copy of i because the closures run after the loop has
            // finished, when i would equal rivals.Count.
            int count = i;
            chain.appendDelay(0.5f);
            chain.append(new GoTween(this, 0.6f, new GoTweenConfig()
                .onBegin((tw) => {
                    mapCtrl.Move(rival.PinX, rival.PinY, isCategoryView: true);
                })
                .onComplete((tw) => {
                    pinCtrl.CreateAndEffectOpponentPin(rival, false, () => {
                        // 最後のrivalのときズーム&説明演出開始
                        if (count + 1 == rivals.Count) {
                            mapCtrl.ZoomOut(false, isMove: true, callback: () => {
                                AsyncBattleTutorialUI.Show(callback);
                            });
                        }
                    });
                })
            ));
        }

        chain.play();
    }
}
