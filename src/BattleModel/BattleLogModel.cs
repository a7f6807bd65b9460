/*
 * Queues battle log entries for display. AddLog turns a model and a LogType into a localized
 * message and a background sprite name chosen by the model's side, then enqueues them. A consumer
 * polls LogCount and calls Dequeue. The single instance is held in Instance: Initialize creates it
 * and OnDestroy empties its queue.
 */
using System;
using System.Collections.Generic;

namespace BattleModel
{
  /// <summary>
  /// 戦闘のログモデル
  /// </summary>
  public class BattleLogModel
  {
    /// <summary>
    /// ログ種類 AND取得用
    /// </summary>
    [Flags]
    public enum LogType: int
    {
      /// <summary>
      /// Every member is its own bit, None included, so no member equals zero. A default LogType
      /// matches no case and gives an empty message and an empty background.
      /// </summary>
      None = 1 << 0,
      Sortie = 1 << 1,
      HeroDestroy = 1 << 2,
      BuildComplete = 1 << 3,
      BuildingDestroy = 1 << 4,
      WeaponSortie = 1 << 5,
      WeaponDestroy = 1 << 6,
      /// <summary>
      /// [守護]体力50%以下
      /// </summary>
      GarrisonHPRate50 = 1 << 7,
      /// <summary>
      /// [守護]体力25%以下
      /// </summary>
      GarrisonHPRate25 = 1 << 8,
      /// <summary>
      /// [防御]体力50%以下
      /// </summary>
      DefencedBuildingHPRate50 = 1 << 9,
      /// <summary>
      /// [防御]体力25%以下
      /// </summary>
      DefencedBuildingHPRate25 = 1 << 10,
      /// <summary>
      /// [目標]体力50%以下
      /// </summary>
      TargetBuildingHPRate50 = 1 << 11,
      /// <summary>
      /// [目標]体力25%以下
      /// </summary>
      TargetBuildingHPRate25 = 1 << 12,
      /// <summary>
      /// [防御]残り1棟
      /// </summary>
      DefencedBuildingLastOne = 1 << 13,
      /// <summary>
      /// [防御]残り1体
      /// </summary>
      DefencedHeroLastOne = 1 << 14,
      /// <summary>
      /// リスポーン可能
      /// </summary>
      Respawn = 1 << 15,
    }

    public struct LogInfo
    {
      public BattleBasicModel TargetModel;
      public LogType Type;
      public string Message;
      public UILabelAOE.FontColorType FontColor;
      public string BgGraphic;
      public bool IsSpecialEffect;
      
      public LogInfo(BattleBasicModel targetModel, LogType type, string message, UILabelAOE.FontColorType fontColor, string bgGraphic)
      {
        TargetModel = targetModel;
        Type = type;
        Message = message;
        FontColor = fontColor;
        BgGraphic = bgGraphic;
        // True only for the positive destroy background, which GetBackgroundGraphic gives when an
        // enemy-side hero, building or weapon is destroyed.
        IsSpecialEffect = BgGraphic == BgSpritePositiveDestroy;
      }
    }

    #region constField
    private const string BgSpritePositive = "bg-battle-log-posi";
    private const string BgSpriteNegative = "bg-battle-log-nega";
    private const string BgSpritePositiveDestroy = "bg-battle-log-posi-destroy";
    private const string BgSpriteNegativeDestroy = "bg-battle-log-nega-destroy";
    private const string BgSpritePositiveHalf = "bg-battle-log-posi-half";
    private const string BgSpriteNegativeHalf = "bg-battle-log-nega-half";
    #endregion

    #region property
    public static BattleLogModel Instance
    {
      get;
      private set;
    }

    public int LogCount
    {
      get
      {
        return logQueue.Count;
      }
    }
    #endregion
    #region field
    private Queue<LogInfo> logQueue;
    #endregion

    /// <summary>
    /// Private, so instances exist only through Initialize.
    /// </summary>
    private BattleLogModel()
    {
      logQueue = new Queue<LogInfo>();
    }

