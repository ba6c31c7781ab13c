// Stand-in for the Unity engine: GameObject, which holds a Transform and other components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _activeSelf = true;
        private string _tag = "Untagged";

        // A blank stand-in for a prefab that isn't shipped (and what is made from it): it makes the
        // components and children that the code asks it for.
        internal bool Placeholder;

        // A prefab that Resources loads is an asset, outside the scene: its scripts don't wake until
        // it is instantiated.
        internal bool Asset;

        internal static GameObject NewPlaceholder(string name)
        {
            var go = new GameObject(name);
            go.Placeholder = true;
            return go;
        }

        private Component Fill(Type type)
        {
            // A prefab's renderer (a mesh's, when asked for as any Renderer) has a blank material.
            if (Placeholder && typeof(Renderer).IsAssignableFrom(type))
            {
                var renderer = (Renderer)AddComponent(type == typeof(Renderer) ? typeof(MeshRenderer) : type);
                renderer.sharedMaterial = new Material(Shader.Find("Standard"));
                if (renderer is SpriteRenderer) ((SpriteRenderer)renderer).sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
                return renderer;
            }
            var fills = Placeholder && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
            if (!fills) return null;
            var component = AddComponent(type);
            // A script's inspector links (its public or [SerializeField] GameObject and component
            // fields) point at blank children of the placeholder, named after the field.
            if (component is MonoBehaviour)
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
                {
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
                    var t = field.FieldType;
                    // An inspector list of plain values (colours, numbers) holds eight blank entries.
                    if (t.IsArray && t.GetElementType().IsValueType && field.GetValue(component) == null) field.SetValue(component, Array.CreateInstance(t.GetElementType(), 8));
                    if (field.GetValue(component) != null || t.IsAbstract || (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))) continue;
                    var child = transform.Find(field.Name).gameObject;
                    field.SetValue(component, t == typeof(GameObject) ? (object)child : child.GetComponent(t) ?? child.AddComponent(t));
                }
            return component;
        }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = new Transform();
            t.Owner = this;
            Components.Add(t);
            EngineHost.Register(this);
            foreach (var type in components) AddComponent(type);
        }

        // Used by Instantiate: a GameObject that gets its components from the original.
        internal GameObject(string name, bool active)
        {
            this.name = name;
            _activeSelf = active;
            EngineHost.Register(this);
        }

        public Transform transform { get { return (Transform)Components[0]; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is taken as a tag here and null becomes "Untagged", unlike Unity, which
        /// throws a UnityException when a tag that is not defined in the project is set.
        /// </summary>
        public string tag { get { return _tag; } set { _tag = value ?? "Untagged"; } }

        /// <summary>
        /// Any int is kept as the layer here, unlike Unity, which logs an error and refuses a layer
        /// outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf) return false;
                var parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        [Obsolete("Use activeSelf / SetActive")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || IsDestroyed) return;
            var before = activeInHierarchy;
            _activeSelf = value;
            EngineHost.ActiveChanged(this, before);
        }

        internal void SetActiveSelf(bool value) { _activeSelf = value; }

        /// <summary>
        /// A tag that is not defined just gives false in this stub, unlike Unity, which also logs
        /// an error for it.
        /// </summary>
        public bool CompareTag(string tag) { return _tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transform;
            // Components named by RequireComponent come first, as in the engine.
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (required != null && !required.IsAbstract && GetComponent(required) == null) AddComponent(required);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.Owner = this;
            Components.Add(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in Components) if (c is T && !c.IsDestroyed) return (T)(object)c;
            return (T)(object)Fill(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in Components) if (type.IsInstanceOfType(c) && !c.IsDestroyed) return c;
            return Fill(type);
        }

        public Component GetComponent(string type)
        {
            foreach (var c in Components) if (c.GetType().Name == type && !c.IsDestroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (var c in Components) if (c is T && !c.IsDestroyed) results.Add((T)(object)c);
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (var c in Components) if (type.IsInstanceOfType(c) && !c.IsDestroyed) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var c = GetComponentInChildren(typeof(T), includeInactive);
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var c in EngineHost.ComponentsInChildren(this, type, includeInactive)) return c;
            return Fill(type);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (var c in GetComponentsInChildren(typeof(T), includeInactive)) results.Add((T)(object)c);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>(EngineHost.ComponentsInChildren(this, type, includeInactive));
            var filled = list.Count == 0 ? Fill(type) : null;
            if (filled != null) list.Add(filled);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            var c = GetComponentInParent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponentInParent(Type type)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                list.AddRange(t.gameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            foreach (var c in Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.IsDestroyed) continue;
                var m = MonoBehaviour.FindMethod(mb.GetType(), methodName, 1);
                if (m != null) { m.Invoke(mb, new[] { value }); received = true; continue; }
                m = MonoBehaviour.FindMethod(mb.GetType(), methodName, 0);
                if (m != null) { m.Invoke(mb, null); received = true; }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            var path = name.TrimStart('/');
            var slash = path.IndexOf('/');
            var first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in EngineHost.GameObjects.ToArray())
            {
                if (go.IsDestroyed || !go.activeInHierarchy) continue;
                if (slash < 0)
                {
                    if (go.name == first) return go;
                }
                else if (go.transform.parent == null && go.name == first)
                {
                    var child = go.transform.Find(path.Substring(slash + 1));
                    if (child != null && child.gameObject.activeInHierarchy) return child.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in EngineHost.GameObjects.ToArray())
                if (!go.IsDestroyed && go.activeInHierarchy && go.CompareTag(tag)) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in EngineHost.GameObjects.ToArray())
                if (!go.IsDestroyed && go.activeInHierarchy && go.CompareTag(tag)) list.Add(go);
            return list.ToArray();
        }
    }
}
