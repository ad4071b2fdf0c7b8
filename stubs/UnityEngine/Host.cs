// Stand-in for Unity's player loop: object registry, lifecycle (Awake, OnEnable, Start, Update, FixedUpdate,
// LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, Destroy, Instantiate's copy, scene loading and the
// fill of unset serialized fields. Only the host (play/ and the tests through it) calls its public members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> all = new List<GameObject>();
        static List<Behaviour> liveList = new List<Behaviour>();
        static bool dirty = true;
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double due, float rate)> invokes = new List<(MonoBehaviour, string, double, float)>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static int suspend;
        internal static AsyncOperation pendingLoad;

        // Script execution order (lower first), as the project's settings give it.
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static TextWriter Log = Console.Error;
        public static int Errors;
        public static bool PointerOverUI;
        // Run by Build after the fill, before the objects wake: the host's last touches to the scene.
        public static Action AfterFill;
        internal static event Action TweenUpdate;
        internal static event Action<float> SpineUpdate;

        public static void Error(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors++;
            Log.WriteLine("error: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // Everything is cleared: a fresh player (tests start each game here).
        public static void Reset()
        {
            foreach (GameObject g in all.ToArray()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            all.Clear(); liveList.Clear(); live = null; running.Clear(); invokes.Clear(); destroys.Clear();
            dirty = true; suspend = 0; pendingLoad = null; Errors = 0; PointerOverUI = false;
            TweenUpdate = null; SpineUpdate = null; DG.Tweening.DOTween.KillAll();
            Time.Reset(); Input.Clear(); PlayerPrefs.Load();
            Physics2D.Reset();
        }

        static List<GameObject> live;
        internal static void Touch() => live = null;
        internal static void Register(GameObject g) { all.Add(g); dirty = true; live = null; }
        internal static List<GameObject> Live() => live ?? (live = all.Where(g => g.activeInHierarchy).ToList());
        internal static IEnumerable<GameObject> SceneObjects() => all.Where(g => !g.destroyed && !g.transform.root.gameObject.isAsset).ToList();
        public static IEnumerable<GameObject> Roots() => all.Where(g => !g.destroyed && !g.isAsset && g.transform.parent == null).ToList();

        internal static void SwapToRect(GameObject g)
        {
            Transform old = g.transform;
            RectTransform r = new RectTransform();
            r.localPosition = old.localPosition; r.localRotation = old.localRotation; r.localScale = old.localScale;
            g.components[g.components.IndexOf(old)] = r;
            r.gameObject = g;
            g.transform = r;
            r.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
            foreach (Transform c in old.children) { c.parentT = r; r.children.Add(c); }
            old.destroyed = true;
        }

        // ---- lifecycle ----
        internal static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type b = t; b != null && b != typeof(MonoBehaviour) && m == null; b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(t, name)] = m;
        }

        internal static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return null;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                // Any message method returning an IEnumerator starts as a coroutine of its script
                // here, Update included; Unity runs Start that way but reports an error for an
                // Update written as a coroutine.
                if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
                return r;
            }
            catch (Exception e) { Error(e); return null; }
        }

        // Sends a message to the scripts of a game object, as SendMessage does.
        public static void Send(GameObject g, string name, params object[] args)
        {
            // Only live scripts, enabled on an active object, get the message; Unity's SendMessage
            // also calls scripts that are disabled.
            foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b && b.live) Call(b, name, args);
        }

        internal static void Activate(Component c)
        {
            if (suspend > 0 || !(c is Behaviour b)) return;
            Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.isEnabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy) { b.live = true; dirty = true; Call(b, "OnEnable"); }
        }

        static void Sleep(Behaviour b, bool stopCoroutines)
        {
            if (b.live) { b.live = false; dirty = true; Call(b, "OnDisable"); }
            if (stopCoroutines && b is MonoBehaviour mb) StopCoroutine(mb, null, null, "*");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspend > 0 || !b.gameObject.activeInHierarchy) return;
            if (b.isEnabled) Wake(b); else Sleep(b, false);
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToArray()) foreach (GameObject d in Tree(c.gameObject)) yield return d;
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            live = null;
            if (suspend > 0 || g.activeInHierarchy == was) return;
            if (!was) ActivateTree(g);
            else foreach (GameObject d in Tree(g).ToList()) foreach (Component c in d.components.ToArray()) if (c is Behaviour b) Sleep(b, true);
        }

        static void ActivateTree(GameObject g)
        {
            foreach (GameObject d in Tree(g).ToList())
                foreach (Component c in d.components.ToArray())
                    if (c is Behaviour b) Wake(b);
        }

        static int Order(Component c) => ExecutionOrder.TryGetValue(c.GetType(), out int o) ? o : 0;

        static List<Behaviour> LiveBehaviours()
        {
            if (dirty)
            {
                all.RemoveAll(g => g.destroyed);
                liveList = all.SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.live)
                    .OrderBy(Order).ThenBy(b => b.id).ToList();
                dirty = false;
            }
            return liveList;
        }

        // Builds the objects made in build() with no lifecycle, fills their unset fields, then wakes them in execution order.
        public static void Build(Action build)
        {
            int start = all.Count;
            suspend++;
            try { build(); }
            finally { suspend--; }
            List<GameObject> made = all.Skip(start).ToList();
            suspend++;
            foreach (GameObject g in made) foreach (Component c in g.components.ToArray()) if (IsScript(c.GetType())) Fill(c, g, g.transform.root.gameObject.isAsset ? 1 : 0);
            Action after = AfterFill;
            AfterFill = null;
            after?.Invoke();
            suspend--;
            foreach (Behaviour b in all.Skip(start).SelectMany(g => g.components).OfType<Behaviour>().OrderBy(Order).ThenBy(b => b.id).ToList()) Wake(b);
        }

        // A prefab: an asset outside the scene, which gets no Awake or Update until it is instantiated.
        public static GameObject Asset(GameObject g) { g.isAsset = true; return g; }

        public static void LoadScene(int index)
        {
            foreach (GameObject g in Roots()) if (!g.keep) DestroyNow(g);
            Build(Scenes[index]);
        }

        // ---- the frame ----
        public const float Step = 0.02f;

        public static void Frame()
        {
            // Each frame moves time by exactly Step, where Unity's frame time varies from frame to
            // frame.
            Time.Advance(Step);
            foreach (Behaviour b in LiveBehaviours().ToList())
                if (b.live && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame, followed by one physics step; Unity runs it
            // as many times as whole fixed steps fit in the elapsed time, which can be zero.
            Each("FixedUpdate");
            Physics2D.Step(Time.fixedDeltaTime);
            Each("Update");
            RunCoroutines(false);
            foreach (var inv in invokes.ToList())
            {
                if (inv.due > Time.timeAsDouble) continue;
                invokes.Remove(inv);
                if (inv.owner.destroyed) continue;
                if (inv.rate >= 0) invokes.Add((inv.owner, inv.method, inv.due + Math.Max(inv.rate, Step), inv.rate));
                Call(inv.owner, inv.method);
            }
            TweenUpdate?.Invoke();
            SpineUpdate?.Invoke(Time.deltaTime);
            Each("LateUpdate");
            RunCoroutines(true);
            foreach (var d in destroys.ToList()) if (d.due <= Time.timeAsDouble) { destroys.Remove(d); DestroyNow(d.obj); }
            // A queued async load reaches 0.9 at the end of the first frame and, once
            // allowSceneActivation is true, loads at the end of a later frame, so the earliest
            // load is two frames on; Unity's timing depends on the loading itself. LoadScene goes
            // through Build, so the new scene's objects wake within this same frame.
            if (pendingLoad != null)
            {
                AsyncOperation op = pendingLoad;
                if (op.progress < 0.9f) op.progress = 0.9f;
                else if (op.allowSceneActivation) { pendingLoad = null; LoadScene(op.scene); op.progress = 1; op.isDone = true; }
            }
            Input.NextFrame();
            PlayerPrefs.Flush();
        }

        public static void Run(float seconds)
        {
            int n = Mathf.Max(1, Mathf.RoundToInt(seconds / Step));
            for (int i = 0; i < n; i++) Frame();
        }

        static void Each(string message)
        {
            foreach (Behaviour b in LiveBehaviours().ToList())
                if (b.live && !b.destroyed && b.started && Find(b.GetType(), message) != null) Call(b, message);
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, root = routine };
            if (routine == null) { c.done = true; return c; }
            if (!owner.gameObject.activeInHierarchy)
            {
                Log.WriteLine("error: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                Errors++;
                c.done = true;
                return c;
            }
            c.stack.Push(routine);
            Advance(c);
            if (!c.done) running.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Error(e); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.until = Time.timeAsDouble + w.seconds;
                if (y is WaitForSecondsRealtime r) c.until = Time.realtimeSinceStartupAsDouble + r.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.timeAsDouble >= c.until - 1e-6;
                case WaitForSecondsRealtime _: return !endOfFrame && Time.realtimeSinceStartupAsDouble >= c.until - 1e-6;
                case CustomYieldInstruction y: return !endOfFrame && !y.keepWaiting;
                case Coroutine o: return !endOfFrame && o.done;
                case AsyncOperation a: return !endOfFrame && a.isDone;
                // Plain null, WaitForFixedUpdate and any other yielded value resume in the Update
                // pass of the next frame; Unity resumes a WaitForFixedUpdate right after the fixed
                // step instead.
                default: return !endOfFrame && c.frame < Time.frameCount;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
            running.RemoveAll(c => c.done);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator e, string method = null)
        {
            foreach (Coroutine c in running)
                if (c.owner == owner && (c == co || (e != null && c.root == e) || method == "*" || (method != null && c.root != null && c.root.GetType().Name.Contains("<" + method + ">"))))
                    c.done = true;
            // The handle passed in is stopped even if another script started it; Unity's
            // StopCoroutine only stops coroutines running on the script it is called on.
            if (co != null) co.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate) => invokes.Add((owner, method, Time.timeAsDouble + time, rate));
        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Any(i => i.owner == owner && i.method == method);

        // ---- destroy ----
        internal static void Destroy(Object o, float t)
        {
            if (ReferenceEquals(o, null)) return;
            destroys.Add((o, Time.timeAsDouble + t));
        }

        public static void DestroyNow(Object o)
        {
            // A Transform passed here takes its whole game object with it; Unity refuses to
            // destroy a Transform component and logs an error instead.
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g)
            {
                List<GameObject> tree = Tree(g).ToList();
                foreach (GameObject d in tree) foreach (Component c in d.components.ToArray()) if (c is Behaviour b) Sleep(b, true);
                foreach (GameObject d in tree) foreach (Component c in d.components.ToArray()) if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
                foreach (GameObject d in tree) { d.destroyed = true; foreach (Component c in d.components) c.destroyed = true; }
                g.transform.parentT?.children.Remove(g.transform);
                dirty = true;
                live = null;
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c)
            {
                if (c is Behaviour b) { Sleep(b, true); if (b.awoken) Call(b, "OnDestroy"); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                dirty = true;
            }
            else o.destroyed = true;
        }

        // ---- Instantiate: a copy of the serialized fields, with references inside the copied tree pointing to the copies ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            if (src == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            suspend++;
            GameObject clone;
            try
            {
                clone = CloneTree(src, map);
                clone.name = src.name + "(Clone)";
                foreach (var kv in map.ToList()) if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
                if (parent != null) clone.transform.SetParent(parent, worldStays);
                if (pos.HasValue) { clone.transform.position = pos.Value; clone.transform.rotation = rot.Value; }
            }
            finally { suspend--; }
            if (clone.activeInHierarchy) ActivateTree(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.selfActive = src.selfActive;
            if (src.transform is RectTransform sr)
            {
                SwapToRect(g);
                RectTransform r = (RectTransform)g.transform;
                r.sizeDelta = sr.sizeDelta; r.anchorMin = sr.anchorMin; r.anchorMax = sr.anchorMax; r.pivot = sr.pivot; r.offsetMin = sr.offsetMin; r.offsetMax = sr.offsetMax;
            }
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                g.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).isEnabled = b.isEnabled;
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        internal static FieldInfo[] SerializedFields(Type t)
        {
            if (fieldCache.TryGetValue(t, out FieldInfo[] fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type b = t; b != null && b != typeof(Object) && b != typeof(object); b = b.BaseType)
                list.AddRange(b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
            return fieldCache[t] = list.ToArray();
        }

        static readonly object Skip = new object();

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A null stays null in the copy; Unity's serializer keeps no null for strings, arrays,
            // lists or serializable classes and gives the clone empty ones.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (v is string || t.IsValueType) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CopyValue(e, map));
                return n;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !(v is Events.UnityEventBase))
            {
                object n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map);
                return n;
            }
            return Skip;
        }

        // ---- the loader's fill of unset serialized fields ----
        static bool IsScript(Type t) => typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Host).Assembly;

        // Scene objects get a placeholder for each unset reference; prefabs (and placeholders) only empty values.
        // Fields hidden from the inspector, and references to scripts with no object in the scene, are left unset.
        static void Fill(object o, GameObject owner, int depth)
        {
            foreach (FieldInfo f in SerializedFields(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                if (typeof(Object).IsAssignableFrom(f.FieldType) && (depth > 0 || f.IsDefined(typeof(HideInInspector), false))) continue;
                Type ft = f.FieldType;
                object v = null;
                if (ft == typeof(string)) v = "";
                else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                else if (typeof(Object).IsAssignableFrom(ft)) v = Placeholder(ft, f.Name, owner, depth);
                else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Events.UnityEventBase).IsAssignableFrom(ft))
                {
                    v = Activator.CreateInstance(ft, true);
                    Fill(v, owner, depth);
                }
                if (v != null) f.SetValue(o, v);
            }
        }

        /// <summary>
        /// Unity leaves an unassigned reference null. Here a GameObject field gets a new inactive
        /// child named after the field, a Collider2D field gets a child with a BoxCollider2D, any
        /// other concrete engine component gets a child carrying it, and a field of another Object
        /// type gets a bare new instance.
        /// </summary>
        static Object Placeholder(Type ft, string name, GameObject owner, int depth)
        {
            if (ft == typeof(GameObject))
            {
                GameObject g = Child(name, owner);
                g.selfActive = false;
                return g;
            }
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (IsScript(ft)) return SceneObjects().SelectMany(g => g.components).FirstOrDefault(ft.IsInstanceOfType) as Component;
                if (ft == typeof(Collider2D)) ft = typeof(BoxCollider2D);
                if (ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) return null;
                GameObject c = Child(name, owner);
                if (ft == typeof(Transform)) return c.transform;
                return c.AddComponent(ft);
            }
            if (ft.IsAbstract) return null;
            Object a = (Object)Activator.CreateInstance(ft);
            a.name = name;
            return a;
        }

        static GameObject Child(string name, GameObject owner)
        {
            GameObject g = new GameObject(name);
            if (owner.transform is RectTransform) SwapToRect(g);
            g.transform.SetParent(owner.transform, false);
            return g;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float s) { seconds = s; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> p;
        public WaitWhile(Func<bool> predicate) { p = predicate; }
        public override bool keepWaiting => p();
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> p;
        public WaitUntil(Func<bool> predicate) { p = predicate; }
        public override bool keepWaiting => !p();
    }
}
