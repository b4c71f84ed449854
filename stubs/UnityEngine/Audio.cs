// Stand-in for UnityEngine's AudioSource (and the UnityEngine.Audio namespace): keeps the play state and position, plays no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        // Position at the last Play/Pause/Stop, and the unscaled time since which it has been advancing.
        private float position;
        private float since;
        private bool paused;

        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        // Playback position in seconds; it advances in real (unscaled) time while playing.
        public float time
        {
            get { return isPlaying ? position + System.Math.Max(0, Time.unscaledTime - since) : position; }
        }

        public void Play()
        {
            position = 0;
            since = Time.unscaledTime;
            paused = false;
            isPlaying = true;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                position = time;
                isPlaying = false;
                paused = true;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                since = Time.unscaledTime;
                paused = false;
                isPlaying = true;
            }
        }

        public void Stop()
        {
            position = 0;
            paused = false;
            isPlaying = false;
        }
    }
}

namespace UnityEngine.Audio
{
    // The game only imports this namespace; a namespace needs a type to exist.
    internal static class Placeholder
    {
    }
}
