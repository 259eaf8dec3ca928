// Stand-in for the game engine's player loop: the host (Player) and the tests drive frames through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public const float FrameStep = 1f / 60f;

    internal static bool buildingAsset;
    internal static bool backPending;
    internal static bool backThisFrame;

    private static readonly List<GameObject> objects = new List<GameObject>();
    private static readonly List<Coroutine> coroutines = new List<Coroutine>();
    private static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
    private static readonly Dictionary<string, Action> sceneLoaders = new Dictionary<string, Action>();
    private static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
    private static readonly List<Component> startQueue = new List<Component>();
    private static bool inFrame;
    private static string pendingScene;

    /// <summary>Asked by Resources.Load for a path that is not a file: (path, requested type) → asset or null.</summary>
    public static Func<string, Type, Object> ResourceHook { get; set; }

    /// <summary>Live scene objects (not prefab assets), roots in creation order, each followed by its children.</summary>
    public static IReadOnlyList<GameObject> Objects
    {
        get
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentValue == null)
                {
                    foreach (GameObject each in go.transform.SelfAndDescendants())
                    {
                        if (!each.destroyed && !each.isAsset)
                        {
                            list.Add(each);
                        }
                    }
                }
            }
            return list;
        }
    }

    public static void RegisterScene(string name, Action loader)
    {
        sceneLoaders[name] = loader;
    }

    /// <summary>Makes Input.GetKeyUp(KeyCode.Escape) true during the next frame only.</summary>
    public static void PressBack()
    {
        backPending = true;
    }

    /// <summary>Time, Starts, Update, coroutines, LateUpdate, then pending destroys and scene load.</summary>
    public static void Frame()
    {
        if (inFrame)
        {
            throw new InvalidOperationException("Engine.Frame called from inside a frame");
        }
        inFrame = true;
        try
        {
            Time.Advance();
            backThisFrame = backPending;
            backPending = false;
            RunStarts();
            CallAll("Update");
            StepCoroutines();
            CallAll("LateUpdate");
            ProcessDestroys();
        }
        finally
        {
            inFrame = false;
            backThisFrame = false;
        }
        // A scene requested by LoadScene during this frame loads here, at the end of this same
        // Frame call; Unity's LoadScene takes effect only in the next frame.
        if (pendingScene != null)
        {
            string scene = pendingScene;
            pendingScene = null;
            LoadSceneNow(scene);
        }
    }

    /// <summary>Runs frames until that much frame time has passed.</summary>
    public static void Run(float seconds)
    {
        int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
        for (int i = 0; i < frames; i++)
        {
            Frame();
        }
    }

    /// <summary>Destroys everything and sets time back to 0; keeps scene registrations and the resource hook.</summary>
    public static void Reset()
    {
        foreach (GameObject go in objects.ToArray())
        {
            if (!go.destroyed && go.transform.parentValue == null)
            {
                DestroyNow(go);
            }
        }
        foreach (GameObject go in objects.ToArray())
        {
            DestroyNow(go);
        }
        objects.Clear();
        coroutines.Clear();
        startQueue.Clear();
        pendingDestroys.Clear();
        pendingScene = null;
        backPending = false;
        backThisFrame = false;
        Time.ResetClock();
    }

    internal static void LoadScene(string name)
    {
        if (inFrame)
        {
            pendingScene = name;
        }
        else
        {
            // Outside a frame the scene loads at once, while Unity always waits until the next
            // frame.
            LoadSceneNow(name);
        }
    }

    private static void LoadSceneNow(string name)
    {
        Action loader;
        if (!sceneLoaders.TryGetValue(name, out loader))
        {
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
            return;
        }
        foreach (GameObject go in objects.ToArray())
        {
            if (!go.destroyed && go.transform.parentValue == null && !go.keepOnLoad)
            {
                DestroyNow(go);
            }
        }
        pendingDestroys.RemoveAll(entry => Object.IsNull(entry.Key));
        try
        {
            loader();
        }
        catch (Exception e)
        {
            Report(e);
        }
    }

    internal static void Register(GameObject go)
    {
        if (!go.isAsset)
        {
            objects.Add(go);
        }
    }

    internal static IEnumerable<Object> FindAll(Type type)
    {
        foreach (GameObject go in Objects)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (go.activeInHierarchy && !component.destroyed && type.IsInstanceOfType(component))
                {
                    yield return component;
                }
            }
        }
    }

    private static void CallAll(string name)
    {
        List<Component> live = new List<Component>();
        foreach (GameObject go in objects)
        {
            if (!go.destroyed && go.activeInHierarchy)
            {
                live.AddRange(go.components);
            }
        }
        foreach (Component component in live)
        {
            MethodInfo method = FindMethod(component.GetType(), name, 0);
            if (method != null && component.startDone && IsRunning(component))
            {
                Invoke(component, method, null);
            }
        }
    }

    private static bool IsEnabled(Component component)
    {
        Behaviour behaviour = component as Behaviour;
        return behaviour == null || behaviour.enabledValue;
    }

    private static bool IsRunning(Component component)
    {
        return !component.destroyed && IsEnabled(component) && component.gameObjectValue.activeInHierarchy;
    }

    // ---- lifecycle ----

    internal static void ComponentAdded(Component component)
    {
        if (component.gameObjectValue.activeInHierarchy)
        {
            AwakeAndEnable(component);
        }
    }

    private static void AwakeAndEnable(Component component)
    {
        if (component.destroyed)
        {
            return;
        }
        if (!component.awakeDone)
        {
            component.awakeDone = true;
            startQueue.Add(component);
            CallMethod(component, "Awake");
        }
        if (!component.destroyed && !component.enableDone && IsEnabled(component)
            && component.gameObjectValue.activeInHierarchy)
        {
            component.enableDone = true;
            CallMethod(component, "OnEnable");
        }
    }

    private static void Disable(Component component)
    {
        if (component.enableDone)
        {
            component.enableDone = false;
            CallMethod(component, "OnDisable");
        }
    }

    internal static void HierarchyActivityChanged(GameObject go, bool before)
    {
        bool after = go.activeInHierarchy;
        if (before == after)
        {
            return;
        }
        if (after)
        {
            Activate(go);
        }
        else
        {
            Deactivate(go);
        }
    }

    internal static void Activate(GameObject go)
    {
        if (go.destroyed || !go.activeInHierarchy)
        {
            return;
        }
        foreach (Component component in go.components.ToArray())
        {
            AwakeAndEnable(component);
        }
        foreach (Transform child in go.transform.children.ToArray())
        {
            Activate(child.gameObjectValue);
        }
    }

    private static void Deactivate(GameObject go)
    {
        foreach (Component component in go.components.ToArray())
        {
            Disable(component);
            StopCoroutinesOf(component);
        }
        foreach (Transform child in go.transform.children.ToArray())
        {
            Deactivate(child.gameObjectValue);
        }
    }

    internal static void BehaviourEnabledChanged(Behaviour behaviour)
    {
        if (behaviour.destroyed || behaviour.gameObjectValue == null || !behaviour.awakeDone
            || !behaviour.gameObjectValue.activeInHierarchy)
        {
            return;
        }
        if (behaviour.enabledValue && !behaviour.enableDone)
        {
            behaviour.enableDone = true;
            CallMethod(behaviour, "OnEnable");
        }
        else if (!behaviour.enabledValue)
        {
            Disable(behaviour);
        }
    }

    private static void RunStarts()
    {
        for (int pass = 0; pass < 100 && startQueue.Count > 0; pass++)
        {
            bool any = false;
            foreach (Component component in startQueue.ToArray())
            {
                if (component.destroyed || component.startDone)
                {
                    startQueue.Remove(component);
                }
                else if (IsRunning(component))
                {
                    component.startDone = true;
                    startQueue.Remove(component);
                    any = true;
                    CallMethod(component, "Start");
                }
            }
            if (!any)
            {
                return;
            }
        }
    }

    // ---- destroying ----

    internal static void ScheduleDestroy(Object obj, float delay)
    {
        if (Object.IsNull(obj))
        {
            return;
        }
        // Outside a frame a zero-delay destroy happens at once; Unity always delays it until after
        // the current Update loop.
        if (delay <= 0f && !inFrame)
        {
            DestroyNow(obj);
            return;
        }
        pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeValue + Math.Max(0f, delay)));
    }

    private static void ProcessDestroys()
    {
        foreach (KeyValuePair<Object, double> entry in pendingDestroys.ToArray())
        {
            if (entry.Value <= Time.timeValue + 1e-6)
            {
                pendingDestroys.Remove(entry);
                DestroyNow(entry.Key);
            }
        }
    }

    internal static void DestroyNow(Object obj)
    {
        if (Object.IsNull(obj))
        {
            return;
        }
        if (obj is GameObject go)
        {
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            DestroyTree(go);
            Transform parent = go.transform.parentValue;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
            }
        }
        else if (obj is Transform)
        {
            Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
        }
        else if (obj is Component component)
        {
            Disable(component);
            StopCoroutinesOf(component);
            if (component.awakeDone)
            {
                CallMethod(component, "OnDestroy");
            }
            component.destroyed = true;
            if (component.gameObjectValue != null)
            {
                component.gameObjectValue.components.Remove(component);
            }
        }
        else
        {
            obj.destroyed = true;
        }
    }

    private static void DestroyTree(GameObject go)
    {
        if (go.destroyed)
        {
            return;
        }
        foreach (Component component in go.components.ToArray())
        {
            StopCoroutinesOf(component);
            if (component.awakeDone && !component.destroyed)
            {
                CallMethod(component, "OnDestroy");
            }
        }
        foreach (Transform child in go.transform.children.ToArray())
        {
            DestroyTree(child.gameObjectValue);
        }
        foreach (Component component in go.components)
        {
            component.destroyed = true;
        }
        go.destroyed = true;
        objects.Remove(go);
    }

    // ---- coroutines: yield null, WaitForSeconds, a Coroutine or a nested IEnumerator ----

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine == null)
        {
            Debug.LogError("StartCoroutine: routine is null");
            return null;
        }
        if (Object.IsNull(owner) || !owner.gameObjectValue.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '"
                + (Object.IsNull(owner) ? "null" : owner.name) + "' is inactive!");
            return null;
        }
        Coroutine coroutine = new Coroutine(owner, routine);
        owner.coroutines.Add(coroutine);
        coroutines.Add(coroutine);
        Step(coroutine);
        return coroutine;
    }

    internal static void StopCoroutine(Coroutine coroutine)
    {
        coroutine.done = true;
        coroutines.Remove(coroutine);
        if (coroutine.owner != null)
        {
            coroutine.owner.coroutines.Remove(coroutine);
        }
    }

    private static void StopCoroutinesOf(Component component)
    {
        MonoBehaviour behaviour = component as MonoBehaviour;
        if (behaviour == null || behaviour.coroutines == null)
        {
            return;
        }
        foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
        {
            StopCoroutine(coroutine);
        }
    }

    private static void StepCoroutines()
    {
        foreach (Coroutine coroutine in coroutines.ToArray())
        {
            if (coroutine.done)
            {
                continue;
            }
            if (Object.IsNull(coroutine.owner) || !coroutine.owner.gameObjectValue.activeInHierarchy)
            {
                StopCoroutine(coroutine);
                continue;
            }
            if (coroutine.lastStepFrame == Time.frameCount
                || (coroutine.waitingOn is WaitForSeconds && Time.timeValue < coroutine.resumeTime - 1e-6)
                || (coroutine.waitingOn is Coroutine inner && !inner.done))
            {
                continue;
            }
            Step(coroutine);
        }
    }

    private static void Step(Coroutine coroutine)
    {
        coroutine.lastStepFrame = Time.frameCount;
        coroutine.waitingOn = null;
        while (!coroutine.done)
        {
            if (coroutine.stack.Count == 0)
            {
                StopCoroutine(coroutine);
                return;
            }
            IEnumerator top = coroutine.stack.Peek();
            bool moved;
            try
            {
                moved = top.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                StopCoroutine(coroutine);
                return;
            }
            if (coroutine.done)
            {
                return;
            }
            if (!moved)
            {
                coroutine.stack.Pop();
                continue;
            }
            object current = top.Current;
            if (current is IEnumerator nested)
            {
                coroutine.stack.Push(nested);
                continue;
            }
            if (current is WaitForSeconds wait)
            {
                coroutine.resumeTime = Time.timeValue + wait.seconds;
            }
            // Every other yielded value just resumes next frame; Unity gives some, such as
            // WaitForEndOfFrame and WaitForFixedUpdate, their own timing.
            coroutine.waitingOn = current;
            return;
        }
    }

    // ---- calling game methods by name ----

    internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
    {
        (Type, string, int) key = (type, name, parameterCount);
        MethodInfo found;
        if (methodCache.TryGetValue(key, out found))
        {
            return found;
        }
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && found == null; t = t.BaseType)
        {
            foreach (MethodInfo method in t.GetMethods(flags))
            {
                if (method.Name == name && method.GetParameters().Length == parameterCount && !method.IsGenericMethodDefinition)
                {
                    found = method;
                    break;
                }
            }
        }
        methodCache[key] = found;
        return found;
    }

    /// <summary>Calls a parameterless method by name, if there is one; an IEnumerator result is started as a coroutine.</summary>
    internal static void CallMethod(Component target, string name)
    {
        MethodInfo method = FindMethod(target.GetType(), name, 0);
        if (method != null)
        {
            Invoke(target, method, null);
        }
    }

    private static void Invoke(Component target, MethodInfo method, object[] args)
    {
        try
        {
            object result = method.Invoke(target, args);
            // Any IEnumerator result becomes a coroutine here, even from Update, Awake or
            // OnEnable; Unity allows that only for some messages, such as Start.
            if (result is IEnumerator routine && target is MonoBehaviour behaviour)
            {
                StartCoroutine(behaviour, routine);
            }
        }
        catch (TargetInvocationException e)
        {
            Report(e.InnerException ?? e);
        }
    }

    internal static bool SendMessageTo(GameObject go, string methodName, object value)
    {
        bool received = false;
        foreach (Component component in go.components.ToArray())
        {
            if (component.destroyed)
            {
                continue;
            }
            MethodInfo method = null;
            object[] args = null;
            if (value != null)
            {
                method = FindMethod(component.GetType(), methodName, 1);
                if (method != null && method.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                {
                    args = new[] { value };
                }
                else
                {
                    method = null;
                }
            }
            if (method == null)
            {
                method = FindMethod(component.GetType(), methodName, 0);
            }
            if (method == null && value == null)
            {
                method = FindMethod(component.GetType(), methodName, 1);
                if (method != null)
                {
                    Type parameter = method.GetParameters()[0].ParameterType;
                    args = new[] { parameter.IsValueType ? Activator.CreateInstance(parameter) : null };
                }
            }
            if (method != null)
            {
                received = true;
                Invoke(component, method, args);
            }
        }
        return received;
    }

    internal static void Report(Exception e)
    {
        Debug.LogException(e);
    }
}
