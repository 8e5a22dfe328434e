// Stand-in for Unity's Object: name, destroy, find and instantiate; a destroyed object compares equal to null.
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName;
        public virtual string name { get => objName; set => objName = value; }
        /// <summary>
        /// The ID is the runtime's identity hash, which two live objects can share, unlike Unity's
        /// instance IDs, which differ for every loaded object.
        /// </summary>
        public int GetInstanceID() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        internal Object Copy() => (Object)MemberwiseClone();

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        // Works on root objects only, as in Unity.
        public static void DontDestroyOnLoad(Object obj) { var go = Engine.GO(obj); if (!(go is null) && go.transform.up is null) go.keep = true; }

        public static Object FindObjectOfType(Type type) => Engine.FindAll(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type) => Engine.FindAll(type).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).Cast<T>().ToArray();

        public static Object Instantiate(Object original) => Engine.Clone(original, null, false, default, default);
        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Engine.Clone(original, parent, true, position, rotation);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            var go = Engine.GO(original);
            return instantiateInWorldSpace && !(go is null) ? Instantiate(original, go.transform.position, go.transform.rotation, parent) : Instantiate(original, parent);
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);
    }
}
