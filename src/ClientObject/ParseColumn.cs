namespace ClientObject
{
  /// <summary>
  /// parse Item column
  /// </summary>
  public enum ParseColumn
  {
    // システム通知（メンテナンスなど）
    isPushNotificationEnabled,

    // AP回復
    isPushApRefreshEnabled,

    // お知らせ
    isPushNewsEnabled,

    // イベント開始
    isPushEventStartEnabled,

    // イベント終了
    isPushEventEndEnabled,

    // メンテナンス
    isPushMaintenanceEnabled,

    // 言語設定
    languageCode
  }
}
