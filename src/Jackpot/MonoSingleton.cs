using UnityEngine;

namespace Jackpot
{
    /// <summary>
    /// A component of which one instance lives for the whole run: Instance finds it or creates it
    /// on a game object of its own that survives scene loads.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    var found = FindObjectOfType(typeof(T)) as T;
                    if (found == null)
                    {
                        found = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    found.Setup();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            Setup();
        }

        protected virtual void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>
        /// Called once, when the instance is taken up; false discards it.
        /// </summary>
        protected virtual bool OnInitialize()
        {
            return true;
        }

        void Setup()
        {
            if (instance == this)
            {
                return;
            }
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
            instance = (T)this;
            DontDestroyOnLoad(gameObject);
            if (!OnInitialize())
            {
                instance = null;
                Destroy(gameObject);
            }
        }
    }
}
