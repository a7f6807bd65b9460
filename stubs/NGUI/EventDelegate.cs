// Stand-in for the UI toolkit: a call to make later, either a delegate or a method named on a behaviour, whose
// parameters, where it takes some, are read from a field or property of an object when it is called.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;
    [System.NonSerialized] Callback mCachedCallback;
    [System.NonSerialized] MethodInfo mMethod;

    /// <summary>A parameter of the method: the value of a field or property of an object (the object itself without one).</summary>
    [System.Serializable]
    public class Parameter
    {
        public Object obj;
        public string field;

        public Parameter()
        {
        }

        public Parameter(Object obj, string field)
        {
            this.obj = obj;
            this.field = field;
        }

        public object value
        {
            get
            {
                if (obj == null || string.IsNullOrEmpty(this.field)) return obj;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                PropertyInfo property = obj.GetType().GetProperty(this.field, flags);
                if (property != null) return property.GetValue(obj, null);
                FieldInfo info = obj.GetType().GetField(this.field, flags);
                return info != null ? info.GetValue(obj) : null;
            }
        }
    }

    /// <summary>Removed from its list once it has run.</summary>
    public bool oneShot = false;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        Set(call);
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        Set(target, methodName);
    }

    public bool isValid
    {
        get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    /// <summary>The parameters of the method named, one for each it takes.</summary>
    public Parameter[] parameters
    {
        get
        {
            Resolve();
            return mParameters;
        }
    }

    void Set(Callback call)
    {
        mCachedCallback = call;
        var owner = call != null ? call.Target as MonoBehaviour : null;
        mTarget = owner;
        mMethodName = call != null ? call.Method.Name : null;
    }

    void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        mCachedCallback = null;
        mMethod = null;
    }

    Callback Resolve()
    {
        if (mCachedCallback == null && mMethod == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
        {
            for (var t = mTarget.GetType(); t != null && mCachedCallback == null && mMethod == null; t = t.BaseType)
            {
                foreach (var method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != mMethodName || method.ReturnType != typeof(void)) continue;
                    int count = method.GetParameters().Length;
                    if (count == 0)
                    {
                        mCachedCallback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, method);
                        break;
                    }
                    mMethod = method;
                    if (mParameters == null || mParameters.Length != count) mParameters = new Parameter[count];
                }
            }
            if (mCachedCallback == null && mMethod == null)
            {
                Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
            }
        }
        return mCachedCallback;
    }

    /// <summary>Makes the call; false when there was nothing to call.</summary>
    public bool Execute()
    {
        var call = Resolve();
        if (call != null)
        {
            call();
            return true;
        }
        if (mMethod == null) return false;
        var args = new object[mParameters.Length];
        for (int i = 0; i < args.Length; ++i)
        {
            args[i] = mParameters[i] != null ? mParameters[i].value : null;
        }
        mMethod.Invoke(mTarget, args);
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback)
        {
            var call = (Callback)obj;
            if (call.Equals(mCachedCallback)) return true;
            return mTarget != null && ReferenceEquals(call.Target, mTarget) && call.Method.Name == mMethodName;
        }
        var other = obj as EventDelegate;
        if (other != null)
        {
            if (mCachedCallback != null && other.mCachedCallback != null) return mCachedCallback.Equals(other.mCachedCallback);
            return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return mMethodName != null ? mMethodName.GetHashCode() : 0;
    }

    /// <summary>Runs every delegate of the list in order; one-shot ones are taken out once run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    /// <summary>Adds the callback unless the list holds it already.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (var existing in list)
        {
            if (existing != null && existing.Equals(callback)) return existing;
        }
        var del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (var existing in list)
        {
            if (existing != null && existing.Equals(ev)) return;
        }
        var copy = new EventDelegate();
        copy.mTarget = ev.mTarget;
        copy.mMethodName = ev.mMethodName;
        copy.mCachedCallback = ev.mCachedCallback;
        copy.mParameters = ev.mParameters;
        copy.oneShot = oneShot;
        list.Add(copy);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
