// Stand-in for the Unity engine: what a coroutine can yield (Coroutine, WaitForSeconds,
// WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation). EngineHost runs them.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool IsDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _until;

        public WaitForSecondsRealtime(float time) { _until = Time.realtimeSinceStartup + time; }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < _until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly System.Func<bool> _predicate;

        public WaitUntil(System.Func<bool> predicate) { _predicate = predicate; }

        public override bool keepWaiting { get { return !_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly System.Func<bool> _predicate;

        public WaitWhile(System.Func<bool> predicate) { _predicate = predicate; }

        public override bool keepWaiting { get { return _predicate(); } }
    }

    // An operation that ends at once here (nothing loads in the background).
    public class AsyncOperation : YieldInstruction
    {
        private bool _isDone = true;

        public bool isDone { get { return _isDone; } internal set { _isDone = value; } }

        public float progress { get { return _isDone ? 1f : 0f; } }

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object Asset;

        public Object asset { get { return Asset; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle Bundle;

        public AssetBundle assetBundle { get { return Bundle; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object Asset;
        internal Object[] Assets;

        public Object asset { get { return Asset; } }

        public Object[] allAssets { get { return Assets; } }
    }
}
