// Stand-in for Unity's player loop: the host drives frames, lifecycle messages, invokes, coroutines, destroys and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30;
        internal const float Eps = 1e-4f;
        internal static bool started;
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Assembly stubs = typeof(Engine).Assembly;
        static double scaled;

        internal class Pending { public MonoBehaviour owner; public string method; public float due, rate; }

        public static IEnumerable<GameObject> SceneRoots =>
            Object.all.OfType<GameObject>().Where(g => !g.destroyed && g.transform.parent_ is null && !g.template).ToList();

        public static void MarkPrefab(GameObject go) => go.template = true;

        public static void Start()
        {
            started = true;
            foreach (var b in behaviours.ToArray())
                if (Live(b) && b.go.activeInHierarchy) Wake(b);
        }

        public static void PressKey(KeyCode key) => Input.down.Add(key);

        public static void Broadcast(string method, object arg = null)
        {
            foreach (var b in behaviours.ToArray())
                if (Live(b)) Call(b, method, arg);
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            scaled += (double)FrameTime * Time.timeScale;
            Time.time = (float)scaled;
            // Every frame advances deltaTime, unscaled time and realtimeSinceStartup by exactly
            // FrameTime, so all of them count simulated frames, while in Unity they follow real
            // frame durations.
            Time.unscaledTime = Time.realtimeSinceStartup = (float)(Time.frameCount * (double)FrameTime);
            var due = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (var a in due) a();
            for (int i = 0; i < behaviours.Count; i++)
            {
                var b = behaviours[i];
                if (Running(b) && !b.started) { b.started = true; Call(b, "Start", null); }
            }
            Each("Update");
            foreach (var p in invokes.ToArray())
            {
                if (p.due > Time.time + Eps || !invokes.Contains(p)) continue;
                if (p.rate > 0 && !p.owner.destroyed) p.due += p.rate; else invokes.Remove(p);
                if (!p.owner.destroyed && !Call(p.owner, p.method, null))
                    Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
            }
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.frame != Time.frameCount && Ready(co)) Advance(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var b in behaviours.ToArray())
                if (b is Animator a && Running(a)) a.Advance(Time.deltaTime);
            Each("LateUpdate");
            Each("OnGUI");
            foreach (var d in doomed.ToArray())
                if (d.due <= Time.time + Eps) { doomed.Remove(d); Kill(d.obj); }
            Object.all.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Input.down.Clear();
        }

        static bool Live(Behaviour b) => !b.destroyed && !b.go.IsTemplate;
        static bool Running(Behaviour b) => b.onEnabled && Live(b);

        static void Each(string method)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && Running(b)) Call(b, method, null);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        // Calls a message by name (any visibility, 0 or 1 parameter) if the component has it.
        internal static bool Call(Component c, string method, object arg)
        {
            var m = Method(c.GetType(), method);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                var r = m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            if (b.enabled && !b.onEnabled && !b.destroyed && b.go.activeInHierarchy) { b.onEnabled = true; Call(b, "OnEnable", null); }
        }

        internal static void Sleep(Behaviour b)
        {
            if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable", null); }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!started || was == now || go.IsTemplate) return;
            foreach (var g in Subtree(go))
                foreach (var b in g.components.OfType<Behaviour>().ToArray())
                    if (now) Wake(b);
                    else { Sleep(b); StopCoroutines(b); }
        }

        // The objects whose activeInHierarchy follows go's: go and its descendants that are active themselves.
        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var ch in go.transform.children.ToArray())
                if (ch.go.active)
                    foreach (var g in Subtree(ch.go)) yield return g;
        }

        static void StopCoroutines(Behaviour b)
        {
            foreach (var co in coroutines) if (co.owner == b) co.done = true;
        }

        static bool Ready(Coroutine co) => co.wait switch
        {
            WaitForSeconds => Time.time + Eps >= co.until,
            Coroutine c => c.done,
            CustomYieldInstruction y => !y.keepWaiting,
            _ => true
        };

        internal static void Advance(Coroutine co)
        {
            co.frame = Time.frameCount;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator inner && y is not CustomYieldInstruction) { co.stack.Push(inner); continue; }
                co.wait = y;
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
        }

        /// <summary>
        /// A Transform passed here is left alone without any message, while Unity logs an error
        /// that a Transform cannot be destroyed.
        /// </summary>
        internal static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = g.Tree(true).ToList();
                var all = tree.SelectMany(x => x.components).ToList();
                bool messages = started && !g.IsTemplate;
                if (messages)
                {
                    foreach (var b in all.OfType<Behaviour>()) Sleep(b);
                    foreach (var b in all.OfType<Behaviour>()) if (b.awoken) Call(b, "OnDestroy", null);
                }
                foreach (var c in all) Drop(c);
                foreach (var x in tree) x.destroyed = true;
                g.transform.parent_?.children.Remove(g.transform);
            }
            else if (o is Component c && c is not Transform)
            {
                if (c is Behaviour b && started && !c.go.IsTemplate)
                {
                    Sleep(b);
                    if (b.awoken) Call(b, "OnDestroy", null);
                }
                Drop(c);
                c.go.components.Remove(c);
            }
            else if (o is not Component) o.destroyed = true;
        }

        static void Drop(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b) StopCoroutines(b);
            invokes.RemoveAll(p => p.owner == c);
        }

        // Instantiate: deep copy of a GameObject hierarchy, references into it remapped to the copy.
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var src = original as GameObject ?? ((Component)original).go;
            var root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            root.template = true;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) CopyFields(c, pair.Value, map, 0);
            root.transform.SetParent(parent, false);
            if (worldPositionStays) root.transform.position = src.transform.position;
            root.template = false;
            if (started && !root.IsTemplate && root.activeInHierarchy)
                foreach (var g in root.Tree(false).ToList())
                    foreach (var b in g.components.OfType<Behaviour>().ToArray()) Wake(b);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<object, object> map)
        {
            var g = new GameObject(s.name) { active = s.active };
            if (s.transform is RectTransform) g.Attach(new RectTransform());
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (var c in s.components.Skip(1))
            {
                var n = (Component)New(c.GetType());
                g.Attach(n);
                map[c] = n;
            }
            foreach (var ch in s.transform.children)
            {
                var t = CloneTree(ch.go, map).transform;
                t.parent_ = g.transform;
                g.transform.children.Add(t);
            }
            return g;
        }

        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (t.Assembly == stubs || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        && Serializable(f.FieldType)))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        internal static bool Serializable(Type t) =>
            t.IsArray ? Serializable(t.GetElementType())
            : IsList(t) ? Serializable(t.GetGenericArguments()[0])
            : t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == stubs
              || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v is null || v is string || v is Delegate || v is Type || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (depth > 10) return v;
            if (v is Array a)
            {
                var b = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return b;
            }
            if (IsList(t))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) l.Add(CopyValue(x, map, depth + 1));
                return l;
            }
            if (!Serializable(t)) return v;
            var n = New(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
