// Stand-in only (no SDK counterpart): the hidden timer on engine game time behind the ad and store stand-ins' delays, and an ad's load.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace PluginStandIns;

internal enum StandInOwner
{
    Ads,
    Store,
}

/// <summary>Runs actions after some game time from a hidden kept runner, made again after Engine.Reset.</summary>
internal static class StandInScheduler
{
    private static StandInSchedulerRunner s_runner;

    /// <summary>Never in the frame it was scheduled in: 0 seconds means the next frame.</summary>
    internal static StandInTimer After(float seconds, StandInOwner owner, Action action)
    {
        if (s_runner == null)
        {
            GameObject obj = new GameObject("PluginStandInTimer");
            UnityEngine.Object.DontDestroyOnLoad(obj);
            s_runner = obj.AddComponent<StandInSchedulerRunner>();
        }
        StandInTimer timer = new StandInTimer(s_runner, Math.Max(0f, seconds), owner, action);
        s_runner.timers.Add(timer);
        return timer;
    }

    /// <summary>Cancels every pending timer of this owner.</summary>
    internal static void Clear(StandInOwner owner)
    {
        if (s_runner != null)
        {
            s_runner.Clear(owner);
        }
    }
}

internal sealed class StandInTimer
{
    private readonly StandInSchedulerRunner m_runner;

    internal StandInTimer(StandInSchedulerRunner runner, float seconds, StandInOwner owner, Action action)
    {
        m_runner = runner;
        Remaining = seconds;
        ScheduledFrame = Time.frameCount;
        Owner = owner;
        Action = action;
    }

    internal float Remaining;
    internal readonly int ScheduledFrame;
    internal readonly StandInOwner Owner;
    internal readonly Action Action;
    internal bool Cancelled;
    internal bool Done;

    /// <summary>False once run, cleared, or its runner destroyed, so nothing waits on an action that will not come.</summary>
    internal bool Pending
    {
        get { return !Done && !Cancelled && m_runner != null; }
    }
}

internal sealed class StandInSchedulerRunner : MonoBehaviour
{
    // Sums of 1/60 s steps drift a little; this keeps 6 s from taking a 361st frame.
    private const float Epsilon = 0.0001f;

    internal readonly List<StandInTimer> timers = new List<StandInTimer>();
    // The timers being run this Update, so a Clear made by one of them stops the rest.
    private readonly List<StandInTimer> m_dueNow = new List<StandInTimer>();

    internal void Clear(StandInOwner owner)
    {
        foreach (StandInTimer timer in timers)
        {
            timer.Cancelled |= timer.Owner == owner;
        }
        foreach (StandInTimer timer in m_dueNow)
        {
            timer.Cancelled |= timer.Owner == owner;
        }
        timers.RemoveAll(timer => timer.Cancelled);
    }

    void Update()
    {
        m_dueNow.Clear();
        foreach (StandInTimer timer in timers)
        {
            if (timer.ScheduledFrame < Time.frameCount)
            {
                timer.Remaining -= Time.deltaTime;
                if (timer.Remaining <= Epsilon)
                {
                    m_dueNow.Add(timer);
                }
            }
        }
        timers.RemoveAll(timer => m_dueNow.Contains(timer));

        // Every due action runs even when one throws; the first exception then goes on to the engine.
        ExceptionDispatchInfo first = null;
        foreach (StandInTimer timer in m_dueNow.ToArray())
        {
            if (timer.Cancelled)
            {
                continue;
            }
            timer.Done = true;
            try
            {
                timer.Action();
            }
            catch (Exception e)
            {
                first = first ?? ExceptionDispatchInfo.Capture(e);
            }
        }
        m_dueNow.Clear();
        first?.Throw();
    }
}

/// <summary>One ad's load: at most one on its way at a time; done (if any) gets whether it succeeded.</summary>
internal sealed class StandInLoad
{
    private StandInTimer m_loading;

    public bool Loaded;

    public void Start(bool available, Action<bool> done)
    {
        if (m_loading != null && m_loading.Pending)
        {
            return;
        }
        StandInTimer timer = null;
        timer = AdsStandIn.After(available ? AdsStandIn.LoadSeconds : AdsStandIn.LoadFailSeconds, delegate()
        {
            if (m_loading != timer)
            {
                return;
            }
            m_loading = null;
            Loaded |= available;
            done?.Invoke(available);
        });
        m_loading = timer;
    }

    /// <summary>Forgets the loaded ad and any load on its way.</summary>
    public void Drop()
    {
        m_loading = null;
        Loaded = false;
    }
}
