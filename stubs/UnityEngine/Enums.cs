// Stand-in for the Unity engine: small enumerations of platform, language and settings values.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WP8Player = 20
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Japanese = 22,
        Korean = 23
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1
    }

    public enum LightShadows
    {
        None = 0,
        Soft = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0
    }

    public enum CameraClearFlags
    {
        Nothing = 4
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput = 2
    }

    public enum FullScreenMovieScalingMode
    {
        AspectFit = 1
    }

    /// <summary>
    /// Unity's Stationary (2) has no member here; a finger the host leaves in place keeps whatever
    /// phase it last set.
    /// </summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>Values for Screen.sleepTimeout.</summary>
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
