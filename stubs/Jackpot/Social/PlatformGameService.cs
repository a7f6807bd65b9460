// Stand-in for the Jackpot library's platform game service (sign-in, cloud shared data, achievements): never signed in.
using System;
using System.Collections.Generic;

namespace Jackpot.Social.GameService
{
    public class GameServiceError
    {
        public GameServiceError(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }

        internal static GameServiceError NotSignedIn()
        {
            return new GameServiceError("not signed in");
        }
    }

    public class PlatformGameService
    {
        static readonly PlatformGameService instance = new PlatformGameService();
        Action<GameServiceError> onFailureAuth;

        public static PlatformGameService Instance
        {
            get { return instance; }
        }

        public void Initialize(Action onSuccessAuth, Action<GameServiceError> onFailureAuth, bool enableSavedGames, bool debugLog)
        {
            this.onFailureAuth = onFailureAuth;
        }

        public bool IsSignedIn()
        {
            return false;
        }

        public void Authenticate()
        {
            if (onFailureAuth != null)
            {
                onFailureAuth(GameServiceError.NotSignedIn());
            }
        }

        public string PlayerIdentifier()
        {
            return null;
        }

        public void LoadSharedData(string key, Action<GameServiceSharedData> onSuccess, Action<GameServiceError> onFailure)
        {
            onFailure(GameServiceError.NotSignedIn());
        }

        public void ShowAchievements()
        {
        }
    }

    public class GameServiceSharedData
    {
        public GameServiceSharedData()
        {
            Dictionary = new Dictionary<string, object>();
        }

        public Dictionary<string, object> Dictionary { get; private set; }

        public void Save(Action onSuccess, Action<GameServiceError> onFailure)
        {
            onFailure(GameServiceError.NotSignedIn());
        }
    }

    public class ReportAchievementContext
    {
        Action<GameServiceError> onFailure;

        ReportAchievementContext()
        {
        }

        public static ReportAchievementContext CreateUnlockContext(string achievementId)
        {
            return new ReportAchievementContext();
        }

        public ReportAchievementContext OnSuccessReport(Action callback)
        {
            return this;
        }

        public ReportAchievementContext OnFailureReport(Action<GameServiceError> callback)
        {
            onFailure = callback;
            return this;
        }

        public void Execute()
        {
            if (onFailure != null)
            {
                onFailure(GameServiceError.NotSignedIn());
            }
        }
    }
}
