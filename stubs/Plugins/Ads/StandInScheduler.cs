// Stand-in only (no SDK counterpart): the one hidden timer on engine game time that the ad and store stand-ins use for their delays.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace PluginStandIns
{
    /// <summary>
    /// Who scheduled a timer, so each stand-in's Reset clears only its own.
    /// </summary>
    internal enum StandInOwner
    {
        Ads,
        Store,
    }

    /// <summary>
    /// Runs actions after some seconds of game time (the sum of Time.deltaTime). The runner is a
    /// hidden MonoBehaviour on a GameObject kept by DontDestroyOnLoad, made on first use and made
    /// again when the engine has destroyed it (Engine.Reset); pending timers die with the runner
    /// that held them.
    /// </summary>
    internal static class StandInScheduler
    {
        private static StandInSchedulerRunner s_runner;

        /// <summary>
        /// Runs action once at least seconds of game time have passed, never in the frame it was
        /// scheduled in: 0 means the next frame.
        /// </summary>
        internal static StandInTimer After(float seconds, StandInOwner owner, Action action)
        {
            if (s_runner == null)
            {
                GameObject obj = new GameObject("PluginStandInTimer");
                UnityEngine.Object.DontDestroyOnLoad(obj);
                s_runner = obj.AddComponent<StandInSchedulerRunner>();
            }
            return s_runner.Add(seconds, owner, action);
        }

        /// <summary>
        /// Cancels every pending timer of this owner.
        /// </summary>
        internal static void Clear(StandInOwner owner)
        {
            if (s_runner != null)
            {
                s_runner.Clear(owner);
            }
        }
    }

    /// <summary>
    /// One scheduled action. Pending until it has run, was cleared, or its runner was destroyed
    /// (Engine.Reset), so a stand-in never waits on an action that will not come.
    /// </summary>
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

        internal bool Pending
        {
            get { return !Done && !Cancelled && m_runner != null; }
        }
    }

    internal sealed class StandInSchedulerRunner : MonoBehaviour
    {
        // Sums of 1/60 s steps drift a little; this keeps 6 s from taking a 361st frame.
        private const float Epsilon = 0.0001f;

        private readonly List<StandInTimer> m_timers = new List<StandInTimer>();
        // The timers being run this Update, so a Clear made by one of them stops the rest.
        private readonly List<StandInTimer> m_dueNow = new List<StandInTimer>();

        internal StandInTimer Add(float seconds, StandInOwner owner, Action action)
        {
            StandInTimer timer = new StandInTimer(this, Math.Max(0f, seconds), owner, action);
            m_timers.Add(timer);
            return timer;
        }

        internal void Clear(StandInOwner owner)
        {
            foreach (StandInTimer timer in m_timers)
            {
                if (timer.Owner == owner)
                {
                    timer.Cancelled = true;
                }
            }
            foreach (StandInTimer timer in m_dueNow)
            {
                if (timer.Owner == owner)
                {
                    timer.Cancelled = true;
                }
            }
            m_timers.RemoveAll(timer => timer.Cancelled);
        }

        void Update()
        {
            int frame = Time.frameCount;
            float step = Time.deltaTime;
            m_dueNow.Clear();
            foreach (StandInTimer timer in m_timers)
            {
                if (timer.ScheduledFrame >= frame)
                {
                    continue;
                }
                timer.Remaining -= step;
                if (timer.Remaining <= Epsilon)
                {
                    m_dueNow.Add(timer);
                }
            }
            m_timers.RemoveAll(timer => m_dueNow.Contains(timer));

            // Every due action runs even when one throws; the first exception then goes on to the
            // engine as from any Update.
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
                    if (first == null)
                    {
                        first = ExceptionDispatchInfo.Capture(e);
                    }
                }
            }
            m_dueNow.Clear();
            if (first != null)
            {
                first.Throw();
            }
        }
    }
}
