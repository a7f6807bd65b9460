using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Daughters
{
    /// <summary>
    /// The game's access to its resources: load requests (now or over the next frames), the assets they load and
    /// the pools of spawned copies, kept by life time and by category. The work is done by ResourceManagerImpl.
    /// </summary>
    public class ResourceManager
    {
        protected ResourceManager()
        {
        }

        private static ResourceManagerImpl Impl
        {
            get
            {
                EnsureCreation();
                return ResourceManagerImpl.Instance;
            }
        }

        /// <summary>Makes the manager's object if there is none yet; it lives across scenes.</summary>
        public static void EnsureCreation()
        {
            if (ResourceManagerImpl.Instance == null)
            {
                var go = new GameObject("ResourceManager");
                UnityEngine.Object.DontDestroyOnLoad(go);
                go.AddComponent<ResourceManagerImpl>();
            }
        }

        public static void AddLoadRequest(string path)
        {
            AddLoadRequest(path, PriorityEnum.Asynchronous);
        }

        public static void AddLoadRequest(string path, PriorityEnum priority)
        {
            AddLoadRequest(path, priority, LifeTimeEnum.OnLevelChange);
        }

        public static void AddLoadRequest(string pathName, PriorityEnum priority, LifeTimeEnum spawnLifeTime, Action<Type, string> completed = null)
        {
            Impl.Request(new[] { pathName }, typeof(UnityEngine.Object), priority, spawnLifeTime, completed);
        }

        public static void AddLoadRequest(IEnumerable<string> paths, PriorityEnum priority, LifeTimeEnum lifeTime, Action<Type, string> callback = null)
        {
            Impl.Request(paths, typeof(UnityEngine.Object), priority, lifeTime, callback);
        }

        public static void AddLoadRequest<T>(string path, PriorityEnum priority = PriorityEnum.Asynchronous, LifeTimeEnum lifeTime = LifeTimeEnum.OnLevelChange, Action<Type, string> callback = null) where T : UnityEngine.Object
        {
            Impl.Request(new[] { path }, typeof(T), priority, lifeTime, callback);
        }

        public static void AddLoadRequest<T>(IEnumerable<string> paths, PriorityEnum priority, LifeTimeEnum lifeTime, Action<Type, string> callback = null) where T : UnityEngine.Object
        {
            Impl.Request(paths, typeof(T), priority, lifeTime, callback);
        }

        /// <summary>True when the resource is loaded.</summary>
        public static bool Contains(string path)
        {
            return Impl.Contains(path);
        }

        /// <summary>When the resource is loaded, keeps it for its holder and answers true; else false.</summary>
        public static bool ReserveIfContains(string path, Type type = null)
        {
            return Impl.ReserveIfContains(path, type);
        }

        /// <summary>The loaded asset (loaded now if it is not yet), counted for the category.</summary>
        public static T Get<T>(string path, CategoryEnum category = CategoryEnum.Default) where T : UnityEngine.Object
        {
            return (T)Impl.Get(path, typeof(T), category);
        }

        /// <summary>A copy of the prefab, from the pool when one was given back, under the parent.</summary>
        public static GameObject Spawn(string path, Transform parent = null, CategoryEnum daughter = CategoryEnum.Default, bool active = true)
        {
            return Impl.Spawn(path, parent, daughter, active);
        }

        /// <summary>Gives a spawned copy back to its pool; any other object is destroyed.</summary>
        public static void Unspawn(GameObject obj)
        {
            Impl.Unspawn(obj);
        }

        /// <summary>True for an object that Spawn made (out or back in its pool).</summary>
        public static bool IsPoolManaged(GameObject obj)
        {
            return Impl.IsPoolManaged(obj);
        }

        /// <summary>True for an object that Spawn made and that is not given back yet.</summary>
        public static bool IsContainsUsed(GameObject obj)
        {
            return Impl.IsUsed(obj);
        }

        /// <summary>Frees what was loaded for a life time up to the one given, and the copies of it.</summary>
        public static void KillByLifetime(LifeTimeEnum lifeTime)
        {
            Impl.KillByLifetime(lifeTime);
        }

        /// <summary>Frees the copies spawned for the categories that are no longer in use, and what only they used.</summary>
        public static void KillByCategory(CategoryEnum category)
        {
            Impl.KillByCategory(category);
        }

        /// <summary>Destroys the copies waiting in the pools.</summary>
        public static void CleanupPool()
        {
            Impl.CleanupPool();
        }

        /// <summary>Opens the asset bundles and keeps them for the life time; the callback gets each name.</summary>
        public static void CacheAssetBundle(IEnumerable<string> bundleNames, LifeTimeEnum lifeTime, Action<Type, string> callback)
        {
            Impl.CacheAssetBundle(bundleNames, lifeTime, CategoryEnum.Default, callback);
        }

        public static void CacheAssetBundle(IEnumerable<string> bundleNames, CategoryEnum category, Action<Type, string> callback)
        {
            Impl.CacheAssetBundle(bundleNames, LifeTimeEnum.OnLevelChange, category, callback);
        }

        /// <summary>The files of the list that are not downloaded yet.</summary>
        public static ICollection<string> CleanupDownloadList(IEnumerable<string> fileNames)
        {
            return Impl.CleanupDownloadList(fileNames);
        }

        /// <summary>
        /// Downloads the asset bundle files; the callback gets the speed (bytes a second), the bytes done and in all,
        /// the files done and the files that failed, after each file and at the end.
        /// </summary>
        public static void DownloadAssetBundles(ICollection<string> fileNames, Action<long, long, long, long, long> progress)
        {
            Impl.DownloadAssetBundles(fileNames, progress);
        }

        public static Coroutine LaunchCoroutine(IEnumerator routine)
        {
            return Impl.StartCoroutine(routine);
        }
    }
}
