// Stand-in for the Jackpot library's platform game service (sign-in, cloud shared data, achievements): it signs in to no
// real service. Where PLATFORM_GAME_ACCOUNT names an account, Authenticate signs in as that account, whose cloud shared data
// is a file of it in the folder that PLATFORM_GAME_FOLDER names (the system's temporary folder where it names none), so
// devices signed in to one account share it; without an account it is never signed in. An achievement is reported (its
// unlock logged) only while signed in.
using System;
using System.Collections.Generic;
using System.IO;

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
        Action onSuccessAuth;
        Action<GameServiceError> onFailureAuth;
        readonly string account = Environment.GetEnvironmentVariable("PLATFORM_GAME_ACCOUNT");
        bool signedIn;

        public static PlatformGameService Instance
        {
            get { return instance; }
        }

        public void Initialize(Action onSuccessAuth, Action<GameServiceError> onFailureAuth, bool enableSavedGames, bool debugLog)
        {
            this.onSuccessAuth = onSuccessAuth;
            this.onFailureAuth = onFailureAuth;
        }

        public bool IsSignedIn()
        {
            return signedIn;
        }

        public void Authenticate()
        {
            signedIn = !string.IsNullOrEmpty(account);
            if (signedIn)
            {
                if (onSuccessAuth != null)
                {
                    onSuccessAuth();
                }
            }
            else if (onFailureAuth != null)
            {
                onFailureAuth(GameServiceError.NotSignedIn());
            }
        }

        public string PlayerIdentifier()
        {
            return signedIn ? account : null;
        }

        /// <summary>The shared data saved under the key in the account's file; empty where none was saved yet.</summary>
        public void LoadSharedData(string key, Action<GameServiceSharedData> onSuccess, Action<GameServiceError> onFailure)
        {
            if (!signedIn)
            {
                onFailure(GameServiceError.NotSignedIn());
                return;
            }
            var folder = Environment.GetEnvironmentVariable("PLATFORM_GAME_FOLDER");
            var data = new GameServiceSharedData { Path = System.IO.Path.Combine(string.IsNullOrEmpty(folder) ? System.IO.Path.GetTempPath() : folder, account + "." + key) };
            if (File.Exists(data.Path))
            {
                foreach (var line in File.ReadAllLines(data.Path))
                {
                    int at = line.IndexOf('=');
                    data.Dictionary[line.Substring(0, at)] = line.Substring(at + 1);
                }
            }
            onSuccess(data);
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

        internal string Path { get; set; }

        /// <summary>Writes the entries to the account's file, one "key=value" a line.</summary>
        public void Save(Action onSuccess, Action<GameServiceError> onFailure)
        {
            if (Path == null)
            {
                onFailure(GameServiceError.NotSignedIn());
                return;
            }
            var lines = new List<string>();
            foreach (var entry in Dictionary)
            {
                lines.Add(entry.Key + "=" + entry.Value);
            }
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            File.WriteAllLines(Path, lines);
            onSuccess();
        }
    }

    public class ReportAchievementContext
    {
        Action onSuccess;
        Action<GameServiceError> onFailure;
        string achievementId;

        ReportAchievementContext()
        {
        }

        public static ReportAchievementContext CreateUnlockContext(string achievementId)
        {
            return new ReportAchievementContext { achievementId = achievementId };
        }

        public ReportAchievementContext OnSuccessReport(Action callback)
        {
            onSuccess = callback;
            return this;
        }

        public ReportAchievementContext OnFailureReport(Action<GameServiceError> callback)
        {
            onFailure = callback;
            return this;
        }

        public void Execute()
        {
            if (PlatformGameService.Instance.IsSignedIn())
            {
                Logger.Get<PlatformGameService>().Debug("achievement unlocked: " + achievementId + " for " + PlatformGameService.Instance.PlayerIdentifier());
                if (onSuccess != null)
                {
                    onSuccess();
                }
            }
            else if (onFailure != null)
            {
                onFailure(GameServiceError.NotSignedIn());
            }
        }
    }
}
