/*
 * Serves asset loads from Resources or from asset bundle files and caches each loaded asset in an
 * entry per path, keyed by the type asked for. A Synchronous request is served at once; others
 * wait in a queue that Update drains, up to eight per frame. Entries and open bundles carry a life
 * time that is raised and never lowered, plus category flags; KillByLifetime and KillByCategory
 * remove them together with the copies made from them. Spawn and Unspawn move prefab copies
 * between use and a per-path stack under an inactive root. A coroutine downloads bundle files into
 * the persistent data folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Daughters
{
    /// <summary>
    /// The resource manager's object: loads assets from Resources or from asset bundles (a path "file.unity3d|asset"),
    /// Synchronous requests at once and Asynchronous ones over the next frames, and keeps the pools of spawned copies.
    /// </summary>
    public class ResourceManagerImpl : MonoBehaviour
    {
        /// <summary>The asset bundles download into this folder of the persistent data path.</summary>
        public const string BundleFolder = "ab";

        /// <summary>Asynchronous requests served in one frame.</summary>
        private const int LoadsPerFrame = 8;

        /// <summary>
        /// One entry per path holds the assets loaded for it, keyed by requested type. It also
        /// records the largest life time any request gave it and the categories that Get or Spawn
        /// added.
        /// </summary>
        private class Entry
        {
            public string Path;
            public LifeTimeEnum LifeTime;
            public CategoryEnum Categories;
            public bool Reserved;
            public readonly Dictionary<Type, UnityEngine.Object> Assets = new Dictionary<Type, UnityEngine.Object>();
        }

        /// <summary>
        /// A load waiting in the queue until Update serves it.
        /// </summary>
        private class LoadRequest
        {
            public string Path;
            public Type Type;
            public LifeTimeEnum LifeTime;
            public Action<Type, string> Callback;
        }

        /// <summary>
        /// The record for one spawned copy: its source path, the category of its latest Spawn, and
        /// whether it is out of the pool.
        /// </summary>
        private class Copy
        {
            public string Path;
            public CategoryEnum Category;
            public bool Used;
        }

        /// <summary>
        /// An open bundle, with the largest life time and the union of the categories from every
        /// OpenBundle call for it.
        /// </summary>
        private class CachedBundle
        {
            public AssetBundle Bundle;
            public LifeTimeEnum LifeTime;
            public CategoryEnum Category;
        }

        private readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
        private readonly Queue<LoadRequest> requests = new Queue<LoadRequest>();
        /// <summary>
        /// Every copy Spawn made, whether in use or pooled, until Forget or CleanupPool drops it.
        /// </summary>
        private readonly Dictionary<GameObject, Copy> copies = new Dictionary<GameObject, Copy>();
        /// <summary>
        /// Per path, the copies given back, with the latest on top.
        /// </summary>
        private readonly Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();
        /// <summary>
        /// Keyed by bundle file name, relative to BundleDirectory.
        /// </summary>
        private readonly Dictionary<string, CachedBundle> bundles = new Dictionary<string, CachedBundle>();
        private Transform poolRoot;

        public static ResourceManagerImpl Instance { get; private set; }

        /// <summary>Where an asset bundle file is downloaded from; BundleUrlManager sets it with the list of files.</summary>
        public static Func<string, string> BundleUrlOf { get; set; }

        /// <summary>True once the manager is up; the Cleanup scene checks it.</summary>
        public bool IsReady { get; private set; }

        public static string BundleDirectory
        {
            get { return System.IO.Path.Combine(Application.persistentDataPath, BundleFolder); }
        }

        /// <summary>
        /// Publishes the instance. Returned copies hang under an inactive child, so they are
        /// inactive in the hierarchy while their own active flag is left unchanged.
        /// </summary>
        void Awake()
        {
            Instance = this;
            var pool = new GameObject("Pool");
            pool.transform.parent = transform;
            pool.SetActive(false);
            poolRoot = pool.transform;
            IsReady = true;
        }

        void OnDestroy()
        {
            // Clears the static only if it still points here, so a second manager being destroyed
            // does not erase the live one.
            if (Instance == this)
            {
                Instance = null;
            }
            foreach (var cached in bundles.Values)
            {
                // Unload(true) also destroys the assets already loaded from each bundle.
                cached.Bundle.Unload(true);
            }
            bundles.Clear();
        }

        void Update()
        {
            // Requests are served in queue order. For example, 20 requests queued together finish
            // over three frames: 8, 8, then 4.
            for (int i = 0; i < LoadsPerFrame && requests.Count > 0; i++)
            {
                Serve(requests.Dequeue());
            }
        }

        #region loading

        public void Request(IEnumerable<string> paths, Type type, PriorityEnum priority, LifeTimeEnum lifeTime, Action<Type, string> callback)
        {
            // Each path becomes its own request, so the shared callback runs once per path.
            foreach (string path in paths)
            {
                var request = new LoadRequest { Path = path, Type = type, LifeTime = lifeTime, Callback = callback };
                if (priority == PriorityEnum.Synchronous)
                {
                    Serve(request);
                }
                else
                {
                    requests.Enqueue(request);
                }
            }
        }

        private void Serve(LoadRequest request)
        {
            Entry entry = Load(request.Path, request.Type);
            // The entry keeps the larger of the two life time values. An asset asked for with two
            // life times therefore survives until the longer one is killed.
            if (entry.LifeTime < request.LifeTime)
            {
                entry.LifeTime = request.LifeTime;
            }
            // The callback runs after the load even when no asset was found.
            if (request.Callback != null)
            {
                request.Callback(request.Type, request.Path);
            }
        }

        private Entry Load(string path, Type type)
        {
            Entry entry;
            if (!entries.TryGetValue(path, out entry))
            {
                // A new entry starts at Immediate. Serve raises that afterwards, but a path
                // reached only through Get or Spawn keeps it.
                entry = new Entry { Path = path, LifeTime = LifeTimeEnum.Immediate };
                entries.Add(path, entry);
            }
            // Loads only when no held asset fits the type. A null result is stored too, and
            // because Find skips nulls, the next request tries the load again.
            if (Find(entry, type) == null)
            {
                entry.Assets[type] = LoadAsset(path, type);
            }
            return entry;
        }

        /// <summary>
        /// First tries the asset stored under the exact type, then any stored asset that is an
        /// instance of it. For example, a GameObject stored under Object satisfies a later request
        /// for GameObject.
        /// </summary>
        private static UnityEngine.Object Find(Entry entry, Type type)
        {
            UnityEngine.Object asset;
            if (entry.Assets.TryGetValue(type, out asset) && asset != null)
            {
                return asset;
            }
            return entry.Assets.Values.FirstOrDefault(a => a != null && type.IsInstanceOfType(a));
        }

        private UnityEngine.Object LoadAsset(string path, Type type)
        {
            // For example, "units.unity3d|Archer" opens units.unity3d and loads Archer from it.
            int separator = path.IndexOf(Constants.separatorAssetBundle, StringComparison.Ordinal);
            // A request of no type takes the asset as it is stored (a prefab, a material...).
            bool anyType = type == typeof(UnityEngine.Object);
            if (separator >= 0)
            {
                // A bundle opened by a load always gets OnLevelChange and Default, whatever the
                // request's life time.
                AssetBundle bundle = OpenBundle(path.Substring(0, separator), LifeTimeEnum.OnLevelChange, CategoryEnum.Default);
                string name = path.Substring(separator + 1);
                return anyType ? bundle.Load(name) : bundle.Load(name, type);
            }
            if (path.EndsWith(Constants.extensionAssetBundle, StringComparison.Ordinal))
            {
                // A bundle asked for as a bundle is the bundle itself; otherwise its main asset.
                AssetBundle bundle = OpenBundle(path, LifeTimeEnum.OnLevelChange, CategoryEnum.Default);
                return type == typeof(AssetBundle) ? bundle : bundle.mainAsset;
            }
            return anyType ? Resources.Load(path) : Resources.Load(path, type);
        }

        /// <summary>
        /// Opens the file once and reuses it after that. Later calls only raise the life time and
        /// add category bits.
        /// </summary>
        private AssetBundle OpenBundle(string fileName, LifeTimeEnum lifeTime, CategoryEnum category)
        {
            CachedBundle cached;
            if (!bundles.TryGetValue(fileName, out cached))
            {
                cached = new CachedBundle
                {
                    Bundle = AssetBundle.CreateFromFile(System.IO.Path.Combine(BundleDirectory, fileName)),
                    LifeTime = lifeTime,
                    Category = category,
                };
                bundles.Add(fileName, cached);
            }
            else if (cached.LifeTime < lifeTime)
            {
                cached.LifeTime = lifeTime;
            }
            cached.Category |= category;
            return cached.Bundle;
        }

        /// <summary>True for a loaded asset, or an asset bundle that is open.</summary>
        public bool Contains(string path)
        {
            Entry entry;
            // Also true when the path is the file name of an open bundle, even with no entry for
            // it.
            return (entries.TryGetValue(path, out entry) && entry.Assets.Values.Any(a => a != null)) || bundles.ContainsKey(path);
        }

        public bool ReserveIfContains(string path, Type type)
        {
            Entry entry;
            // A null type accepts a stored asset of any type.
            if (!entries.TryGetValue(path, out entry) || Find(entry, type ?? typeof(UnityEngine.Object)) == null)
            {
                return false;
            }
            entry.Reserved = true;
            return true;
        }

        public UnityEngine.Object Get(string path, Type type, CategoryEnum category)
        {
            // Loads if needed and adds the category to the entry, so KillByCategory can free it
            // later. The result can be null when nothing was found.
            Entry entry = Load(path, type);
            entry.Categories |= category;
            return Find(entry, type);
        }

        public void CacheAssetBundle(IEnumerable<string> bundleNames, LifeTimeEnum lifeTime, CategoryEnum category, Action<Type, string> callback)
        {
            // The names are copied now, so later changes to the caller's collection do not reach
            // the coroutine.
            var names = bundleNames.ToList();
            StartCoroutine(OpenBundles(names, lifeTime, category, callback));
        }

        private IEnumerator OpenBundles(List<string> names, LifeTimeEnum lifeTime, CategoryEnum category, Action<Type, string> callback)
        {
            // Waits one frame, so no callback runs inside the caller's call. After that, all
            // bundles open within the same frame.
            yield return null;
            foreach (string name in names)
            {
                OpenBundle(name, lifeTime, category);
                if (callback != null)
                {
                    callback(typeof(AssetBundle), name);
                }
            }
        }

        #endregion

        #region pools

        public GameObject Spawn(string path, Transform parent, CategoryEnum category, bool active)
        {
            GameObject obj = null;
            Stack<GameObject> pool;
            if (pools.TryGetValue(path, out pool))
            {
                // A pooled copy destroyed elsewhere pops as null; the loop skips past such copies.
                while (obj == null && pool.Count > 0)
                {
                    obj = pool.Pop();
                }
            }
            if (obj == null)
            {
                var prefab = (GameObject)Get(path, typeof(GameObject), category);
                // The copy is made inactive, so that it wakes only once it is under its parent, and not at all when
                // it is asked for inactive.
                bool prefabActive = prefab.activeSelf;
                prefab.SetActive(false);
                obj = (GameObject)Instantiate(prefab);
                // The prefab's own active flag is restored right after copying, so the prefab
                // itself is left as it was.
                prefab.SetActive(prefabActive);
            }
            // A reused copy gets a fresh record carrying this call's category, and its path's
            // entry gains that category too.
            copies[obj] = new Copy { Path = path, Category = category, Used = true };
            entries[path].Categories |= category;
            obj.transform.parent = parent;
            // Position and scale are reset on every spawn, so a reused copy does not keep where it
            // was left.
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(active);
            obj.SendMessage("OnSpawn", null, SendMessageOptions.DontRequireReceiver);
            return obj;
        }

        public void Unspawn(GameObject obj)
        {
            // A null object is ignored, an object this class did not spawn is destroyed, and a
            // copy already back in its pool is left alone, so no copy is pushed twice.
            if (obj == null)
            {
                return;
            }
            Copy copy;
            if (!copies.TryGetValue(obj, out copy))
            {
                Destroy(obj);
                return;
            }
            if (!copy.Used)
            {
                return;
            }
            // OnUnspawn is sent before the copy moves under the inactive root.
            obj.SendMessage("OnUnspawn", null, SendMessageOptions.DontRequireReceiver);
            copy.Used = false;
            obj.transform.parent = poolRoot;
            Stack<GameObject> pool;
            if (!pools.TryGetValue(copy.Path, out pool))
            {
                pool = new Stack<GameObject>();
                pools.Add(copy.Path, pool);
            }
            pool.Push(obj);
        }

        public bool IsPoolManaged(GameObject obj)
        {
            return obj != null && copies.ContainsKey(obj);
        }

        public bool IsUsed(GameObject obj)
        {
            Copy copy;
            return obj != null && copies.TryGetValue(obj, out copy) && copy.Used;
        }

        public void CleanupPool()
        {
            // Only pooled copies are destroyed and forgotten. Copies in use and the loaded assets
            // stay.
            foreach (var pool in pools.Values)
            {
                foreach (var obj in pool)
                {
                    copies.Remove(obj);
                    if (obj != null)
                    {
                        Destroy(obj);
                    }
                }
            }
            pools.Clear();
        }

        public void KillByLifetime(LifeTimeEnum lifeTime)
        {
            // Compares enum values with <=. Each matching entry goes, with all its copies, whether
            // in use or pooled.
            Kill(entries.Values.Where(e => e.LifeTime <= lifeTime).Select(e => e.Path).ToList());
            foreach (var name in bundles.Where(b => b.Value.LifeTime <= lifeTime).Select(b => b.Key).ToList())
            {
                // Unload(false) keeps alive the assets already loaded from the bundle.
                bundles[name].Bundle.Unload(false);
                bundles.Remove(name);
            }
        }

        public void KillByCategory(CategoryEnum category)
        {
            // A copy still in use (a screen spawned and waiting in the screen queue) stays, with what it was made from.
            var used = new HashSet<string>(copies.Where(c => c.Value.Used && c.Key != null).Select(c => c.Value.Path));
            var killed = new List<GameObject>();
            foreach (var pair in copies)
            {
                // Picks copies whose category shares a bit with the killed ones, unless their path
                // is still in use.
                if ((pair.Value.Category & category) != 0 && !used.Contains(pair.Value.Path))
                {
                    killed.Add(pair.Key);
                }
            }
            foreach (var obj in killed)
            {
                Forget(obj);
            }
            // An asset goes when every category that used it is killed.
            Kill(entries.Values.Where(e => e.Categories != 0 && (e.Categories & ~category) == 0 && !used.Contains(e.Path)).Select(e => e.Path).ToList());
            foreach (var name in bundles.Where(b => b.Value.Category != CategoryEnum.Default && (b.Value.Category & ~category) == 0).Select(b => b.Key).ToList())
            {
                bundles[name].Bundle.Unload(false);
                bundles.Remove(name);
            }
        }

        /// <summary>
        /// Drops each path's copies, pool stack and entry. The cached asset references are removed
        /// from the maps, not unloaded.
        /// </summary>
        private void Kill(List<string> paths)
        {
            foreach (string path in paths)
            {
                foreach (var obj in copies.Where(c => c.Value.Path == path).Select(c => c.Key).ToList())
                {
                    Forget(obj);
                }
                pools.Remove(path);
                entries.Remove(path);
            }
        }

        private void Forget(GameObject obj)
        {
            Copy copy = copies[obj];
            copies.Remove(obj);
            Stack<GameObject> pool;
            if (pools.TryGetValue(copy.Path, out pool) && pool.Contains(obj))
            {
                // The stack enumerates from the top and its constructor pushes in enumeration
                // order, so Reverse keeps the old top on top.
                pools[copy.Path] = new Stack<GameObject>(pool.Where(o => o != obj).Reverse());
            }
            // Unity's null check also catches an object that was already destroyed.
            if (obj != null)
            {
                Destroy(obj);
            }
        }

        #endregion

        #region downloads

        public ICollection<string> CleanupDownloadList(IEnumerable<string> fileNames)
        {
            // A file counts as downloaded whenever it exists in BundleDirectory, whatever its
            // size.
            return fileNames.Where(name => !File.Exists(System.IO.Path.Combine(BundleDirectory, name))).ToList();
        }

        public void DownloadAssetBundles(ICollection<string> fileNames, Action<long, long, long, long, long> progress)
        {
            StartCoroutine(Download(fileNames.ToList(), progress));
        }

        private IEnumerator Download(List<string> fileNames, Action<long, long, long, long, long> progress)
        {
            // Does nothing when the folder already exists.
            Directory.CreateDirectory(BundleDirectory);
            long bytes = 0;
            long done = 0;
            long failed = 0;
            float start = Time.realtimeSinceStartup;
            foreach (string name in fileNames)
            {
                // With no URL source, each file counts as both done and failed.
                if (BundleUrlOf == null)
                {
                    Debug.LogWarning("asset bundle download failed: no list of files for " + name);
                    failed++;
                    done++;
                    continue;
                }
                using (var www = new WWW(BundleUrlOf(name)))
                {
                    // Polls once a frame until the request finishes.
                    while (!www.isDone)
                    {
                        yield return null;
                    }
                    if (string.IsNullOrEmpty(www.error))
                    {
                        // Overwrites any existing file. Only successful files add to the byte
                        // count.
                        File.WriteAllBytes(System.IO.Path.Combine(BundleDirectory, name), www.bytes);
                        bytes += www.bytes.Length;
                    }
                    else
                    {
                        Debug.LogWarning("asset bundle download failed: " + name + " " + www.error);
                        failed++;
                    }
                }
                done++;
                // Reports after every file except the last; the last file is covered by the final
                // report.
                if (done < fileNames.Count && progress != null)
                {
                    // The total is known only at the end, so the bytes in all stay one ahead until then.
                    progress(Speed(bytes, start), bytes, bytes + 1, done, failed);
                }
            }
            // The final report comes one frame later, with the bytes done equal to the bytes in
            // all.
            yield return null;
            if (progress != null)
            {
                progress(Speed(bytes, start), bytes, bytes, done, failed);
            }
        }

        private static long Speed(long bytes, float start)
        {
            // For example, 3,000,000 bytes after 2 seconds gives 1,500,000. When no time has
            // passed, the byte count itself is returned.
            float seconds = Time.realtimeSinceStartup - start;
            return seconds > 0f ? (long)(bytes / seconds) : bytes;
        }

        #endregion
    }
}
