/*
 * Numbers the two data-link services 1 and 2; zero is not a member.
 */
namespace Sisters
{
    public enum DataLinkServiceType
    {
        game_center = 1,
        google_play = 2
    }
}
