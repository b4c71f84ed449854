using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuaroRio.Platform
{
    /// <summary>
    /// Named timers on unscaled time, so they keep running while an ad sets timeScale to 0. One
    /// timer per identifier: starting one replaces the running one of that name.
    /// </summary>
    public static class Pause
    {
        /// <summary>
        /// Calls callback times times, one second apart, the first one second from now.
        /// </summary>
        public static void Repeat(int times, string identifier, Action callback)
        {
            Start(identifier, 1, times, callback);
        }

        /// <summary>
        /// Calls callback once, time seconds from now.
        /// </summary>
        public static void Delay(float time, string identifier, Action callback)
        {
            Start(identifier, time, 1, callback);
        }

        public static void Stop(string identifier)
        {
            if (host)
            {
                host.timers.RemoveAll(timer => timer.identifier == identifier);
            }
        }

        private static Host host;

        private static void Start(string identifier, float interval, int times, Action callback)
        {
            Stop(identifier);
            if (times <= 0)
            {
                return;
            }
            // The timers live on a scene object, so they end with the scene like coroutines do.
            if (!host)
            {
                host = new GameObject("Pause").AddComponent<Host>();
            }
            Timer timer = new Timer();
            timer.identifier = identifier;
            timer.interval = interval;
            timer.times = times;
            timer.callback = callback;
            timer.next = Time.unscaledTime + interval;
            host.timers.Add(timer);
        }

        private class Timer
        {
            public string identifier;
            public float interval;
            public float next;
            public int times;
            public Action callback;
        }

        private class Host : MonoBehaviour
        {
            public List<Timer> timers = new List<Timer>();

            private void Update()
            {
                // A copy, as callbacks may stop or start timers.
                foreach (Timer timer in timers.ToArray())
                {
                    if (timers.Contains(timer) && Time.unscaledTime >= timer.next)
                    {
                        timer.times--;
                        timer.next += timer.interval;
                        if (timer.times <= 0)
                        {
                            timers.Remove(timer);
                        }
                        timer.callback();
                    }
                }
            }
        }
    }
}
