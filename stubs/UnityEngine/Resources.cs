// Stand-in for the Unity engine: asset loading. The game's assets are not here: each load gives a blank placeholder.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// The components that the prefab at a path carries, as its asset would hold them (the assets are not here, so
        /// the start hands this in); a placeholder prefab is made with them.
        /// </summary>
        public static Func<string, Type[]> PrefabComponents;

        /// <summary>Sets on a new placeholder prefab, once its components are added, what else its asset holds (the start hands this in).</summary>
        public static Action<string, GameObject> PrefabContent;

        /// <summary>
        /// Whether the prefab at a path lacks a component of the type, so that its placeholder gains none when asked (the
        /// start hands this in).
        /// </summary>
        public static Func<string, Type, bool> PrefabLacks;

        /// <summary>Sets on a new blank asset that is not a prefab what its asset holds (the start hands this in).</summary>
        public static Action<string, Object> AssetContent;

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>An asset of unknown type: a prefab (a placeholder game object), a material when the path names one, or an animator controller under the motions.</summary>
        public static Object Load(string path)
        {
            return Load(path, path.IndexOf("Material", StringComparison.OrdinalIgnoreCase) >= 0 ? typeof(Material)
                : path.StartsWith("Motions/", StringComparison.Ordinal) ? typeof(RuntimeAnimatorController) : typeof(GameObject));
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (!loaded.TryGetValue(key, out asset) || asset == null)
            {
                asset = Blank(type, path);
                loaded[key] = asset;
            }
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        /// <summary>
        /// A blank asset of the type: a placeholder prefab (a game object outside the scene that gains the components asked
        /// of it) for a game object or a component; an empty object for anything else.
        /// </summary>
        internal static Object Blank(Type type, string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name);
                go.assetRoot = true;
                go.placeholder = true;
                go.prefabPath = path;
                foreach (var t in (PrefabComponents == null ? null : PrefabComponents(path)) ?? Type.EmptyTypes)
                {
                    go.AddComponent(t);
                }
                if (PrefabContent != null)
                {
                    PrefabContent(path, go);
                }
                return type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            Object asset;
            if (type == typeof(Texture2D))
            {
                asset = new Texture2D(1, 1);
            }
            else if (type == typeof(Material))
            {
                asset = new Material(Shader.Find("Diffuse"));
            }
            else if (type.IsAbstract || type == typeof(Object))
            {
                return Blank(typeof(GameObject), path);
            }
            else if (type.GetConstructor(Type.EmptyTypes) != null)
            {
                asset = (Object)Activator.CreateInstance(type);
                Runtime.EmptyArrays(asset);
            }
            else
            {
                asset = (Object)FormatterServices.GetUninitializedObject(type);
            }
            asset.name = name;
            if (AssetContent != null)
            {
                AssetContent(path, asset);
            }
            return asset;
        }
    }

    /// <summary>A bundle of assets; its content is not here, so what it is asked for is a blank placeholder.</summary>
    public class AssetBundle : Object
    {
        public static AssetBundle CreateFromFile(string path)
        {
            return new AssetBundle { name = path };
        }

        public Object mainAsset
        {
            get { return Load(name); }
        }

        public bool Contains(string name)
        {
            return true;
        }

        public Object Load(string name)
        {
            return Load(name, typeof(Object));
        }

        public Object Load(string name, Type type)
        {
            return Resources.Load(this.name + "|" + name, type);
        }

        /// <summary>All the assets the bundle holds: none are known.</summary>
        public Object[] LoadAll()
        {
            return new Object[0];
        }

        public Object[] LoadAll(Type type)
        {
            return new Object[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            destroyed = true;
        }
    }
}
