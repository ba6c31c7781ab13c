// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts. Its lifecycle
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) and its coroutines are run by EngineHost.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's MonoBehaviour, this stub has no InvokeRepeating, CancelInvoke or IsInvoking,
    /// so Invoke is its only delayed call.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool Awakened;
        internal bool Started;
        internal bool EnabledOn;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            var routine = (IEnumerator)method.Invoke(this, value == null ? null : new[] { value });
            return EngineHost.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, routine, false); }

        public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, routine, false); }

        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName, false); }

        public void StopAllCoroutines() { EngineHost.StopCoroutines(this, null, true); }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }

        public static void print(object message) { Debug.Log(message); }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                        return m;
            }
            return null;
        }
    }
}
