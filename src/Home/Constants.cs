namespace Home
{
    /// <summary>
    /// Fixed numbers of the home: the town is CITY_SIZE_X by CITY_SIZE_Y tiles of 10 world units (the 240 by 240
    /// units that the home's path grid covers).
    /// </summary>
    public static class Constants
    {
        public const int CITY_SIZE_X = 24;
        public const int CITY_SIZE_Y = 24;
    }
}
