/*
 * Drives the battle result screen with live service calls, picking an asynchronous-battle flow or
 * a campaign flow from the serialized isCampaign flag. Both coroutines wait until UISceneManager
 * has a root, which BattleResultCtrlTest assigns. They then chain callbacks until a finish report
 * arrives, and each handler stores a BattleResults on Model and opens BattleResultScreen. The
 * serialized before/after tier, point and count values are exposed through static properties
 * backed by the instance registered in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using DataModel;
using Sisters;
using UnityEngine;
using UnityEngine.UI;

public class BattleResultTopScreenTest : UISceneNode {
    /// <summary>
    /// Set in Awake; the static properties below throw NullReferenceException if they are read
    /// before any instance has woken.
    /// </summary>
    private static BattleResultTopScreenTest Instance;
    [SerializeField] private bool isCampaign;
    [SerializeField] private int beforeTier;
    [SerializeField] private int afterTier;
    [SerializeField] private int beforePoint;
    [SerializeField] private int afterPoint;
    [SerializeField] private int beforeCount;
    [SerializeField] private int afterCount;
    public static int BeforeTier { get { return Instance.beforeTier; } }
    public static int AfterTier { get { return Instance.afterTier; } }
    public static int BeforePoint { get { return Instance.beforePoint; } }
    public static int AfterPoint { get { return Instance.afterPoint; } }
    public static int BeforeCount { get { return Instance.beforeCount; } }
    public static int AfterCount { get { return Instance.afterCount; } }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    private IEnumerator Start()
    {
        // Unity runs the returned enumerator as the start coroutine, so only the flow picked by
        // the flag ever runs.
        return isCampaign ? CampaignStart() : AsyncStart();
    }

    private IEnumerator AsyncStart()
    {
        while (UISceneManager.Instance.Root == null)
        {
            yield return new WaitForEndOfFrame();
        }
        // Each step starts only from the previous step's success callback; the empty failure
        // callbacks end the chain with nothing shown and nothing logged.
        Model.Instance.D.BattleService.WorldMap(false, () =>
            {
                Model.Instance.D.BattleService.LoadRivalInfo(1, () =>
                    {
                        Model.Instance.D.BattleService.AsyncReportStart(1, false, (b) =>
                        {
                            // On success, OnReportHandler takes its rewards and rankings from
                            // BattleService.FinishResponse rather than from callback arguments.
                            Model.Instance.D.BattleService.AsyncReportFinish(BattleFinishReason.WIN_SOLDIER,
                               1000000,
                                OnReportHandler,
                                () =>
                                {
                                });
                        },
                        () =>
                        {

                        },
                        () =>
                        {

                        });
                    });
            },
            () =>
            {

            });
    }

    private void OnReportHandler()
    {
        var results = Model.Instance.D.BattleService.FinishResponse.battle_result_rewards;
        var ranking = Model.Instance.D.BattleService.FinishResponse.async_battle_results;
        // Both flags are true here and rankings are passed, whereas the campaign handler passes
        // false and null.
        Model.Instance.battleResults = new BattleResults(results, true, true, ranking);
        BattleResult.BattleResultScreen.Show(() =>
        {
            Debug.LogError("result end");
        });
    }

    private IEnumerator CampaignStart()
    {
        while (UISceneManager.Instance.Root == null)
        {
            yield return new WaitForEndOfFrame();
        }
        Model.Instance.D.BattleService.WorldMap(false, () =>
            {
                var category = Model.Instance.D.CampaignService.GetNewestCategory();
                // Takes the first scenario of the newest category at easy difficulty; an empty
                // scenario list throws here.
                var scenario = category.CampaignScenarios[0];
                var level = scenario.GetCampaignLevel(CampaignDifficulty.easy);
                level.BattleStart(false, b =>
                {
                    // Reports the finish with true as soon as BattleStart succeeds, without any
                    // battle in between.
                    Model.Instance.D.CampaignService.ReportBattleFinish(true, OnCampaignReportHandler);
                }, () =>
                {

                }, () =>
                {

                }, () =>
                {

                });
            },
            () =>
            {

            });
    }

    /// <summary>
    /// The campaign status list is ignored; only the rewards reach BattleResults.
    /// </summary>
    private void OnCampaignReportHandler(BattleResultRewards results, List<CampaignStatus> status)
    {
        Model.Instance.battleResults = new BattleResults(results, true, false, null);
        BattleResult.BattleResultScreen.Show(() =>
        {
            Debug.LogError("result end");
        });
    }
}
