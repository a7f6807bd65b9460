/// <summary>
/// The order in which town events are shown: news and bonuses of the login first, then what
/// happened to the town, then counts and requests.
/// </summary>
public enum CityEventPriority
{
    LoginNews,
    LoginBonus,
    MaintenanceNotification,
    DataTransfer,
    BattleResult,
    BattleRob,
    AgeEvolve,
    Civilization,
    Objective,
    ObjectiveCount,
    RewardCount,
    InformationCount,
    Review,
    Sns,
    Navitext,
}
