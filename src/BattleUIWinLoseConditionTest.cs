/*
 * Harness for the battle UI's last-condition label and battle log. Start sets up resources and the
 * controller, connects the model and loads master data. It then requests every hero sprite bundle,
 * and only after the last sprite callback does isInit turn true and the log manager and log model
 * initialize. Update and the click handlers do nothing until then. The UI root is shown as soon as
 * the bundle file list exists, which can be before the sprites finish loading.
 */
using Battle;
using BattleModel;
using Daughters;
using DataModel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleUIWinLoseConditionTest : BaseCtrl
{
    [SerializeField]
    private UIRoot root;

    [SerializeField]
    private GameObject reinforcement;

    [SerializeField]
    private Transform logRoot;

    [SerializeField]
    private BattleUILogObject logObject;

    private bool isLose;
    private bool isInit;
    private DataModel.ICampaignLevel level;
    [SerializeField]
    private BattleUILastConditionLabel condition;

    /// <summary>
    /// Sprite names preloaded in Start and handed out in turn by HeroImage.
    /// </summary>
    static private List<string> heroImageList = new List<string> {
        "hero-0007-jean-de-dunois",
        "hero-0003-philip-augustus",
        "hero-0012-joanna-of-flanders",
        "hero-0018-elizabeth"
    };
    static private int currentHero = 0;
    static public string HeroImage
    {
        get
        {
            // Round-robin over a static index shared by every caller: with four entries,
            // successive reads return entries 0, 1, 2, 3, 0 and so on.
            var res = heroImageList[currentHero];
            currentHero++;
            if (currentHero == heroImageList.Count)
            {
                currentHero = 0;
            }
            return res;
        }
    }

    private void Awake()
    {
        this.isLose = false;
    }

    private IEnumerator Start ()
    {
        this.isInit = false;

        ResourceManager.EnsureCreation ();
        AwakeCtrl ();

        List<string> abList = new List<string>();
        for (int i = 0, len = BattleUIWinLoseConditionTest.heroImageList.Count; i < len; i++)
        {
            // Each request key is the bundle name, a '|', then the asset name inside that bundle.
            abList.Add(DMUtility.HeroSpriteToAssetBundle(BattleUIWinLoseConditionTest.heroImageList[i]) + "|" + BattleUIWinLoseConditionTest.heroImageList[i]);
        }
        int loadCount = 0;
        Model.Instance.InitConnection();
        Model.Instance.PrepareMasterData(() =>
        {
            BundleUrlManager.SetFileList(null);

            Game.Instance.LocalizationFont.LoadFont(null);
            ResourceManager.AddLoadRequest<Texture2D>(abList, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (t, n) =>
            {
                ++loadCount;
                // Counts callbacks rather than checking which sprite arrived, so initialization
                // runs on the callback whose count equals the number of requests.
                if (abList.Count == loadCount)
                {
                    this.isInit = true;
                    BattleLogManager.Initialize(this.logRoot);
                    BattleLogModel.Initialize();
                }
            });
        }, () =>
        {
        });

        var weof = new WaitForEndOfFrame ();
        // Polls once per end of frame until the bundle file list is reported present, which the
        // master-data callback above prepares.
        while (!BundleUrlManager.HasFileList)
        {
            yield return weof;
        }

        this.root.gameObject.SetActive(true);
    } // IEnumerator Start

    void OnGUI ()
    {
        // The caption switches between the defeat-condition and victory-condition text as isLose
        // changes.
        isLose = GUI.Toggle(new Rect (0, 0, 240, 100), isLose, isLose ? "敗北条件" : "勝利条件");
    }

    private void Update()
    {
        if (!isInit)
        {
            return;
        }
        BattleLogManager.Instance.OnUpdate(Time.deltaTime);
    }

    public ICollection<string> GetSoundBankPathByEventName (string eventName)
    {
        return new List<string>();
    } // ICollection<string> GetSoundBankPathByEventName

    public void On1LineClick()
    {
        if (!isInit)
        {
            return;
        }
        condition.Open();
    }
    public void On2LineClick()
    {
        if (!isInit)
        {
            return;
        }
        // Adds a hero-destroy entry with no subject, for checking how the log shows it.
        BattleLogModel.Instance.AddLog(null, BattleLogModel.LogType.HeroDestroy);
    }
    public void On3LineClick()
    {
        if (!isInit)
        {
            return;
        }
    }
} // BattleUIWinLoseConditionTest
