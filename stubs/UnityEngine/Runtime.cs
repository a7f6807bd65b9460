// Stand-in for the Unity engine: the runtime behind the object model (messages, activation, coroutines, destroy, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal enum FramePhase
    {
        Idle,
        Update,
        EndOfFrame,
    }

    internal static class Runtime
    {
        const int MaxPlaceholderDepth = 3;
        const int PlaceholderArrayLength = 5;
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Name;
            public float Time;
            public float Rate;
        }

        internal sealed class Scene
        {
            public int Index;
            public string Name;
            public List<KeyValuePair<string, Type[]>> Roots;
            public IDictionary<string, Vector3> Rotations;
        }

        [ThreadStatic] static GameObject pendingOwner;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static readonly List<Scene> Scenes = new List<Scene>();
        static Scene pendingScene;
        static AsyncOperation pendingOperation;
        /// <summary>Above zero while objects are being built (a scene, a clone): they wake up when it is done.</summary>
        static int suspend;

        internal static FramePhase Phase;
        internal static bool QuitRequested;
        internal static string LoadedLevelName = "";
        internal static int LoadedLevel = -1;

        internal static GameObject PendingOwner
        {
            get { return pendingOwner; }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in objects)
            {
                if (!go.destroyed && !go.IsAsset)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        internal static List<GameObject> SceneRoots()
        {
            var list = new List<GameObject>();
            foreach (var go in objects)
            {
                if (!go.destroyed && go.transform.parent == null && !go.assetRoot)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (var t in all)
                {
                    if (t != null && (t.FullName == name || (found == null && t.Name == name)))
                    {
                        found = t;
                        if (t.FullName == name)
                        {
                            break;
                        }
                    }
                }
                if (found != null && found.FullName == name)
                {
                    break;
                }
            }
            if (found != null)
            {
                types[name] = found;
            }
            return found;
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m))
            {
                return m;
            }
            for (var t = type; m == null && t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var candidate in t.GetMethods(Declared))
                {
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.ContainsGenericParameters)
                    {
                        if (m == null || candidate.GetParameters().Length < m.GetParameters().Length)
                        {
                            m = candidate;
                        }
                    }
                }
            }
            methods[key] = m;
            return m;
        }

        /// <summary>Calls the method of that name (any access) on the component; an IEnumerator it returns runs as a coroutine.</summary>
        internal static bool Send(Component c, string name, object arg, bool passArg)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null)
            {
                return false;
            }
            object result = Invoke(c, m, arg);
            var routine = result as IEnumerator;
            var mb = c as MonoBehaviour;
            if (routine != null && mb != null)
            {
                StartCoroutine(mb, routine, name);
            }
            return true;
        }

        static object Invoke(Component c, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static object Call(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            return m == null ? null : Invoke(mb, m, arg);
        }

        // ---- components and activation ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            // A class marked [DisallowMultipleComponent] is not checked here, so a second one is
            // added to the object, whereas Unity refuses it and returns null.
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent: " + type + " is not a component class that can be added");
                return null;
            }
            if (type == typeof(Transform))
            {
                return go.transform;
            }
            foreach (var required in RequiredTypes(type))
            {
                if (go.Find(required) == null && !required.IsAbstract)
                {
                    AddComponent(go, required);
                }
            }
            var previous = pendingOwner;
            pendingOwner = go;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            finally
            {
                pendingOwner = previous;
            }
            c.Attach(go);
            go.components.Add(c);
            if (go.placeholder)
            {
                FillPlaceholder(c, go.placeholderDepth);
            }
            if (suspend == 0 && go.activeInHierarchy)
            {
                Wake(c);
            }
            return c;
        }

        /// <summary>The types named by [RequireComponent] on the class (read from whatever Type members the attribute has).</summary>
        static IEnumerable<Type> RequiredTypes(Type type)
        {
            foreach (var attr in type.GetCustomAttributes(true))
            {
                if (attr.GetType().Name != "RequireComponent" && attr.GetType().Name != "RequireComponentAttribute")
                {
                    continue;
                }
                foreach (var f in attr.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var t = f.FieldType == typeof(Type) ? f.GetValue(attr) as Type : null;
                    if (t != null && t != type && typeof(Component).IsAssignableFrom(t))
                    {
                        yield return t;
                    }
                }
            }
        }

        /// <summary>A placeholder gains a component of the type it is asked for, unless its prefab lacks it; others have none to give.</summary>
        internal static Component GainComponent(GameObject go, Type type)
        {
            if (!go.placeholder || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || go.destroyed
                || (go.prefabPath != null && Resources.PrefabLacks != null && Resources.PrefabLacks(go.prefabPath, type)))
            {
                return null;
            }
            // A collider asked for by its base class is a box, as the editor adds one.
            return AddComponent(go, type == typeof(Collider) ? typeof(BoxCollider) : type);
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            // Any public field counts here, whatever its type, whereas Unity serialises only
            // fields of types it can serialise (a Dictionary, say, is not). So Instantiate here
            // gives the clone the original's value, or the same reference, for fields that Unity's
            // clone would leave at the clone's own initial value.
            if (f.IsPublic)
            {
                return true;
            }
            foreach (var a in f.GetCustomAttributes(true))
            {
                if (a.GetType().Name.StartsWith("SerializeField", StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            bool engine = type.Assembly == typeof(Object).Assembly;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Declared))
                {
                    if (engine ? !f.IsStatic && !f.IsLiteral : IsSerialized(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the null serialised fields of a component added to a placeholder as a loaded prefab has them: game
        /// objects and components with blank children, other assets (materials, textures...) blank, arrays and lists of
        /// objects and arrays of values (positions, colours) a few blank ones, other arrays, lists and strings empty, the
        /// objects of a serialisable struct blank, a serialisable class an instance filled alike (the owner of the fields,
        /// when not the component itself).
        /// </summary>
        static void FillPlaceholder(Component c, int depth, object owner = null)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly)
            {
                return;
            }
            owner = owner ?? c;
            foreach (var f in SerializedFields(owner.GetType()))
            {
                var ft = f.FieldType;
                if (depth < MaxPlaceholderDepth && ft.IsValueType && ft.IsSerializable && !ft.IsPrimitive && !ft.IsEnum
                    && ft.Assembly != typeof(object).Assembly && ft.Assembly != typeof(Object).Assembly)
                {
                    // A serialisable struct of the component's holds its objects as the prefab has them.
                    var block = f.GetValue(owner);
                    foreach (var inner in ft.GetFields(Declared))
                    {
                        if (IsSerialized(inner) && IsSceneObjectType(inner.FieldType) && inner.GetValue(block) == null)
                        {
                            inner.SetValue(block, BlankChild(c, inner.Name, inner.FieldType, depth));
                        }
                    }
                    f.SetValue(owner, block);
                    continue;
                }
                if (ft.IsArray && ft.GetArrayRank() == 1 && depth < MaxPlaceholderDepth && IsSceneObjectType(ft.GetElementType()))
                {
                    // An array of objects: the prefab's are not here, so it holds a few blank ones.
                    var array = (Array)f.GetValue(owner) ?? Array.CreateInstance(ft.GetElementType(), PlaceholderArrayLength);
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (array.GetValue(i) == null)
                        {
                            array.SetValue(BlankChild(c, f.Name + " " + i, ft.GetElementType(), depth), i);
                        }
                    }
                    f.SetValue(owner, array);
                    continue;
                }
                if (depth < MaxPlaceholderDepth && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsSceneObjectType(ft.GetGenericArguments()[0]))
                {
                    // A list of objects, empty or not made yet, holds a few blank ones, as an array of them does.
                    var list = (IList)f.GetValue(owner) ?? (IList)Activator.CreateInstance(ft);
                    for (int i = list.Count; i < PlaceholderArrayLength; i++)
                    {
                        list.Add(BlankChild(c, f.Name + " " + i, ft.GetGenericArguments()[0], depth));
                    }
                    f.SetValue(owner, list);
                    continue;
                }
                if (f.GetValue(owner) != null)
                {
                    continue;
                }
                object value = null;
                if (ft == typeof(string))
                {
                    value = "";
                }
                else if (ft.IsArray && ft.GetArrayRank() == 1)
                {
                    // Positions, colours, other values and serialisable classes come in a few default ones, beside the arrays
                    // of objects they go with.
                    var e = ft.GetElementType();
                    bool serialisable = depth < MaxPlaceholderDepth && e.IsClass && e.IsSerializable && !typeof(Delegate).IsAssignableFrom(e)
                        && e.Assembly != typeof(object).Assembly && e.GetConstructor(Type.EmptyTypes) != null;
                    var array = Array.CreateInstance(e, (e.IsValueType && !e.IsPrimitive && !e.IsEnum) || serialisable ? PlaceholderArrayLength : 0);
                    for (int i = 0; serialisable && i < array.Length; i++)
                    {
                        var element = Activator.CreateInstance(e);
                        FillPlaceholder(c, depth + 1, element);
                        array.SetValue(element, i);
                    }
                    value = array;
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    value = Activator.CreateInstance(ft);
                }
                else if (depth < MaxPlaceholderDepth && (IsSceneObjectType(ft) || ft == typeof(Object)))
                {
                    // A field of any object names, in the prefab, an object to make from: a blank one.
                    value = BlankChild(c, f.Name, ft == typeof(Object) ? typeof(GameObject) : ft, depth);
                }
                else if (typeof(Object).IsAssignableFrom(ft) && ft != typeof(Object) && !ft.IsAbstract && !typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject))
                {
                    value = Resources.Blank(ft, f.Name);
                }
                else if (depth < MaxPlaceholderDepth && ft.IsClass && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft)
                    && ft.Assembly != typeof(object).Assembly && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(ft);
                    FillPlaceholder(c, depth + 1, value);
                }
                if (value != null)
                {
                    f.SetValue(owner, value);
                }
            }
        }

        /// <summary>Gives a blank asset's serialised arrays no elements, as a loaded asset has them.</summary>
        internal static void EmptyArrays(Object asset)
        {
            foreach (var f in SerializedFields(asset.GetType()))
            {
                if (f.FieldType.IsArray && f.GetValue(asset) == null)
                {
                    f.SetValue(asset, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
            }
        }

        static bool IsSceneObjectType(Type t)
        {
            return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
        }

        /// <summary>A blank placeholder child of the component's object: the game object, or its component of the type.</summary>
        static object BlankChild(Component c, string name, Type type, int depth)
        {
            var child = new GameObject(name);
            child.placeholder = true;
            child.placeholderDepth = depth + 1;
            child.transform.SetParent(c.transform, false);
            return type == typeof(GameObject) ? (object)child : child.GetComponent(type);
        }

        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed)
            {
                return;
            }
            c.awoken = true;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                behaviours.Add(mb);
                Send(c, "Awake", null, false);
            }
            var b = c as Behaviour;
            if (b != null && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                Send(c, "OnEnable", null, false);
            }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (suspend > 0 || go.IsAsset)
            {
                return;
            }
            if (active)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!c.awoken)
                {
                    Wake(c);
                }
                else
                {
                    var b = c as Behaviour;
                    if (b != null && b.enabled && !c.destroyed)
                    {
                        Send(c, "OnEnable", null, false);
                    }
                }
                if (!go.activeInHierarchy)
                {
                    return;
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && !child.gameObject.destroyed)
                {
                    Activate(child.gameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                var b = c as Behaviour;
                if (c.awoken && b != null && b.enabled && !c.destroyed)
                {
                    Send(c, "OnDisable", null, false);
                }
                var mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.StopAllCoroutines();
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var go = original as GameObject;
            var comp = original as Component;
            if (go == null && comp == null)
            {
                var copy = original.ShallowCopy();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var source = go ?? comp.gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            suspend++;
            try
            {
                clone = CloneTree(source, null, map);
                foreach (var pair in map)
                {
                    var from = pair.Key as Component;
                    if (from != null && !(from is Transform))
                    {
                        foreach (var f in SerializedFields(from.GetType()))
                        {
                            if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                            {
                                f.SetValue(pair.Value, Remap(f.GetValue(from), map, 0));
                            }
                        }
                    }
                }
                clone.name = source.name + "(Clone)";
                if (position.HasValue)
                {
                    clone.transform.position = position.Value;
                    clone.transform.rotation = rotation.Value;
                }
            }
            finally
            {
                suspend--;
            }
            if (suspend == 0 && clone.activeInHierarchy)
            {
                Activate(clone);
            }
            return go != null ? clone : (Object)map[comp];
        }

        static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.layer = source.layer;
            go.tag = source.tag;
            go.placeholder = source.placeholder;
            go.placeholderDepth = source.placeholderDepth;
            go.prefabPath = source.prefabPath;
            if (!source.activeSelf)
            {
                go.SetActive(false);
            }
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                var previous = pendingOwner;
                pendingOwner = go;
                Component copy;
                try
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                    continue;
                }
                finally
                {
                    pendingOwner = previous;
                }
                copy.Attach(go);
                var b = c as Behaviour;
                if (b != null && !b.enabled)
                {
                    ((Behaviour)copy).enabled = false;
                }
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, go, map);
            }
            return go;
        }

        /// <summary>A field value for the clone: references into the cloned tree point at the copies; arrays, lists and serialisable objects are copied.</summary>
        static object Remap(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the clone here, whereas Unity's serialiser has no null
            // for a serialisable class of the game's, so Unity's clone holds a new default
            // instance in that field.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            var o = value as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (depth > 8)
            {
                return value;
            }
            var array = value as Array;
            if (array != null && array.Rank == 1)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            var type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    list.Add(Remap(item, map, depth + 1));
                }
                return list;
            }
            if (type.IsSerializable && !(value is Delegate) && (type.IsValueType ? type.Assembly != typeof(object).Assembly : type.GetConstructor(Type.EmptyTypes) != null) && !type.IsGenericType)
            {
                var copy = Activator.CreateInstance(type);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(Declared))
                    {
                        if (IsSerialized(f))
                        {
                            f.SetValue(copy, Remap(f.GetValue(value), map, depth + 1));
                        }
                    }
                }
                return copy;
            }
            return value;
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
            {
                return;
            }
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            var go = obj as GameObject;
            var c = obj as Component;
            if (go != null)
            {
                DestroyObject(go);
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the game object instead.");
            }
            else if (c != null)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            var b = c as Behaviour;
            if (c.awoken && b != null && b.enabled && c.gameObject.activeInHierarchy)
            {
                Send(c, "OnDisable", null, false);
            }
            if (c.awoken && c is MonoBehaviour)
            {
                Send(c, "OnDestroy", null, false);
            }
            Forget(c);
            c.gameObject.components.Remove(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                behaviours.Remove(mb);
                invokes.RemoveAll(i => i.Owner == mb);
            }
        }

        static void DestroyObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            SendDestroy(go);
            MarkDestroyed(go);
            var parent = go.transform.parent;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
            }
        }

        static void SendDestroy(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.awoken && c is MonoBehaviour && !c.destroyed)
                {
                    Send(c, "OnDestroy", null, false);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                SendDestroy(child.gameObject);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components)
            {
                Forget(c);
            }
            objects.Remove(go);
            foreach (var child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject;
            var c = target as Component;
            if (go == null && c != null)
            {
                go = c.gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.persistent = true;
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(mb, routine, methodName);
            mb.coroutines.Add(co);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.Done)
                {
                    continue;
                }
                if (co.Owner.destroyed || !co.Owner.gameObject.activeInHierarchy)
                {
                    co.Stop();
                }
                else if (co.Ready(endOfFrame))
                {
                    co.Step();
                }
            }
            coroutines.RemoveAll(c => c.Done);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate)
        {
            invokes.Add(new Invocation { Owner = mb, Name = name, Time = Time.time + delay, Rate = rate });
        }

        /// <summary>Calls the method on each of the object's scripts that has it, after the delay (an animation event).</summary>
        internal static List<object> SendMessageAfter(GameObject go, string name, float delay)
        {
            var added = new List<object>();
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (FindMethod(mb.GetType(), name) != null)
                {
                    AddInvoke(mb, name, delay, 0f);
                    added.Add(invokes[invokes.Count - 1]);
                }
            }
            return added;
        }

        /// <summary>Drops calls that SendMessageAfter made and that have not run yet.</summary>
        internal static void CancelInvokes(List<object> calls)
        {
            invokes.RemoveAll(i => calls.Contains(i));
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(i => i.Owner == mb && (name == null || i.Name == name));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return invokes.Exists(i => i.Owner == mb && i.Name == name);
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (Time.time < inv.Time || !invokes.Contains(inv))
                {
                    continue;
                }
                if (inv.Rate > 0f)
                {
                    inv.Time += inv.Rate;
                }
                else
                {
                    invokes.Remove(inv);
                }
                if (!inv.Owner.destroyed && !Send(inv.Owner, inv.Name, null, false))
                {
                    Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Name + " couldn't be called.");
                }
            }
        }

        // ---- frames and scenes ----

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static void Frame()
        {
            Phase = FramePhase.Update;
            Time.NextFrame();
            Input.NextFrame();
            var live = behaviours.ToArray();
            // FixedUpdate runs once in every frame here, whatever the frame's length, whereas
            // Unity runs it once per fixed time step, which can be zero or several times in a
            // frame.
            foreach (var b in live)
            {
                if (b.started && Runs(b))
                {
                    Send(b, "FixedUpdate", null, false);
                }
            }
            // Start runs after the FixedUpdate pass here, so a new behaviour's first FixedUpdate
            // comes only in the next frame, whereas Unity calls Start before a behaviour's first
            // FixedUpdate.
            foreach (var b in live)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start", null, false);
                }
            }
            foreach (var b in live)
            {
                if (b.started && Runs(b))
                {
                    Send(b, "Update", null, false);
                }
            }
            RunCoroutines(false);
            RunInvokes();
            foreach (var b in live)
            {
                if (b.started && Runs(b))
                {
                    Send(b, "LateUpdate", null, false);
                }
            }
            // OnGUI is called once a frame here, whereas Unity calls it several times a frame,
            // once for each GUI event such as layout, repaint and each input event.
            foreach (var b in live)
            {
                if (b.started && Runs(b))
                {
                    GUI.Owner = b.gameObject;
                    Send(b, "OnGUI", null, false);
                }
            }
            GUI.EndPass();
            Phase = FramePhase.EndOfFrame;
            RunCoroutines(true);
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.Value <= Time.time)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
            if (pendingScene != null)
            {
                LoadNow();
            }
            Phase = FramePhase.Idle;
        }

        internal static AsyncOperation RequestLoad(string name, int index)
        {
            var scene = Scenes.Find(s => name != null ? s.Name == name : s.Index == index);
            var op = new AsyncOperation();
            if (scene == null)
            {
                Debug.LogError("Level '" + (name ?? index.ToString()) + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                op.Complete();
                return op;
            }
            pendingScene = scene;
            pendingOperation = op;
            return op;
        }

        /// <summary>Destroys the objects not kept by DontDestroyOnLoad and builds the pending scene.</summary>
        internal static void LoadNow()
        {
            var scene = pendingScene;
            var op = pendingOperation;
            pendingScene = null;
            pendingOperation = null;
            foreach (var root in SceneRoots())
            {
                if (!root.persistent)
                {
                    DestroyObject(root);
                }
            }
            LoadedLevelName = scene.Name;
            LoadedLevel = scene.Index;
            Time.levelLoadTime = Time.time;
            BuildObjects(scene.Roots, scene.Rotations);
            if (Engine.SceneContent != null)
            {
                Engine.SceneContent(scene.Name);
            }
            if (op != null)
            {
                op.Complete();
            }
        }

        /// <summary>
        /// Builds scene objects (placeholders) with their components; they wake up once all are built. A name with
        /// slashes ("World/Ground") is a child of the object built before it under that path; one of the rotations (by
        /// that name) stands turned.
        /// </summary>
        internal static List<GameObject> BuildObjects(IEnumerable<KeyValuePair<string, Type[]>> roots, IDictionary<string, Vector3> rotations = null)
        {
            var made = new List<GameObject>();
            var paths = new Dictionary<string, GameObject>();
            suspend++;
            try
            {
                foreach (var root in roots)
                {
                    int slash = root.Key.LastIndexOf('/');
                    var go = new GameObject(root.Key.Substring(slash + 1));
                    go.placeholder = true;
                    paths[root.Key] = go;
                    if (slash >= 0)
                    {
                        go.transform.SetParent(paths[root.Key.Substring(0, slash)].transform, false);
                    }
                    if (go.name == "Main Camera")
                    {
                        go.tag = "MainCamera";
                    }
                    Vector3 rotation;
                    if (rotations != null && rotations.TryGetValue(root.Key, out rotation))
                    {
                        go.transform.localEulerAngles = rotation;
                    }
                    foreach (var t in root.Value)
                    {
                        AddComponent(go, t);
                    }
                    if (slash < 0)
                    {
                        made.Add(go);
                    }
                }
            }
            finally
            {
                suspend--;
            }
            foreach (var go in made)
            {
                if (go.activeInHierarchy)
                {
                    Activate(go);
                }
            }
            return made;
        }

        internal static void SchedulePending(Scene scene)
        {
            pendingScene = scene;
            pendingOperation = null;
        }

        internal static void Quit()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.destroyed)
                {
                    Send(b, "OnApplicationQuit", null, false);
                }
            }
        }
    }
}
