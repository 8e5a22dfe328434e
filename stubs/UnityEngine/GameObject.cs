// Stand-in for Unity's GameObject: components, active state, tag/layer, lookups and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, asset, keep;
        internal string path; // prefab path of an asset from Resources.Load
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag not defined
        /// in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            asset = Engine.makingAsset;
            transform = (Transform)Add(typeof(Transform));
            if (!asset) Engine.all.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && !asset && (transform.up is null || transform.up.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            if (was != activeInHierarchy) Engine.Switch(this, value);
        }
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            // Only the first type named by each RequireComponent is checked and added here, while
            // Unity also adds the second and third types the attribute can name.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
            return Add(type);
        }
        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb && !asset) Engine.Added(mb);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => comps.FirstOrDefault(c => c.GetType().Name == type);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => comps.Where(type.IsInstanceOfType).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => Down<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => Down<Component>(includeInactive).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Down<T>(includeInactive).ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = transform; !(t is null); t = t.up)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.comps) if (c is T r) return r;
            return default;
        }
        // Depth first, this object first; inactive objects (and so their children) are skipped unless asked.
        IEnumerable<T> Down<T>(bool inactive)
        {
            if (!inactive && !activeInHierarchy) yield break;
            foreach (var c in comps.ToArray()) if (c is T t) yield return t;
            foreach (var k in transform.kids.ToArray()) foreach (var t in k.gameObject.Down<T>(inactive)) yield return t;
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool got = false;
            foreach (var c in comps.ToArray()) if (c is MonoBehaviour mb) got |= Engine.Call(mb, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver) Console.Error.WriteLine("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool got = false;
            foreach (var mb in Down<MonoBehaviour>(false)) got |= Engine.Call(mb, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver) Console.Error.WriteLine("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
        }

        // Active objects only; "a/b" walks from an active root.
        public static GameObject Find(string name)
        {
            if (!name.Contains('/')) return Engine.all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            var p = name.TrimStart('/').Split('/', 2);
            foreach (var g in Engine.all.ToArray())
                if (g.transform.up is null && g.name == p[0] && g.transform.Find(p[1]) is Transform t && t.gameObject.activeInHierarchy) return t.gameObject;
            return null;
        }
        public static GameObject FindWithTag(string tag) => Engine.all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }
}
