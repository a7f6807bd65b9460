// Stand-in for the Unity engine: the application (scene loading, paths, platform, log callback).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback logCallback;
        static string dataPath;
        static RuntimePlatform? player;

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>A folder kept between runs (the host may set it before the first scene).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Client");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            internal set { dataPath = value; }
        }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        /// <summary>The player the game runs as: the host may name it before the first scene, else the host's system.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                if (player.HasValue)
                {
                    return player.Value;
                }
                switch (Environment.OSVersion.Platform)
                {
                    case PlatformID.Win32NT:
                        return RuntimePlatform.WindowsPlayer;
                    case PlatformID.MacOSX:
                        return RuntimePlatform.OSXPlayer;
                    default:
                        return RuntimePlatform.LinuxPlayer;
                }
            }
            internal set { player = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ja":
                        return SystemLanguage.Japanese;
                    case "zh":
                        return SystemLanguage.Chinese;
                    case "ko":
                        return SystemLanguage.Korean;
                    default:
                        return SystemLanguage.English;
                }
            }
        }

        public static string loadedLevelName
        {
            get { return Runtime.LoadedLevelName; }
        }

        public static int loadedLevel
        {
            get { return Runtime.LoadedLevel; }
        }

        /// <summary>Loads a scene at the end of this frame: the objects not kept by DontDestroyOnLoad go.</summary>
        public static void LoadLevel(string name)
        {
            Runtime.RequestLoad(name, -1);
        }

        public static void LoadLevel(int index)
        {
            Runtime.RequestLoad(null, index);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Runtime.RequestLoad(name, -1);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return Runtime.RequestLoad(null, index);
        }

        /// <summary>No browser here: the address is written to the log.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>No rendering: the screenshot is a blank image (a PNG of one black pixel), written where it is asked for.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
        }

        public static void Quit()
        {
            Runtime.QuitRequested = true;
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            logCallback = handler;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var handler = logCallback;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }
    }
}
