/*
 * Answers from Unity's Application which platform is running, so callers can branch for the
 * editor, iOS or Android.
 */
using UnityEngine;

namespace Jackpot
{
    /// <summary>
    /// The platform the game runs on.
    /// </summary>
    public static class Platform
    {
        public static bool IsEditor()
        {
            return Application.isEditor;
        }

        public static bool IsIos()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer;
        }

        public static bool IsAndroid()
        {
            return Application.platform == RuntimePlatform.Android;
        }
    }
}
