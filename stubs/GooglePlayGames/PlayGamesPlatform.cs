// Stand-in for the Google Play Games plugin's PlayGamesPlatform: a sign-in service that is never signed in.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        public void SignOut()
        {
        }
    }
}
