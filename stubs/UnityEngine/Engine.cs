// Not a Unity API: the player-loop stand-in the host drives (scene/prefab tables, building and wiring, messages, the frame step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
        public static bool QuitRequested;
        public static string ActiveSceneName = "";
        public static float FrameTime = 1 / 30f;

        internal static readonly List<GameObject> all = new List<GameObject>(); // live scene objects, creation order
        static readonly List<MonoBehaviour> mbs = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pend = new List<MonoBehaviour>(); // made while building: Awake waits
        static readonly List<(Object o, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool makingAsset;
        static int building, busy;
        static bool quitSent;
        static string nextScene;
        static AsyncOperation nextOp;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---- frame loop ----
        public static void Step(float dt)
        {
            busy++;
            Time.Advance(dt);
            foreach (var mb in mbs.ToArray()) if (mb.isOn && !mb.started) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs once per frame whenever time moved, with that frame's step; Unity
            // runs it on a fixed timestep, which can mean several calls or none in one frame.
            if (Time.deltaTime > 0) Send("FixedUpdate");
            Triggers();
            Resume(0);
            Send("Update");
            Resume(1);
            RunInvokes();
            Send("LateUpdate");
            Resume(2);
            var due = doomed.Where(d => d.at <= Time.time).ToList();
            doomed.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) DestroyNow(d.o);
            mbs.RemoveAll(m => m.destroyed);
            busy--;
            if (nextScene != null && (nextOp == null || nextOp.allowSceneActivation))
            {
                string s = nextScene;
                var op = nextOp;
                nextScene = null; nextOp = null;
                DoLoad(s);
                if (op != null) op.isDone = true;
            }
            PlayerPrefs.Flush();
        }

        public static void Run(float seconds, bool realtime)
        {
            var sw = Stopwatch.StartNew();
            double t = 0;
            while (t < seconds && !QuitRequested)
            {
                if (realtime) { int ms = (int)((t + FrameTime - sw.Elapsed.TotalSeconds) * 1000); if (ms > 0) Thread.Sleep(ms); }
                float dt = realtime ? (float)(sw.Elapsed.TotalSeconds - t) : FrameTime;
                t += dt;
                Step(Math.Min(dt, 0.333f));
            }
            if (QuitRequested) Quit();
        }

        // Sends OnApplicationQuit once and saves the prefs.
        public static void Quit()
        {
            if (quitSent) return;
            quitSent = true;
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Flush();
        }

        // Calls a message on every awake behaviour of an active object (e.g. OnApplicationPause, true).
        public static void Broadcast(string message, object arg = null)
        {
            foreach (var mb in mbs.ToArray()) if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, message, arg);
        }

        public static void Reset()
        {
            foreach (var go in all.ToArray()) if (go.transform.up is null) DestroyNow(go);
            // Objects made by OnDisable/OnDestroy during that (e.g. a singleton asked for again) die too, so no old instance outlives the reset.
            foreach (var go in all) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
            all.Clear(); mbs.Clear(); pend.Clear(); cos.Clear(); invs.Clear(); doomed.Clear(); Resources.cache.Clear();
            building = busy = 0;
            nextScene = null; nextOp = null;
            QuitRequested = quitSent = false;
            ActiveSceneName = "";
            Time.Reset();
        }

        // First active object with that name (a prefab copy's "(Clone)" may be left out).
        public static GameObject Find(string name) => GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");

        static void Send(string message)
        {
            foreach (var mb in mbs.ToArray()) if (mb.isOn && mb.started) Call(mb, message);
        }

        // ---- scenes ----
        // Outside a frame the scene loads at once; inside one it loads when the frame ends, as in Unity.
        public static void LoadScene(string name)
        {
            if (!Known(name)) return;
            // Called between frames, the load happens before this returns; Unity finishes a
            // LoadScene only in the next frame.
            if (busy > 0) nextScene = name; else DoLoad(name);
        }

        internal static AsyncOperation LoadAsync(string name)
        {
            if (!Known(name)) return null;
            // The whole scene is built in one go at the end of the current or next Step, not over
            // several frames as Unity's background load does.
            nextScene = name;
            return nextOp = new AsyncOperation();
        }

        static bool Known(string name)
        {
            if (Scenes.ContainsKey(name)) return true;
            Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded because it is not in Engine.Scenes");
            return false;
        }

        static void DoLoad(string name)
        {
            busy++;
            foreach (var go in all.ToArray()) if (go.transform.up is null && !go.keep) DestroyNow(go);
            ActiveSceneName = name;
            Time.LevelLoaded();
            Build(Scenes[name], true);
            busy--;
        }

        // ---- building, lifecycle ----
        internal static GameObject Asset(string name)
        {
            makingAsset = true;
            try { return new GameObject(name); } finally { makingAsset = false; }
        }

        internal static GameObject GO(Object o) => o as GameObject ?? (o as Component)?.go;

        internal static void Added(MonoBehaviour mb)
        {
            mbs.Add(mb);
            if (building > 0) { mb.deferred = true; pend.Add(mb); } else Activate(mb);
        }

        // Runs make with Awake/OnEnable held back; wires the behaviours it made; then sends Awake/OnEnable once the outermost build ends.
        static void Build(Action make, bool wire)
        {
            int from = pend.Count;
            building++;
            try
            {
                make();
                if (wire) WireAll(pend.GetRange(from, pend.Count - from));
            }
            catch (Exception e) { LogException(e); }
            finally { building--; }
            if (building > 0) return;
            var list = pend.ToArray();
            pend.Clear();
            foreach (var mb in list) mb.deferred = false;
            foreach (var mb in list) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.deferred || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.on && !mb.isOn && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.isOn = true; Call(mb, "OnEnable"); }
        }

        internal static void Toggle(MonoBehaviour mb)
        {
            if (mb.on) Activate(mb);
            else if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
        }

        // go's activeInHierarchy just turned on/off: Awake/OnEnable or OnDisable down its tree; turning off stops coroutines.
        internal static void Switch(GameObject go, bool on)
        {
            var gos = Tree(go);
            var set = new HashSet<MonoBehaviour>();
            foreach (var g in gos)
                foreach (var c in g.comps.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        if (on) Activate(mb);
                        else { set.Add(mb); if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); } }
                    }
            if (!on) StopAll(set);
        }

        static List<GameObject> Tree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++) foreach (var k in list[i].transform.kids) list.Add(k.gameObject);
            return list;
        }

        internal static IEnumerable<Object> FindAll(Type t)
        {
            var list = new List<Object>();
            foreach (var go in all)
            {
                if (!go.activeInHierarchy) continue;
                if (t.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.comps) if (t.IsInstanceOfType(c)) list.Add(c);
            }
            return list;
        }

        // ---- destroying ----
        internal static void Destroy(Object o, float t)
        {
            if (!(o is null)) doomed.Add((o, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Switch(go, false);
                var gos = Tree(go);
                foreach (var g in gos) foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                go.transform.up?.kids.Remove(go.transform);
                go.transform.up = null;
                foreach (var g in gos) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
                all.RemoveAll(g => g.destroyed);
            }
            else if (o is Transform) Console.Error.WriteLine("Destroying the transform component is not allowed (" + o.name + ")");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
                    StopAll(new[] { mb });
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- messages ----
        // A method by name (any access, base classes too, at most one parameter), as Unity finds script messages.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
            return methods[(type, name)] = m;
        }

        // Calls the message if the behaviour has it; a returned IEnumerator runs as a coroutine. False if there is no such method.
        internal static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                if (m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return true;
        }

        internal static void LogException(Exception e) => Console.Error.WriteLine(e);

        // ---- instantiating ----
        // A prefab asset runs its builder (then wiring); anything else is copied field by field, links inside the copy pointing to the copy.
        internal static Object Clone(Object orig, Transform parent, bool at, Vector3 pos, Quaternion rot)
        {
            var src = GO(orig);
            if (src is null) { var o = orig.Copy(); o.name = orig.name + "(Clone)"; return o; }
            GameObject go = null;
            var map = new Dictionary<Object, Object>();
            Action<GameObject> builder = null;
            // An object whose path has a builder in Prefabs is rebuilt by that builder rather than
            // copied, so changes made to the prefab object at run time don't reach the copy; Unity
            // copies the prefab's current state.
            bool prefab = src.path != null && Prefabs.TryGetValue(src.path, out builder);
            Build(() =>
            {
                if (prefab)
                {
                    go = new GameObject(src.name + "(Clone)") { self = src.self };
                    if (!(parent is null)) go.transform.SetParent(parent, false);
                    builder(go);
                }
                else
                {
                    go = CloneTree(src, parent, map);
                    go.name = src.name + "(Clone)";
                    foreach (var kv in map)
                        if (kv.Key is Component c && !(c is Transform))
                            foreach (var f in Fields(c.GetType(), true)) f.SetValue(kv.Value, CopyVal(f.GetValue(c), map, 0));
                }
                if (at) { go.transform.position = pos; go.transform.rotation = rot; }
            }, prefab);
            if (!(orig is Component oc)) return go;
            return prefab ? go.GetComponent(oc.GetType()) : (Object)map[oc];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { self = src.self, tag = src.tag, layer = src.layer };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocal(src.transform);
            if (!(parent is null)) go.transform.SetParent(parent, false);
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = go.Add(c.GetType());
                if (n is Behaviour b) b.on = ((Behaviour)c).on;
                map[c] = n;
            }
            foreach (var k in src.transform.kids.ToArray()) CloneTree(k.gameObject, go.transform, map);
            return go;
        }

        // Objects inside the copy map to their copies; arrays, Lists and [Serializable] classes are copied, the rest shared.
        static object CopyVal(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // Values nested more than four levels below a field are shared with the original,
            // where Unity's serializer copies down to its own depth limit.
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType || depth > 4) return v;
            var t = v.GetType();
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(CopyVal(a.GetValue(i), map, depth + 1), i);
                return b;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) l.Add(CopyVal(e, map, depth + 1));
                return l;
            }
            // Dictionaries, classes without [Serializable] and core library types are shared by
            // reference with the original; Unity doesn't serialize them, so its copy keeps what
            // the constructor and field initializers give.
            if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) return v;
            var c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Declared)) f.SetValue(c, CopyVal(f.GetValue(c), map, depth + 1));
            return c;
        }

        // Fields below the engine's own classes, base class first: in game code the ones Unity serializes; in stand-ins (only when copying) all.
        static IEnumerable<FieldInfo> Fields(Type type, bool copying)
        {
            var chain = new Stack<Type>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) chain.Push(t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(Declared))
                    if (t.Assembly == typeof(Engine).Assembly ? copying
                        : (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly) yield return f;
        }

        // ---- wiring ----
        // Fills each null GameObject/Component field (and null elements of arrays/Lists; null arrays/Lists become empty) of the game's behaviours under root with a new child named after the field.
        public static void Wire(GameObject root) =>
            Build(() => WireAll(Tree(root).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList()), false);

        static void WireAll(List<MonoBehaviour> list)
        {
            foreach (var mb in list) if (!mb.destroyed) WireComp(mb, new List<Type> { mb.GetType() }, 0);
        }

        /// <summary>
        /// Unity leaves an unassigned reference null; here a null GameObject or concrete component
        /// field becomes a new child named after it, e.g. a null UILabel title becomes child
        /// "title" with a UILabel whose null fields are filled in turn, and a null element 2 of
        /// Transform[] slots becomes child "slots[2]".
        /// </summary>
        static void WireComp(Component c, List<Type> chain, int depth)
        {
            foreach (var f in Fields(c.GetType(), false))
            {
                Type ft = f.FieldType;
                Type et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                if (et != null && Wirable(et))
                {
                    var v = (IList)f.GetValue(c);
                    if (v == null) f.SetValue(c, ft.IsArray ? Array.CreateInstance(et, 0) : Activator.CreateInstance(ft));
                    else for (int i = 0; i < v.Count; i++) if (v[i] == null) v[i] = Child(c, f.Name + "[" + i + "]", et, chain, depth);
                }
                else if (Wirable(ft) && f.GetValue(c) == null) f.SetValue(c, Child(c, f.Name, ft, chain, depth));
            }
        }

        static bool Wirable(Type t) => t == typeof(GameObject) ||
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

        static object Child(Component c, string name, Type t, List<Type> chain, int depth)
        {
            // Leaves the field null at six levels, or when its type is already being filled higher
            // up: a Panel holding a Row that holds a Panel leaves the inner field null.
            if (depth >= 6 || chain.Contains(t)) return null;
            var go = new GameObject(name);
            go.transform.SetParent(c.transform, false);
            if (t == typeof(GameObject)) return go;
            if (t == typeof(Transform)) return go.transform;
            var n = go.AddComponent(t);
            chain.Add(t);
            WireComp(n, chain, depth + 1);
            chain.RemoveAt(chain.Count - 1);
            return n;
        }
    }
}
