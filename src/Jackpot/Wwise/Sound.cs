/*
 * Wraps the Wwise sound engine behind one lazily created instance. Playing background music or an
 * effect first asks the delegate given to Initialize which banks the event needs and loads any not
 * yet loaded, then posts the event. Banks are tracked by name in separate music and effect tables,
 * so the engine is asked to unload only names this class loaded itself. The volumes, the current
 * music and the names of playing effects are kept as state here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jackpot.Wwise
{
    /// <summary>
    /// The sound engine as the game uses it: events posted for background music, effects and voices, with the
    /// banks that hold each event loaded first (the delegate given to Initialize names them), and the volumes.
    /// </summary>
    public class Sound
    {
        /// <summary>Names the banks that hold the event.</summary>
        public delegate ICollection<string> BankListResoponseDelegate(string eventName);

        private static Sound instance;

        private BankListResoponseDelegate bankList;
        /// <summary>
        /// Maps each bank name to the id the engine returned; a name is present only after a
        /// successful load.
        /// </summary>
        private readonly Dictionary<string, uint> bgmBanks = new Dictionary<string, uint>();
        private readonly Dictionary<string, uint> seBanks = new Dictionary<string, uint>();
        private readonly HashSet<string> playingSE = new HashSet<string>();

        public static Sound Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Sound();
                }
                return instance;
            }
        }

        private string CurrentBGM { get; set; }
        private bool IsBGMPaused { get; set; }
        private float BGMVolume { get; set; }
        private float SEVolume { get; set; }
        private float VoiceVolume { get; set; }

        private Sound()
        {
            // Volumes start at full, 1.
            BGMVolume = 1f;
            SEVolume = 1f;
            VoiceVolume = 1f;
        }

        public void Initialize(BankListResoponseDelegate bankList)
        {
            this.bankList = bankList;
        }

        public void SetBGMVolume(float volume)
        {
            BGMVolume = volume;
        }

        public void SetSEVolume(float volume)
        {
            SEVolume = volume;
        }

        public void SetVoiceVolume(float volume)
        {
            VoiceVolume = volume;
        }

        public void PlayBGM(string eventName, GameObject target)
        {
            LoadBanksOf(eventName, bgmBanks);
            CurrentBGM = eventName;
            IsBGMPaused = false;
            AkSoundEngine.PostEvent(eventName, target);
        }

        public void StopBGM()
        {
            CurrentBGM = null;
            IsBGMPaused = false;
        }

        public void PauseBGM()
        {
            // The pause flag is raised only while a music event is current; with none it stays
            // false.
            IsBGMPaused = CurrentBGM != null;
        }

        public void ResumeBGM()
        {
            IsBGMPaused = false;
        }

        public void PreloadBGM(string bankName)
        {
            Load(bankName, bgmBanks);
        }

        public void UnloadBGM(string bankName)
        {
            Unload(bankName, bgmBanks);
        }

        public void UnloadBGMList()
        {
            UnloadAll(bgmBanks);
        }

        public void PlaySE(string eventName, GameObject target)
        {
            LoadBanksOf(eventName, seBanks);
            // playingSE is a HashSet, so posting the same effect twice keeps one entry, and one
            // StopSE clears it.
            playingSE.Add(eventName);
            AkSoundEngine.PostEvent(eventName, target);
        }

        public void StopSE(string eventName)
        {
            playingSE.Remove(eventName);
        }

        public void PreloadSE(string bankName)
        {
            Load(bankName, seBanks);
        }

        public void UnloadSE(string bankName)
        {
            Unload(bankName, seBanks);
        }

        public void UnloadSEList()
        {
            UnloadAll(seBanks);
        }

        public void StopAllEvent()
        {
            AkSoundEngine.StopAll();
            playingSE.Clear();
            CurrentBGM = null;
        }

        public void UnloadAllBank()
        {
            UnloadAll(bgmBanks);
            UnloadAll(seBanks);
        }

        private void LoadBanksOf(string eventName, Dictionary<string, uint> banks)
        {
            // Before Initialize, or when the delegate names no banks, the event is still posted
            // but no bank is loaded for it.
            if (bankList == null)
            {
                return;
            }
            ICollection<string> names = bankList(eventName);
            if (names == null)
            {
                return;
            }
            foreach (string name in names)
            {
                Load(name, banks);
            }
        }

        private static void Load(string bankName, Dictionary<string, uint> banks)
        {
            // A bank already in the table is not loaded again, so repeated plays cost one lookup.
            if (banks.ContainsKey(bankName))
            {
                return;
            }
            uint bankId;
            // A failed load is not recorded, so the next play of an event in that bank tries
            // again.
            if (AkSoundEngine.LoadBank(bankName, -1, out bankId) == AKRESULT.AK_Success)
            {
                banks.Add(bankName, bankId);
            }
        }

        private static void Unload(string bankName, Dictionary<string, uint> banks)
        {
            // The engine is told to unload only when the name was in this table, so an unknown or
            // already unloaded name does nothing.
            if (banks.Remove(bankName))
            {
                AkSoundEngine.UnloadBank(bankName, System.IntPtr.Zero);
            }
        }

        private static void UnloadAll(Dictionary<string, uint> banks)
        {
            // Unload removes entries from the dictionary, so the keys are copied first; removing
            // while enumerating the live keys would throw.
            foreach (string name in new List<string>(banks.Keys))
            {
                Unload(name, banks);
            }
        }
    }
}
