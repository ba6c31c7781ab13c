// Stand-in for the Unity engine: Component, a part attached to a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject Owner;

        public GameObject gameObject { get { return Owner; } }

        public Transform transform { get { return Owner == null ? null : Owner.transform; } }

        public override string name
        {
            get { return Owner == null ? base.name : Owner.name; }
            set { if (Owner != null) Owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return Owner.tag; }
            set { Owner.tag = value; }
        }

        public T GetComponent<T>() { return Owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return Owner.GetComponent(type); }
        public Component GetComponent(string type) { return Owner.GetComponent(type); }
        public T[] GetComponents<T>() { return Owner.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return Owner.GetComponents(type); }
        public void GetComponents<T>(List<T> results) { Owner.GetComponents(results); }
        public T GetComponentInChildren<T>() { return Owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return Owner.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return Owner.GetComponentInChildren(type); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return Owner.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return Owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Owner.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { Owner.GetComponentsInChildren(includeInactive, result); }
        public void GetComponentsInChildren<T>(List<T> result) { Owner.GetComponentsInChildren(false, result); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Owner.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return Owner.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return Owner.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return Owner.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Owner.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options) { Owner.SendMessage(methodName, null, options); }

    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
