// Stand-in for the Unity engine: legacy Animation, Animator and AnimationCurve. Nothing is animated:
// the components keep their clips and states; AnimationCurve evaluates for real.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> _states = new List<AnimationState>();

        public bool playAutomatically { get; set; } = true;
        public AnimationClip clip { get; set; }
        public bool isPlaying { get { return _states.Exists(s => s.enabled); } }

        public AnimationState this[string name] { get { return _states.Find(s => s.name == name); } }

        public IEnumerator GetEnumerator() { return _states.ToArray().GetEnumerator(); }

        public AnimationClip GetClip(string name)
        {
            var s = this[name];
            return s == null ? null : s.clip;
        }

        public void RemoveClip(string clipName) { _states.RemoveAll(s => s.name == clipName); }

        public void RemoveClip(AnimationClip clip) { _states.RemoveAll(s => s.clip == clip); }

        public bool Play() { return clip != null && Play(clip.name); }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            var state = this[animation];
            if (state == null) return false;
            // The mode is ignored and every state is stopped; Unity's StopSameLayer stops only
            // animations on the same layer.
            foreach (var s in _states) s.enabled = false;
            state.enabled = true;
            state.time = 0f;
            return true;
        }

        /// <summary>
        /// Switches at once, ignoring fadeLength; Unity's CrossFade blends into the animation over
        /// fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }

        public bool IsPlaying(string name)
        {
            var s = this[name];
            return s != null && s.enabled;
        }

        public void Stop()
        {
            foreach (var s in _states) s.enabled = false;
        }

        public void Stop(string name)
        {
            var s = this[name];
            if (s != null) s.enabled = false;
        }

        /// <summary>
        /// Does nothing here; Unity's Sample applies the current state of all animations to the
        /// object.
        /// </summary>
        public void Sample() { }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public string CurrentState { get; private set; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        /// <summary>
        /// Only records the name, ignoring layer and normalizedTime; Unity's Animator plays that
        /// state from the given normalized time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }

        /// <summary>
        /// Parameters set here are dropped; Unity's Animator stores them for its state machine
        /// transitions.
        /// </summary>
        public void SetBool(string name, bool value) { }
        public void SetFloat(string name, float value) { }
    }

    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    // A curve through its keys, cubic Hermite between them; clamped before the first and after the last key.
    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] _keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            _keys = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
            Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])_keys.Clone(); }
            set { _keys = (Keyframe[])value.Clone(); Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time)); }
        }

        public int length { get { return _keys.Length; } }

        public Keyframe this[int index] { get { return _keys[index]; } }

        public float Evaluate(float time)
        {
            if (_keys.Length == 0) return 0f;
            if (time <= _keys[0].time) return _keys[0].value;
            var last = _keys[_keys.Length - 1];
            if (time >= last.time) return last.value;
            for (var i = 0; i < _keys.Length - 1; i++)
            {
                var k0 = _keys[i];
                var k1 = _keys[i + 1];
                if (time > k1.time) continue;
                var dt = k1.time - k0.time;
                if (dt <= 0f) return k1.value;
                var t = (time - k0.time) / dt;
                var t2 = t * t;
                var t3 = t2 * t;
                var h00 = 2f * t3 - 3f * t2 + 1f;
                var h10 = t3 - 2f * t2 + t;
                var h01 = -2f * t3 + 3f * t2;
                var h11 = t3 - t2;
                return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }
}
