// Stand-in for the Unity engine: the engine's loop, which is this stand-in's own entry.
// The host (example, tests) sets the folders and calls RunFrame to advance the game one frame:
// Time, then Start, Update, Invoke calls, coroutines, LateUpdate, end-of-frame coroutines and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static string _resourcesPath;
        private static string _persistentDataPath;

        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        // What a prefab that isn't shipped holds, by its Resources path, as the example gives it:
        // Resources.Load fills the blank placeholder with it.
        public static readonly Dictionary<string, Action<GameObject>> PrefabFills = new Dictionary<string, Action<GameObject>>();
        private static readonly List<Routine> Routines = new List<Routine>();
        private static readonly List<KeyValuePair<Object, float>> Destroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<Invocation> Invocations = new List<Invocation>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // Folder that Resources.Load reads; by default "Resources" under the working folder.
        public static string ResourcesPath
        {
            get { return _resourcesPath ?? Path.Combine(Directory.GetCurrentDirectory(), "Resources"); }
            set { _resourcesPath = value; }
        }

        // What Application.persistentDataPath returns; by default a folder under the system's temp folder.
        public static string PersistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
                    Directory.CreateDirectory(_persistentDataPath);
                }
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; }
        }

        /// <summary>
        /// Unlike Unity's frame, there is no FixedUpdate, physics, OnGUI or rendering step here.
        /// </summary>
        public static void RunFrame(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);

            foreach (var mb in Behaviours())
            {
                if (mb.IsDestroyed || mb.Started || !mb.Awakened || !mb.isActiveAndEnabled) continue;
                mb.Started = true;
                var routine = Call(mb, "Start") as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine, null);
            }

            foreach (var mb in Behaviours())
                if (!mb.IsDestroyed && mb.Started && mb.isActiveAndEnabled) Call(mb, "Update");

            RunInvocations();
            RunRoutines(false);

            foreach (var mb in Behaviours())
                if (!mb.IsDestroyed && mb.Started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");

            RunRoutines(true);
            RunDestroys();
        }

        public static void Reset()
        {
            foreach (var go in GameObjects.ToArray())
                if (!go.IsDestroyed && go.transform.parent == null) DestroyNow(go);
            foreach (var go in GameObjects.ToArray()) DestroyNow(go);
            GameObjects.Clear();
            Routines.Clear();
            Destroys.Clear();
            Invocations.Clear();
            PlayerPrefs.ClearCache();
            Time.Reset();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in GameObjects.ToArray())
                foreach (var c in go.Components)
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null) list.Add(mb);
                }
            return list;
        }

        internal static void Register(GameObject go) { GameObjects.Add(go); }

        // Calls a message method (Awake, Update ...) of any access level; an exception is logged, as the engine does.
        internal static object Call(MonoBehaviour mb, string message)
        {
            var type = mb.GetType();
            Dictionary<string, MethodInfo> methods;
            if (!Messages.TryGetValue(type, out methods)) Messages[type] = methods = new Dictionary<string, MethodInfo>();
            MethodInfo method;
            if (!methods.TryGetValue(message, out method)) methods[message] = method = MonoBehaviour.FindMethod(type, message, 0);
            if (method == null) return null;
            try
            {
                return method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // ---- lifecycle -------------------------------------------------------------------------

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && c.gameObject.activeInHierarchy) AwakeAndEnable(mb);
        }

        private static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (mb.transform.root.gameObject.Asset) return;
            if (!mb.Awakened)
            {
                mb.Awakened = true;
                Call(mb, "Awake");
            }
            if (!mb.IsDestroyed && mb.enabled && !mb.EnabledOn && mb.gameObject.activeInHierarchy)
            {
                mb.EnabledOn = true;
                Call(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.EnabledOn) return;
            mb.EnabledOn = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || mb.gameObject == null || mb.IsDestroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) AwakeAndEnable(mb);
            else Disable(mb);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            var now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        private static void Activate(GameObject go)
        {
            foreach (var c in go.Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && !mb.IsDestroyed && go.activeInHierarchy) AwakeAndEnable(mb);
            }
            foreach (var child in go.transform.Children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        private static void Deactivate(GameObject go)
        {
            foreach (var c in go.Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null) continue;
                Disable(mb);
                StopCoroutines(mb, null, true);
            }
            foreach (var child in go.transform.Children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        // ---- destroy ---------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            obj.DestroyPending = true;
            Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            while (true)
            {
                var due = Destroys.FindIndex(d => d.Value <= Time.time);
                if (due < 0) break;
                var obj = Destroys[due].Key;
                Destroys.RemoveAt(due);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.IsDestroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                // The tree's objects leave the list in one pass (one search and shift for each made
                // the world view's thousands of blocks slow to destroy).
                GameObjects.RemoveAll(o => o.IsDestroyed);
                return;
            }
            var c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                    return;
                }
                DestroyComponent(c);
                if (c.Owner != null) c.Owner.Components.Remove(c);
                return;
            }
            obj.IsDestroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.Children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.Components.ToArray()) DestroyComponent(c);
            go.transform.DetachFromParent();
            go.IsDestroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                StopCoroutines(mb, null, true);
                CancelInvoke(mb, null);
                if (mb.Awakened) Call(mb, "OnDestroy");
            }
            c.IsDestroyed = true;
        }

        // ---- Instantiate -----------------------------------------------------------------------

        internal static Transform TransformOf(Object obj)
        {
            var go = obj as GameObject;
            if (go != null) return go.transform;
            var c = obj as Component;
            return c != null ? c.transform : null;
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject;
            var component = original as Component;
            if (go == null && component == null)
            {
                var copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var sourceRoot = go ?? component.gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component && !(pair.Value is Transform)) Remap(pair.Value, map);
            // Without a parent the copy stands where the original stands in the world; under a parent it keeps
            // the original's local values, or its world place when asked to.
            var t = root.transform;
            if (parent != null) t.AttachTo(parent);
            if (parent == null || worldPositionStays)
            {
                t.position = sourceRoot.transform.position;
                t.rotation = sourceRoot.transform.rotation;
            }
            root.SetActiveSelf(sourceRoot.activeSelf);
            if (root.activeInHierarchy) Activate(root);
            return go != null ? (Object)root : map[component];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.Placeholder = source.Placeholder;
            map[source] = copy;
            foreach (var c in source.Components)
            {
                Component cc;
                var st = c as Transform;
                if (st != null)
                {
                    var t = new Transform();
                    t.CopyLocal(st);
                    cc = t;
                }
                else
                {
                    cc = (Component)c.CloneAsset();
                    var mb = cc as MonoBehaviour;
                    if (mb != null)
                    {
                        mb.Awakened = mb.Started = mb.EnabledOn = false;
                        Unserialized(mb);
                    }
                }
                cc.Owner = copy;
                copy.Components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.Children)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.SetActiveSelf(child.gameObject.activeSelf);
                childCopy.transform.AttachTo(copy.transform);
            }
            return copy;
        }

        // Unity builds a copy from what it serializes: a script's unserialized fields (private without
        // [SerializeField], [NonSerialized], readonly) start as a new instance has them.
        private static void Unserialized(MonoBehaviour copy)
        {
            // Public fields are always copied here, even of types Unity doesn't serialize, such as
            // a Dictionary or a delegate; in Unity those also start as a new instance has them.
            var fresh = Activator.CreateInstance(copy.GetType(), true);
            for (var type = copy.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
                        f.SetValue(copy, f.GetValue(fresh));
        }

        // References to objects inside the copied hierarchy are pointed at their copies; a list of a
        // serializable class is the copy's own, each entry copied with its links remapped.
        private static void Remap(object target, Dictionary<Object, Object> map)
        {
            // A List of Object references, or a field holding a single serializable class, is left
            // as it stands here; Unity also points the references inside them at the copies.
            for (var type = target.GetType(); type != typeof(Component) && type != typeof(object) && type != null; type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(target);
                    var obj = value as Object;
                    Object mapped;
                    if (!ReferenceEquals(obj, null))
                    {
                        if (map.TryGetValue(obj, out mapped)) f.SetValue(target, mapped);
                        continue;
                    }
                    var array = value as Array;
                    if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        var copy = (Array)array.Clone();
                        for (var i = 0; i < copy.Length; i++)
                        {
                            var item = copy.GetValue(i) as Object;
                            if (!ReferenceEquals(item, null) && map.TryGetValue(item, out mapped)) copy.SetValue(mapped, i);
                        }
                        f.SetValue(target, copy);
                        continue;
                    }
                    var list = value as System.Collections.IList;
                    var entry = list != null && value.GetType().IsGenericType ? value.GetType().GetGenericArguments()[0] : null;
                    if (entry != null && entry.IsClass && !typeof(Object).IsAssignableFrom(entry) && entry.IsDefined(typeof(SerializableAttribute), false))
                    {
                        var own = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                        foreach (var item in list)
                        {
                            var clone = item == null ? null : MemberwiseCopy.Invoke(item, null);
                            if (clone != null) Remap(clone, map);
                            own.Add(clone);
                        }
                        f.SetValue(target, own);
                    }
                }
            }
        }

        private static readonly MethodInfo MemberwiseCopy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static IEnumerable<Object> LiveObjects(Type type, bool activeOnly)
        {
            foreach (var go in GameObjects.ToArray())
            {
                if (go.IsDestroyed || (activeOnly && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.Components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.IsDestroyed) yield return c;
            }
        }

        internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (go.IsDestroyed || (!includeInactive && !go.activeInHierarchy)) yield break;
            foreach (var c in go.Components.ToArray())
                if (type.IsInstanceOfType(c) && !c.IsDestroyed) yield return c;
            foreach (var child in go.transform.Children.ToArray())
                foreach (var c in ComponentsInChildren(child.gameObject, type, includeInactive))
                    yield return c;
        }

        // ---- coroutines ------------------------------------------------------------------------

        private sealed class Routine
        {
            public MonoBehaviour Owner;
            public Coroutine Handle;
            public IEnumerator Root;
            public string MethodName;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public int YieldFrame;
            public object Wait;
            public float WaitUntil;
            public bool EndOfFrame;
            public bool Done;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: the routine is null.");
                return null;
            }
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { Owner = owner, Root = routine, MethodName = methodName, Handle = new Coroutine() };
            r.Stack.Push(routine);
            Routines.Add(r);
            Step(r);
            return r.Handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner, object key, bool all)
        {
            if (!all && key == null) return;
            foreach (var r in Routines.ToArray())
                if (r.Owner == (object)owner && (all || key == r.Handle || key == r.Root || (key is string && (string)key == r.MethodName)))
                    Finish(r);
        }

        private static void Finish(Routine r)
        {
            r.Done = true;
            r.Handle.IsDone = true;
            Routines.Remove(r);
        }

        // A coroutine that ran to its end resumes at once those that yielded it.
        private static void Complete(Routine r)
        {
            Finish(r);
            foreach (var waiter in Routines.ToArray())
                if (!waiter.Done && waiter.Wait == (object)r.Handle && !waiter.Owner.IsDestroyed && waiter.Owner.gameObject.activeInHierarchy)
                    Step(waiter);
        }

        private static void Step(Routine r)
        {
            r.Wait = null;
            r.EndOfFrame = false;
            r.WaitUntil = 0f;
            while (!r.Done)
            {
                var top = r.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(r);
                    return;
                }
                if (r.Done) return;
                if (!moved)
                {
                    r.Stack.Pop();
                    if (r.Stack.Count == 0) Complete(r);
                    continue;
                }
                var current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null && !(current is CustomYieldInstruction))
                {
                    r.Stack.Push(nested);
                    continue;
                }
                r.YieldFrame = Time.frameCount;
                var seconds = current as WaitForSeconds;
                if (seconds != null) r.WaitUntil = Time.time + seconds.Seconds;
                else if (current is WaitForEndOfFrame) r.EndOfFrame = true;
                else if (current is Coroutine || current is CustomYieldInstruction || current is AsyncOperation) r.Wait = current;
                return;
            }
        }

        private static bool Ready(Routine r)
        {
            if (Time.frameCount <= r.YieldFrame) return false;
            if (r.WaitUntil > 0f && Time.time < r.WaitUntil) return false;
            var c = r.Wait as Coroutine;
            if (c != null) return c.IsDone;
            var custom = r.Wait as CustomYieldInstruction;
            if (custom != null) return !custom.keepWaiting;
            var async = r.Wait as AsyncOperation;
            if (async != null) return async.isDone;
            return true;
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (var r in Routines.ToArray())
            {
                if (r.Done || r.EndOfFrame != endOfFrame) continue;
                if (r.Owner.IsDestroyed || !r.Owner.gameObject.activeInHierarchy)
                {
                    Finish(r);
                    continue;
                }
                if (endOfFrame || Ready(r)) Step(r);
            }
        }

        // ---- Invoke ----------------------------------------------------------------------------

        private sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            Invocations.Add(new Invocation { Owner = owner, Method = method, Time = Time.time + delay, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            Invocations.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return Invocations.Exists(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        private static void RunInvocations()
        {
            foreach (var i in Invocations.ToArray())
            {
                if (i.Time > Time.time || !Invocations.Contains(i)) continue;
                if (i.Owner.IsDestroyed)
                {
                    Invocations.Remove(i);
                    continue;
                }
                if (!i.Owner.gameObject.activeInHierarchy) continue;
                if (i.Repeat > 0f) i.Time += i.Repeat;
                else Invocations.Remove(i);
                Call(i.Owner, i.Method);
            }
        }
    }
}
