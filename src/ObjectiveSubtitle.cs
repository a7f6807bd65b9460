/*
 * Heading row of the objective list. Setup looks up a localization key and a background sprite
 * name for the given heading kind and applies both.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 目標一覧の見出し
/// </summary>
public class ObjectiveSubtitle : MonoBehaviour
{
    [SerializeField]
    private UILocalizeAOE localizeAoe;
    [SerializeField]
    private UISprite backSprite;

    private readonly Dictionary<ObjectiveList.ObjectiveMode, string> SpriteNameMap = new Dictionary<ObjectiveList.ObjectiveMode, string>
    {
        { ObjectiveList.ObjectiveMode.Regular, "bg-objective-subheading-regular" },
        { ObjectiveList.ObjectiveMode.Daily,   "bg-objective-subheading-daily" },   
        { ObjectiveList.ObjectiveMode.Event,   "bg-objective-subheading-event" },   
        { ObjectiveList.ObjectiveMode.Guide,   "bg-objective-subheading-guide" }
    };

    private readonly Dictionary<ObjectiveList.ObjectiveMode, string> LocalizeKeyMap = new Dictionary<ObjectiveList.ObjectiveMode, string>
    {
        { ObjectiveList.ObjectiveMode.Regular, "OBJECTIVE_LIST_NORMAL_TITLE" },
        { ObjectiveList.ObjectiveMode.Daily,   "OBJECTIVE_LIST_DAILY_TITLE"  },   
        { ObjectiveList.ObjectiveMode.Event,   "OBJECTIVE_LIST_EVENT_TITLE"  },   
        { ObjectiveList.ObjectiveMode.Guide,   "OBJECTIVE_LIST_GUIDE_TITLE"  }
    };

    /// <summary>
    /// セッティング処理.
    /// </summary>
    public void Setup(ObjectiveList.ObjectiveMode mode)
    {
        // Both maps cover only Regular, Daily, Event and Guide; None is not a key, so the indexer
        // throws KeyNotFoundException for it. ObjectiveList builds headings only for kinds where
        // GetSubtitle returned something other than None.
        localizeAoe.Key = LocalizeKeyMap[mode];
        backSprite.spriteName = SpriteNameMap[mode];
    }
}
