// Stand-in for the UI toolkit: a call to make later, either a delegate or a method named on a behaviour.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [System.NonSerialized] Callback mCachedCallback;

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
    }

    Callback Resolve()
    {
        if (mCachedCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
        {
            for (var t = mTarget.GetType(); t != null && mCachedCallback == null; t = t.BaseType)
            {
                var method = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (method != null && method.ReturnType == typeof(void))
                {
                    mCachedCallback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, method);
                }
            }
            if (mCachedCallback == null)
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
        if (call == null) return false;
        call();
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
