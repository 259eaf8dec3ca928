// Stand-in for the NGUI plug-in: EventDelegate (a callback, or a method name called on a target by reflection).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A copy made by Instantiate keeps the target and method name, not the callback (as the engine serializes it).</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField]
    private MonoBehaviour mTarget;

    [SerializeField]
    private string mMethodName;

    [NonSerialized]
    private Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
        if (call != null && call.Target is MonoBehaviour behaviour)
        {
            mTarget = behaviour;
            mMethodName = call.Method.Name;
        }
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>Runs the callback, or calls the target's method (public or not, no parameters).</summary>
    public bool Execute()
    {
        if (mCallback != null)
        {
            if (mCallback.Target is UnityEngine.Object owner && owner == null)
            {
                return false;
            }
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return false;
        }
        MethodInfo method = null;
        for (Type t = mTarget.GetType(); t != null && method == null; t = t.BaseType)
        {
            // Only methods that take no parameters are looked up here, unlike NGUI's
            // EventDelegate, which can also call a method with parameters and pass it the values
            // it has stored for them.
            method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                m => m.Name == mMethodName && m.GetParameters().Length == 0);
        }
        if (method == null)
        {
            Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName + "()");
            return false;
        }
        try
        {
            method.Invoke(mTarget, null);
        }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
        }
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        return list != null && list.Exists(del => del != null
            && (del.mCallback != null || (del.mTarget != null && !string.IsNullOrEmpty(del.mMethodName))));
    }

    /// <summary>Adds the callback unless the list holds it already.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        EventDelegate del = list.Find(existing => existing != null && existing.mCallback == callback && callback != null);
        if (del == null)
        {
            del = new EventDelegate(callback);
            list.Add(del);
        }
        return del;
    }
}
