// Stand-in for Wwise's AkSoundEngine: a silent sound device that records the banks loaded, the events posted and the parameters set.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    /// <summary>Banks loaded and not yet unloaded, by name, with the id each was given.</summary>
    public static readonly Dictionary<string, uint> LoadedBanks = new Dictionary<string, uint>();

    /// <summary>Every event posted, in order, with the object it was posted on.</summary>
    public static readonly List<KeyValuePair<string, GameObject>> PostedEvents = new List<KeyValuePair<string, GameObject>>();

    /// <summary>The last value set for each game parameter.</summary>
    public static readonly Dictionary<string, float> RTPCValues = new Dictionary<string, float>();

    private static uint nextId = 1;

    public static AKRESULT LoadBank(string bankName, int memPoolId, out uint bankId)
    {
        if (!LoadedBanks.TryGetValue(bankName, out bankId))
        {
            bankId = nextId++;
            LoadedBanks.Add(bankName, bankId);
        }
        return AKRESULT.AK_Success;
    }

    public static AKRESULT UnloadBank(string bankName, IntPtr inMemoryBankPtr)
    {
        return LoadedBanks.Remove(bankName) ? AKRESULT.AK_Success : AKRESULT.AK_Fail;
    }

    /// <summary>Records the event and returns its playing id (never 0, which means failure).</summary>
    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        PostedEvents.Add(new KeyValuePair<string, GameObject>(eventName, gameObject));
        return nextId++;
    }

    public static void StopAll()
    {
    }

    public static AKRESULT SetRTPCValue(string name, float value)
    {
        RTPCValues[name] = value;
        return AKRESULT.AK_Success;
    }
}
