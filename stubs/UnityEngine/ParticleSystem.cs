// Stand-in for the Unity engine: ParticleSystem. No particles: it keeps its values and play state.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float playbackSpeed { get; set; } = 1f;
        public bool enableEmission { get; set; } = true;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startDelay { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { Play(true); }
        /// <summary>
        /// withChildren is ignored by every overload here, so child systems are not played, paused
        /// or stopped with this one as they are in Unity.
        /// </summary>
        public void Play(bool withChildren) { isPlaying = true; }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { isPlaying = false; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { isPlaying = false; time = 0f; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
    }
}
