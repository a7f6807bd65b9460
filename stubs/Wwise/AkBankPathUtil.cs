// Stand-in for Wwise's AkBankPathUtil: where the sound banks that the game downloads are stored.
using System.IO;
using UnityEngine;

public static class AkBankPathUtil
{
    public static string GetPlatformStoragePath()
    {
        return Path.Combine(Application.persistentDataPath, "Audio");
    }
}
