using UnityEngine;

namespace Battle
{
    /// <summary>
    /// The battle map's weather and falling effect (petals, leaves), set from the selected map and
    /// paused with the battle.
    /// </summary>
    public class AmbientEffectManager : MonoBehaviour
    {
        public enum WeatherType
        {
            Normal,
            Cloudy,
            Rainy
        }

        public enum FallType
        {
            None,
            Sakura,
            Leaf
        }

        private static AmbientEffectManager instance;

        public WeatherType weather;

        public FallType fallType;

        public bool IsPaused { get; private set; }

        public static AmbientEffectManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("AmbientEffectManager").AddComponent<AmbientEffectManager>();
                }
                return instance;
            }
        }

        public void Pause()
        {
            IsPaused = true;
        }

        public void Resume()
        {
            IsPaused = false;
        }
    }
}
