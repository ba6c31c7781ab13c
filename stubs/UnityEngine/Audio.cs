// Stand-in for the Unity engine: audio components. Nothing is played; the values are kept.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; time = 0f; }
        /// <summary>
        /// Delay is ignored here; Unity waits that many samples first.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
