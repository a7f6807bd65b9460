using UnityEngine;

namespace Jackpot
{
    /// <summary>
    /// A component of which there is one: the first use of Instance makes its object, which lives across scenes.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(T)) as T;
                    if (instance == null)
                    {
                        var go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        instance = go.AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        void Awake()
        {
            if (instance == null)
            {
                instance = (T)this;
            }
            OnInitialize();
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>Called once the component wakes; true when it is ready.</summary>
        protected virtual bool OnInitialize()
        {
            return true;
        }
    }
}
