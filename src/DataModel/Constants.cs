namespace DataModel
{
    /// <summary>
    /// Fixed numbers of the data model; times are in seconds.
    /// </summary>
    public static class Constants
    {
        public const int DECK_MEMBER_COUNT = 5;
        public const long AUTOSAVE_DELAY = 5;
        public const long AUTOSAVE_PERIOD = 30;
        public const long CHANGE_CIVILIZATION_TIME = 24 * 60 * 60;
        public const int ITEM_COUNT_CAP = 999;
        public const int OWING_MONEY_CAP = 999999;
        public const int OWING_SOCIAL_POINT_CAP = 999999;
    }
}