    #region publicMethod
    /// <summary>
    /// コンポーネントの初期化
    /// </summary>
    public static void Initialize()
    {
      // Replacing the instance discards any entries still queued.
      Instance = new BattleLogModel();
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public static void OnDestroy()
    {
      // Reads Instance directly, so Initialize must have run first. The instance itself is kept.
      Instance.logQueue.Clear();
    }

    /// <summary>
    /// ログをデキューする
    /// </summary>
    public LogInfo Dequeue()
    {
      // Queue.Dequeue throws InvalidOperationException when the queue is empty, so check LogCount
      // first.
      return logQueue.Dequeue();
    }

    /// <summary>
    /// ログ追加
    /// </summary>
    /// <param name="model">対象モデル</param>
    /// <param name="type">ログ種別</param>
    public void AddLog(BattleBasicModel model, LogType type, int? value = null)
    {
      // A null model is treated as the enemy side for both the message and the background.
      bool isPlayer = false;
      if(model != null)
      {
        isPlayer = model.IsPlayerGroup();
      }
      var bg = GetBackgroundGraphic(isPlayer, type);
      // The font colour is always Default. IsSpecialEffect follows from the chosen background.
      logQueue.Enqueue(new LogInfo(model, type, GetLogMessage(type, isPlayer, value), UILabelAOE.FontColorType.Default, bg));
    }
#endregion

    #region privateMethod
    /// <summary>
    /// ログメッセージを取得
    /// </summary>
    /// <param name="type">ログ種別</param>
    /// <param name="isPlayer">プレイヤー側か</param>
    /// <returns></returns>
    private string GetLogMessage(LogType type, bool isPlayer, int? value)
    {
      // Types without a case, such as None, keep the empty key and yield an empty message.
      string dicKey = string.Empty;
      switch(type)
      {
      case LogType.Sortie:
        dicKey = isPlayer ? "BATTLE_LOG_DEPARTURE_MY_HERO" : "BATTLE_LOG_DEPARTURE_EN_HERO";
        break;

      case LogType.HeroDestroy:
        dicKey = isPlayer ? "BATTLE_LOG_ESCAPE_MY_HERO" : "BATTLE_LOG_ESCAPE_EN_HERO";
        break;

      case LogType.BuildComplete:
        dicKey = isPlayer ? "BATTLE_LOG_COMPLETE_MY_BUILDING" : "BATTLE_LOG_COMPLETE_EN_BUILDING";
        break;

      case LogType.BuildingDestroy:
        dicKey = isPlayer ? "BATTLE_LOG_BROKEN_MY_BUILDING" : "BATTLE_LOG_BROKEN_EN_BUILDING";
        break;

      case LogType.WeaponSortie:
        dicKey = isPlayer ? "BATTLE_LOG_DEPARTURE_MY_SIEGE" : "BATTLE_LOG_DEPARTURE_EN_SIEGE";
        break;

      case LogType.WeaponDestroy:
        dicKey = isPlayer ? "BATTLE_LOG_BROKEN_MY_SIEGE" : "BATTLE_LOG_BROKEN_EN_SIEGE";
        break;

      case LogType.GarrisonHPRate50:
      case LogType.GarrisonHPRate25:
        dicKey = isPlayer ? "BATTLE_LOG_DYING_MY_GARRISON" : "BATTLE_LOG_DYING_EN_GARRISON";
        break;

      case LogType.DefencedBuildingHPRate50:
      case LogType.DefencedBuildingHPRate25:
        // These cases and the ones below ignore isPlayer and always use a single key.
        dicKey = "BATTLE_LOG_DYING_MY_DEFENSE_TARGET";
        break;

      case LogType.TargetBuildingHPRate50:
      case LogType.TargetBuildingHPRate25:
        dicKey = "BATTLE_LOG_DYING_EN_DEFENSE_TARGET";
        break;

      case LogType.DefencedBuildingLastOne:
        dicKey = "BATTLE_LOG_LAST_ONE_MY_DEFENSE_TARGET";
        break;

      case LogType.DefencedHeroLastOne:
        dicKey = "BATTLE_LOG_LAST_ONE_MY_ARMY";
        break;
      case LogType.Respawn:
        dicKey = "BATTLE_LOG_READY_MY_ARMY";
        break;
      }

      string logMsg = string.Empty;
      if(!string.IsNullOrEmpty(dicKey))
      {
        logMsg = DMUtility.GetDicMappedString(dicKey);
      }

      // A value fills the {0}-style placeholders of the mapped string through string.Format.
      // Without a value the string is returned unformatted.
      if(value.HasValue)
      {
        logMsg = string.Format(logMsg, value.Value);
      }
      return logMsg;
    }

    /// <summary>
    /// ログの背景画像を取得
    /// </summary>
    /// <param name="isPlayer">プレイヤー側か</param>
    /// <param name="type">ログ種別</param>
    /// <returns></returns>
    private string GetBackgroundGraphic(bool isPlayer, LogType type)
    {
      switch(type)
      {
      // Sortie and build events use the positive background for the player's side and the negative
      // one for the enemy. Destroy events are the reverse.
      case LogType.Sortie:
        return isPlayer ? BgSpritePositive : BgSpriteNegative;

      case LogType.HeroDestroy:
        return isPlayer ? BgSpriteNegativeDestroy : BgSpritePositiveDestroy;

      case LogType.BuildComplete:
        return isPlayer ? BgSpritePositive : BgSpriteNegative;

      case LogType.BuildingDestroy:
        return isPlayer ? BgSpriteNegativeDestroy : BgSpritePositiveDestroy;

      case LogType.WeaponSortie:
        return isPlayer ? BgSpritePositive : BgSpriteNegative;

      case LogType.WeaponDestroy:
        return isPlayer ? BgSpriteNegativeDestroy : BgSpritePositiveDestroy;

      case LogType.GarrisonHPRate50:
      case LogType.GarrisonHPRate25:
        return isPlayer ? BgSpriteNegativeHalf : BgSpritePositiveHalf;

      case LogType.DefencedBuildingHPRate50:
      case LogType.DefencedBuildingHPRate25:
        return BgSpriteNegativeHalf;

      case LogType.TargetBuildingHPRate50:
      case LogType.TargetBuildingHPRate25:
        return BgSpritePositiveHalf;

      case LogType.DefencedBuildingLastOne:
        return BgSpriteNegativeHalf;

      case LogType.DefencedHeroLastOne:
        return BgSpriteNegativeHalf;
      case LogType.Respawn:
        return BgSpritePositive;
      }
      // Types without a case, including None, get no background.
      return string.Empty;
    }
#endregion
  }
}
