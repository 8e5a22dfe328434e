// Stand-in for Unity's Component and Behaviour: a part of a GameObject; Behaviour adds enabled (OnEnable/OnDisable when toggled).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        /// <summary>
        /// Still returns the object after destruction, where Unity throws
        /// MissingReferenceException.
        /// </summary>
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => go.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);

        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; if (this is MonoBehaviour mb) Engine.Toggle(mb); }
        }
        public bool isActiveAndEnabled => on && go.activeInHierarchy;
    }
}
