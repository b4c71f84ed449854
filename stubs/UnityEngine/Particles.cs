// Stand-in for UnityEngine's ParticleSystem: keeps its settings and play state, emits nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Systems playing now; a non-looping one stops itself after main.duration of scaled time.
        private static readonly List<ParticleSystem> playing = new List<ParticleSystem>();
        private static bool ticking;

        private MinMaxCurve gravity;
        private MinMaxGradient start = new MinMaxGradient { colorMin = new Color(1, 1, 1, 1), colorMax = new Color(1, 1, 1, 1) };
        private float duration = 5;
        private bool loop = true;
        private float elapsed;

        public bool isPlaying
        {
            get { return playing.Exists(system => ReferenceEquals(system, this)); }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        // Like Unity, Play and Stop act on the child systems too.
        public void Play()
        {
            foreach (var system in GetComponentsInChildren<ParticleSystem>())
            {
                system.elapsed = 0;
                if (!system.isPlaying)
                {
                    playing.Add(system);
                }
            }
            if (!ticking)
            {
                ticking = true;
                Engine.Tick += Advance;
            }
        }

        public void Stop()
        {
            foreach (var system in GetComponentsInChildren<ParticleSystem>())
            {
                system.Finish();
            }
        }

        // Unity sends OnParticleSystemStopped (stop action "Callback") to the scripts of the system's GameObject.
        private void Finish()
        {
            if (!isPlaying)
            {
                return;
            }
            playing.RemoveAll(system => ReferenceEquals(system, this));
            foreach (var component in GetComponents<Component>())
            {
                Engine.Send(component, "OnParticleSystemStopped");
            }
        }

        private static void Advance(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var system in playing.ToArray())
            {
                if (system == null || !system.gameObject.activeInHierarchy)
                {
                    // Destroyed or deactivated (e.g. returned to a pool): it stops without a callback.
                    playing.RemoveAll(other => ReferenceEquals(other, system));
                    continue;
                }
                system.elapsed += deltaTime;
                if (!system.loop && system.elapsed >= system.duration)
                {
                    system.Finish();
                }
            }
        }

        // A handle: properties set on a copy write through to the owning system.
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve gravityModifier
            {
                get { return system.gravity; }
                set { system.gravity = value; }
            }

            public MinMaxGradient startColor
            {
                get { return system.start; }
                set { system.start = value; }
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }

            public bool loop
            {
                get { return system.loop; }
                set { system.loop = value; }
            }
        }

        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }

            // As in Unity, `constant` is the maximum.
            public float constant
            {
                get { return constantMax; }
                set { constantMax = value; }
            }
        }

        public struct MinMaxGradient
        {
            public Color colorMin;
            public Color colorMax;

            // As in Unity, `color` is the maximum.
            public Color color
            {
                get { return colorMax; }
                set { colorMax = value; }
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient { colorMax = color };
            }
        }
    }
}
