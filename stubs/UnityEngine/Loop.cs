// Stand-in for Unity's engine (UnityEngine.dll): the player loop. Scene loading, lifecycle messages
// found by reflection, fixed 1/60 s frames, coroutines, Invoke, trigger overlaps, deferred destroys,
// Instantiate's deep clone and the blank placeholders that stand for missing scene content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a simulated player loop for the game's behaviours. Scenes load between BeginLoad and
    /// EndLoad, lifecycle messages are found by reflection, and Frame advances one fixed 1/60 s
    /// step through Start, FixedUpdate, Update, coroutines, Invoke, FrameUpdate, LateUpdate,
    /// triggers and queued destroys. All state lives in static lists that Unload empties, so only
    /// one scene is live at a time. Clone copies a hierarchy under the same deferral as loading,
    /// and null object fields of the game's components get blank placeholder objects.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool stopped, done;
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine waitFor;
        internal CustomYieldInstruction waitCustom;
    }

    /// <summary>The loop that Unity's player runs; the host drives it frame by frame.</summary>
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Tuple<double, Action>> scheduled = new List<Tuple<double, Action>>();
        static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
        static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
        static int deferDepth;
        static readonly List<Component> deferred = new List<Component>();

        /// <summary>Runs once a frame after coroutines and Invoke (tweens, touch input).</summary>
        public static event Action FrameUpdate;
        /// <summary>Runs when the scene is unloaded, so that stand-ins drop their state.</summary>
        public static event Action Unloaded;

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(g => !g.asset && !g.destroyed); } }

        // ---- scene loading ----
        /// <summary>Objects made until EndLoad wait, as a scene being loaded does; then placeholders fill
        /// the null object fields of the game's components and Awake/OnEnable run in creation order.</summary>
        public static void BeginLoad() { deferDepth++; }
        public static void EndLoad()
        {
            for (int i = 0; i < deferred.Count; i++) FillPlaceholders(deferred[i]);
            AwakenAll(TakeDeferred());
        }

        static List<Component> TakeDeferred()
        {
            deferDepth--;
            var list = deferred.ToList();
            if (deferDepth == 0) deferred.Clear();
            return list;
        }

        static void AwakenAll(List<Component> list)
        {
            foreach (var c in list)
                if (c is MonoBehaviour m && !m.destroyed && !m.gameObject.asset && m.gameObject.activeInHierarchy) Awaken(m);
        }

        public static void Unload()
        {
            foreach (var g in objects.ToArray()) if (g.transform.parentValue == null) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); scheduled.Clear(); destroyQueue.Clear();
            touching.Clear(); deferred.Clear(); deferDepth = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Save();
            PlayerPrefs.Forget();
            if (Unloaded != null) Unloaded();
        }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour m) behaviours.Add(m);
            if (deferDepth > 0) { deferred.Add(c); return; }
            if (c is MonoBehaviour mb && !c.gameObject.asset && c.gameObject.activeInHierarchy) Awaken(mb);
        }

        static void Awaken(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake", null);
            }
            if (m.enabled && !m.onEnableCalled && !m.destroyed && m.gameObject.activeInHierarchy)
            {
                m.onEnableCalled = true;
                Send(m, "OnEnable", null);
            }
        }

        static void Disable(MonoBehaviour m)
        {
            if (m.onEnableCalled)
            {
                m.onEnableCalled = false;
                Send(m, "OnDisable", null);
            }
        }

        internal static void ActiveChanged(GameObject go, bool now)
        {
            if (go.asset || deferDepth > 0) return;
            var list = new List<MonoBehaviour>();
            WalkActiveSelf(go, g => list.AddRange(g.components.OfType<MonoBehaviour>()));
            foreach (var m in list)
            {
                if (m.destroyed) continue;
                if (now) Awaken(m);
                else
                {
                    Disable(m);
                    StopCoroutines(m);
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour m, bool value)
        {
            if (deferDepth > 0) return;
            if (value) Awaken(m); else Disable(m);
        }

        public static void Walk(GameObject go, Action<GameObject> visit)
        {
            visit(go);
            foreach (var c in go.transform.children.ToArray()) Walk(c.gameObject, visit);
        }

        static void WalkActiveSelf(GameObject go, Action<GameObject> visit)
        {
            visit(go);
            foreach (var c in go.transform.children.ToArray()) if (c.gameObject.activeSelfValue) WalkActiveSelf(c.gameObject, visit);
        }

        // ---- messages ----
        public static MethodInfo FindMessage(Type type, string name)
        {
            var key = type.FullName + ":" + name;
            MethodInfo found;
            if (messageCache.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(mi => mi.Name == name && mi.GetParameters().Length <= 1)
                    .OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            messageCache[key] = found;
            return found;
        }

        internal static bool HasMessage(MonoBehaviour m, string name) { return FindMessage(m.GetType(), name) != null; }

        /// <summary>Calls a message by name, as Unity does; an exception is logged and the loop goes on.</summary>
        public static void Send(MonoBehaviour m, string name, object arg)
        {
            var mi = FindMessage(m.GetType(), name);
            if (mi == null) return;
            try
            {
                var ps = mi.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { ConvertArg(arg, ps[0].ParameterType) };
                var result = mi.Invoke(m, args);
                if (result is IEnumerator e) StartCoroutine(m, e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        static object ConvertArg(object arg, Type type)
        {
            if (arg == null || type.IsInstanceOfType(arg)) return arg;
            if (arg is string s)
            {
                if (type.IsEnum) return Enum.Parse(type, s);
                return Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return arg;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines) if (ReferenceEquals(c.owner, owner)) c.stopped = true;
        }

        static void Step(Coroutine c)
        {
            c.waitFor = null; c.waitCustom = null; c.resumeFrame = 0; c.resumeTime = 0;
            while (!c.stopped)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is WaitForSeconds w) { c.resumeTime = Time.timeValue + w.seconds; return; }
                if (y is Coroutine other) { c.waitFor = other; return; }
                if (y is CustomYieldInstruction cy) { c.waitCustom = cy; return; }
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.resumeFrame = Time.frameCount + 1;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitFor != null) return c.waitFor.done || c.waitFor.stopped;
            if (c.waitCustom != null) return !c.waitCustom.keepWaiting;
            if (c.resumeTime > 0) return Time.timeValue >= c.resumeTime - 1e-6;
            return Time.frameCount >= c.resumeFrame;
        }

        internal static void Schedule(float delay, Action action)
        {
            scheduled.Add(Tuple.Create(Time.timeValue + delay, action));
        }

        // ---- the frame ----
        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, Invoke, tweens and input,
        /// trigger overlaps, then deferred destroys.</summary>
        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            behaviours.RemoveAll(b => b.destroyed);
            var live = behaviours.ToArray();
            foreach (var m in live)
                if (Runs(m) && !m.started) { m.started = true; Send(m, "Start", null); }
            // FixedUpdate runs exactly once each frame here, whereas Unity runs it zero or more
            // times per frame on its own fixed timestep.
            foreach (var m in live) if (Runs(m) && m.started) Send(m, "FixedUpdate", null);
            foreach (var m in live) if (Runs(m) && m.started) Send(m, "Update", null);
            foreach (var c in coroutines.ToArray())
            {
                if (c.stopped || c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.stopped = true; continue; }
                if (Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.stopped || c.done);
            foreach (var s in scheduled.Where(s => s.Item1 <= Time.timeValue + 1e-6).ToArray())
            {
                scheduled.Remove(s);
                try { s.Item2(); } catch (Exception ex) { Debug.LogException(ex); }
            }
            if (FrameUpdate != null)
            {
                try { FrameUpdate(); } catch (Exception ex) { Debug.LogException(ex); }
            }
            foreach (var m in live) if (Runs(m) && m.started) Send(m, "LateUpdate", null);
            // Trigger messages come after LateUpdate here, whereas Unity sends them during its
            // physics step, right after FixedUpdate.
            Triggers();
            foreach (var o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
        }

        static bool Runs(MonoBehaviour m)
        {
            return !m.destroyed && m.awoken && m.enabled && !m.gameObject.asset && m.gameObject.activeInHierarchy;
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void RunSeconds(float seconds) { RunFrames(Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4))); }

        // ---- physics triggers ----
        static void Triggers()
        {
            // Only BoxCollider components take part here, while in Unity sphere, capsule and mesh
            // colliders raise trigger messages too.
            var colliders = objects.Where(g => !g.asset && !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled && !c.destroyed).ToArray();
            var now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var a = colliders[i]; var b = colliders[j];
                    if (a.gameObject == b.gameObject) continue;
                    // The Rigidbody must sit on the collider's own object here, whereas Unity also
                    // counts a Rigidbody on a parent object.
                    if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.Bounds().Overlaps(b.Bounds())) now.Add(Tuple.Create<Collider, Collider>(a, b));
                }
            foreach (var p in now.Where(p => !touching.Contains(p)).ToArray())
            {
                SendAll(p.Item1.gameObject, "OnTriggerEnter", p.Item2);
                SendAll(p.Item2.gameObject, "OnTriggerEnter", p.Item1);
            }
            foreach (var p in touching.Where(p => !now.Contains(p)).ToArray())
            {
                if (!p.Item1.destroyed && !p.Item2.destroyed)
                {
                    SendAll(p.Item1.gameObject, "OnTriggerExit", p.Item2);
                    SendAll(p.Item2.gameObject, "OnTriggerExit", p.Item1);
                }
            }
            // Only Enter and Exit are sent here; Unity also sends OnTriggerStay on every physics
            // step while a pair overlaps.
            touching.Clear();
            touching.UnionWith(now);
        }

        static void SendAll(GameObject go, string message, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            // Runs(m) skips disabled behaviours here, but Unity sends trigger messages to disabled
            // MonoBehaviours as well.
            foreach (var m in go.components.OfType<MonoBehaviour>().ToArray()) if (Runs(m)) Send(m, message, arg);
        }

        // ---- destroy ----
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour m)
            {
                Disable(m);
                StopCoroutines(m);
                if (m.awoken) Send(m, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        // ---- Instantiate ----
        static readonly HashSet<string> engineFields = new HashSet<string> { "destroyed", "owner", "parentValue", "children", "awoken", "started", "onEnableCalled", "nameValue" };

        internal static Object Clone(Object original, Transform parent)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) { var copy = original.ShallowCopy(); copy.destroyed = false; return copy; }
            var map = new Dictionary<Object, Object>();
            deferDepth++;
            var root = CloneTree(srcGo, map);
            var made = TakeDeferred();
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
            if (parent != null) root.transform.SetParent(parent, false);
            AwakenAll(made);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, isPlaceholder = src.isPlaceholder };
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var type = c.GetType();
                var nc = (Component)Activator.CreateInstance(type, true);
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
                ComponentAdded(nc);
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.parentValue = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is MonoBehaviour && ((Behaviour)src).enabled != ((Behaviour)dst).enabled) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
            // Every instance field is copied here, private and non-serialized ones included,
            // whereas Unity's Instantiate copies only serialized fields and leaves the others at
            // their initial values.
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engineFields.Contains(f.Name) || f.IsInitOnly && f.FieldType.IsGenericType) continue;
                    if (f.DeclaringType == typeof(Behaviour)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (value is Array arr)
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // A list of non-Object items, such as a List<int>, comes back as the same instance, so
            // the original and the clone share it, whereas Unity gives the clone its own copy of a
            // serialized list.
            return value;
        }

        // ---- placeholders ----
        public static GameObject MakePlaceholder(string name, Transform parent)
        {
            var go = new GameObject(name) { isPlaceholder = true };
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>What a placeholder gives for a component it lacks: the component, its own object fields
        /// filled as a scene's are, and a blank sprite for a sprite renderer.</summary>
        internal static Component AddToPlaceholder(GameObject go, Type type)
        {
            BeginLoad();
            var c = go.AddComponent(type);
            if (c is SpriteRenderer sr) sr.sprite = new Sprite { name = go.name };
            EndLoad();
            return c;
        }

        static readonly Type[] assetTypes = { typeof(Sprite), typeof(Texture2D), typeof(Texture), typeof(Material), typeof(Mesh), typeof(AudioClip) };

        /// <summary>A null field of the game's own component that holds a Unity object gets a blank
        /// placeholder named after the field: a child object, a child with that component, or a blank
        /// asset. A field named ViewObject is filled first, and the others go under it.</summary>
        static void FillPlaceholders(Component c)
        {
            if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(Object).Assembly) return;
            var fields = new List<FieldInfo>();
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), false)));
            var parent = c.transform;
            var view = fields.FirstOrDefault(f => f.Name == "ViewObject" && f.FieldType == typeof(GameObject));
            if (view != null)
            {
                if (!(Object)view.GetValue(c)) view.SetValue(c, MakePlaceholder("ViewObject", parent));
                parent = ((GameObject)view.GetValue(c)).transform;
            }
            foreach (var f in fields)
            {
                var type = f.FieldType;
                // Unity's serializer never leaves a string, array or list field null.
                if (f.GetValue(c) == null && type == typeof(string)) f.SetValue(c, "");
                else if (f.GetValue(c) == null && type.IsArray) f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                else if (f.GetValue(c) == null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(type));
                // Unity leaves an unassigned object reference field null, while here such a field
                // gets a new blank object, child or asset.
                if (!typeof(Object).IsAssignableFrom(type) || (Object)f.GetValue(c)) continue;
                if (f.IsDefined(typeof(HideInInspector), false) || f.IsNotSerialized) continue;
                object value = null;
                if (type == typeof(GameObject)) value = MakePlaceholder(f.Name, parent);
                else if (typeof(Transform).IsAssignableFrom(type)) value = MakePlaceholder(f.Name, parent).transform;
                else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) value = MakePlaceholder(f.Name, parent).AddComponent(type);
                else if (assetTypes.Contains(type)) { var a = (Object)Activator.CreateInstance(type, true); a.name = f.Name; value = a; }
                if (value != null) f.SetValue(c, value);
            }
        }
    }
}
