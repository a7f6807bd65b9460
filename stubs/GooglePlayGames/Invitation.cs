// Stand-in for the Google Play Games plugin's multiplayer Invitation: the invitation a handler is given (none arrive here).
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}
