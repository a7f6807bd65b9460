// Stand-in for the Unity engine: game objects, which hold components and form the hierarchy through their transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform ownTransform;
        bool activeSelfValue = true;
        /// <summary>A prefab asset (loaded, not in the scene): its components get no messages.</summary>
        internal bool assetRoot;
        /// <summary>A blank stand-in for a missing prefab or scene object: it gains the components asked of it.</summary>
        internal bool placeholder;
        internal int placeholderDepth;
        /// <summary>The path of the prefab that this object is (a copy of) the root of.</summary>
        internal string prefabPath;
        /// <summary>Marked by DontDestroyOnLoad: survives scene loads.</summary>
        internal bool persistent;

        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is stored here; Unity reports an error when the tag is not defined in its tag
        /// list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.Attach(this);
            components.Add(ownTransform);
            Runtime.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        internal bool IsAsset
        {
            get { return ownTransform.root.gameObject.assetRoot; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                var p = ownTransform.parent;
                return activeSelfValue && !destroyed && (p == null ? !assetRoot : p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy)
            {
                Runtime.ActivationChanged(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            var t = Runtime.FindType(className);
            if (t == null)
            {
                Debug.LogError("AddComponent: no component class named " + className);
                return null;
            }
            return AddComponent(t);
        }

        public Component AddComponent(Type componentType)
        {
            return Runtime.AddComponent(this, componentType);
        }

        internal Component Find(Type type)
        {
            foreach (var c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>The component of the type; a placeholder gains one if it lacks it.</summary>
        public Component GetComponent(Type type)
        {
            return Find(type) ?? Runtime.GainComponent(this, type);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            var t = Runtime.FindType(type);
            return t == null ? null : GetComponent(t);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (!c.destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var found = GetComponentsInChildren<T>(false);
            if (found.Length > 0)
            {
                return found[0];
            }
            return (T)(object)Runtime.GainComponent(this, typeof(T));
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>The components of the type here and below; a placeholder that has none gains one.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            if (list.Count == 0)
            {
                var gained = Runtime.GainComponent(this, typeof(T));
                if (gained != null)
                {
                    list.Add((T)(object)gained);
                }
            }
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.IsAsset)
            {
                return;
            }
            if (!includeInactive && go.IsAsset && !go.activeSelf)
            {
                return;
            }
            foreach (var c in go.components)
            {
                if (!c.destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            foreach (var child in go.ownTransform.children.ToArray())
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (var t = ownTransform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy || t.gameObject.IsAsset)
                {
                    var c = t.gameObject.Find(typeof(T));
                    if (c != null)
                    {
                        return (T)(object)c;
                    }
                }
            }
            return (T)(object)Runtime.GainComponent(this, typeof(T));
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    received |= Runtime.Send(c, methodName, value, true);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            // The options argument is ignored: every object here is sent DontRequireReceiver, so a
            // broadcast never logs a missing receiver, while Unity logs an error under
            // RequireReceiver when nothing answers.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (var child in ownTransform.children.ToArray())
            {
                child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>An active object by name, or by path from a root ("/a/b" or "a/b").</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in Runtime.SceneRoots())
                {
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        var t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach (var go in Runtime.SceneObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }
}
