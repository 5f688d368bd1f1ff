// Stand-in for the Unity engine's player loop: lifecycle messages, coroutines, cloning, destruction,
// levels, plain physics and visibility. Driven by the host through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<GameObject> pending = new List<GameObject>();
        static Dictionary<Object, float> destroyQueue = new Dictionary<Object, float>();
        static Dictionary<long, Physics.Contact> contacts = new Dictionary<long, Physics.Contact>();
        static HashSet<Renderer> visible = new HashSet<Renderer>();
        internal static Dictionary<int, Action> levels = new Dictionary<int, Action>();
        internal static int loadedLevel = -1, frame, fixedStep, batch, phase;
        static float fixedAccumulator;
        static int asyncLevel = -1;
        static AsyncOperation asyncOp;
        internal static event Action OnReset;

        internal static void Reset()
        {
            objects = new List<GameObject>(); behaviours = new List<MonoBehaviour>(); coroutines = new List<Coroutine>();
            pending = new List<GameObject>(); destroyQueue = new Dictionary<Object, float>();
            contacts = new Dictionary<long, Physics.Contact>(); visible = new HashSet<Renderer>(); levels = new Dictionary<int, Action>();
            loadedLevel = -1; frame = 0; fixedStep = 0; batch = 0; fixedAccumulator = 0; asyncLevel = -1; asyncOp = null;
            // Random starts again from the fixed seed 1 after each reset, whereas Unity seeds from
            // a varying value at startup.
            Time.Reset(); Input.Reset(); Random.seed = 1; PlayerPrefs.Reset(); Application.Reset(); Screen.width = 960; Screen.height = 640;
            if (OnReset != null) OnReset();
        }

        internal static bool Live(GameObject go) { return (object)go != null && !go.destroyed && go.selfActive && !go.transform.root.gameObject.isPrefab; }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) { behaviours.Add(mb); Refresh(c.gameObject); }
        }

        // Unity serialises a null string field as an empty one.
        internal static void FillSerializedDefaults(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
                if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
        }

        internal static void BeginBatch() { batch++; }
        internal static void EndBatch()
        {
            if (--batch > 0) return;
            for (int i = 0; i < pending.Count; i++) Refresh(pending[i]);
            pending.Clear();
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.selfActive == value) return;
            go.selfActive = value;
            Refresh(go);
        }

        // Awake when a behaviour first sits on an active object; OnEnable and OnDisable as it starts
        // and stops taking part.
        internal static void Refresh(GameObject go)
        {
            if (batch > 0) { if (!pending.Contains(go)) pending.Add(go); return; }
            if (go.destroyed || go.transform.root.gameObject.isPrefab) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (go.selfActive && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                bool on = mb.awoken && go.selfActive && mb.enabled && !mb.destroyed && !go.destroyed;
                if (on == mb.isOn) continue;
                mb.isOn = on;
                if (!go.selfActive) StopCoroutines(mb);
                Call(mb, on ? "OnEnable" : "OnDisable");
            }
        }

        static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
            methodCache[key] = m;
            return m;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            object[] pass = m.GetParameters().Length == 0 ? null : new object[] { args.Length > 0 ? args[0] : null };
            try
            {
                object r = m.Invoke(mb, pass);
                // Any message whose method returns an IEnumerator becomes a coroutine, Update and
                // LateUpdate included; Unity runs Start as a coroutine but logs an error for
                // Update.
                if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }

        internal static void Send(GameObject go, string name, object value)
        {
            if ((object)go == null || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, name, value);
        }

        internal static void Broadcast(string name, object value)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.isOn) Call(mb, name, value);
        }

        // ---- Cloning (Instantiate) ----
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            BeginBatch();
            foreach (Transform t in src.transform.Subtree())
            {
                GameObject o = t.gameObject;
                GameObject n = new GameObject(o == src ? o.name + "(Clone)" : o.name);
                n.tag = o.tag; n.layer = o.layer; n.selfActive = o.selfActive;
                map[o] = n; map[t] = n.transform;
                if (o != src) n.transform.SetParentRaw((Transform)map[t.parent]);
                n.transform.localPosition = t.localPosition; n.transform.localRotation = t.localRotation; n.transform.localScale = t.localScale;
                foreach (Component c in o.components)
                {
                    if (c is Transform || c.destroyed) continue;
                    Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    nc.gameObject = n;
                    n.components.Add(nc);
                    map[c] = nc;
                }
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            }
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Value is Component && !(pair.Value is Transform)) ComponentAdded((Component)pair.Value);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Value is GameObject) Refresh((GameObject)pair.Value);
            EndBatch();
            return map[original];
        }

        static Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (Serializable(f.FieldType)) list.Add(f);
                }
            fieldCache[type] = list;
            return list;
        }
        /// <summary>
        /// Only primitives, enums, strings, engine objects, UnityEngine value types and arrays of
        /// these count, so Instantiate leaves List fields and custom serializable classes at their
        /// defaults, while Unity copies them.
        /// </summary>
        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine");
        }
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array a = value as Array;
            if (a == null) return value;
            Array copy = (Array)a.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
            return copy;
        }

        // ---- Destruction ----
        internal static void Destroy(Object obj, float delay)
        {
            if ((object)obj == null || obj.destroyed) return;
            float when = delay > 0 ? Time.time + delay : float.NegativeInfinity;
            float old;
            if (!destroyQueue.TryGetValue(obj, out old) || when < old) destroyQueue[obj] = when;
        }

        // An object destroyed before its first frame never starts.
        static bool DestroyPending(GameObject go)
        {
            float when;
            for (Transform t = go.transform; t != null; t = t.parent)
                if (destroyQueue.TryGetValue(t.gameObject, out when) && when == float.NegativeInfinity) return true;
            return false;
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                // Destroying a Transform is ignored silently, whereas Unity logs an error.
                if (c is Transform) return;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) { Retire(mb); behaviours.Remove(mb); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            List<Transform> tree = go.transform.Subtree();
            foreach (Transform t in tree)
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).isOn) { ((MonoBehaviour)c).isOn = false; Call((MonoBehaviour)c, "OnDisable"); }
            foreach (Transform t in tree)
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is MonoBehaviour) { Retire((MonoBehaviour)c); behaviours.Remove((MonoBehaviour)c); }
            foreach (Transform t in tree)
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
                objects.Remove(t.gameObject);
            }
            go.transform.SetParentRaw(null);
        }
        static void Retire(MonoBehaviour mb)
        {
            if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
            StopCoroutines(mb);
            if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            mb.destroyed = true;
        }

        // ---- Levels ----
        internal static void LoadLevel(int index)
        {
            Action builder;
            if (!levels.TryGetValue(index, out builder)) { Debug.LogError("Level " + index + " is not registered"); return; }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || go.transform.parent != null || go.keepOnLoad) continue;
                // Prefab roots are dropped with the old level, so references to them turn null
                // afterwards, whereas Unity's prefab assets outlive a level load.
                if (go.isPrefab) { foreach (Transform t in go.transform.Subtree()) { t.gameObject.destroyed = true; objects.Remove(t.gameObject); } }
                else DestroyNow(go);
            }
            loadedLevel = index;
            // No OnLevelWasLoaded message is sent after the build, unlike Unity.
            Build(builder);
        }
        internal static void Build(Action builder) { BeginBatch(); try { builder(); } finally { EndBatch(); } }
        internal static AsyncOperation LoadLevelAsync(int index)
        {
            // Nothing loads in the background: the level loads whole at the end of the next Step,
            // and isDone turns true right after.
            asyncLevel = index;
            asyncOp = new AsyncOperation();
            return asyncOp;
        }

        // ---- Coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (object)owner) co.done = true;
            coroutines.RemoveAll(c => c.done);
        }
        static void Advance(Coroutine co)
        {
            if (co.done) return;
            // A coroutine on an inactive or destroyed owner ends silently, whereas Unity logs an
            // error when one is started on an inactive object.
            if (co.owner.destroyed || !Live(co.owner.gameObject)) { co.done = true; return; }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            co.waitFrame = frame; co.waitPhase = phase; co.waitFixed = fixedStep;
            if (!more) { Finish(co); return; }
            object y = co.routine.Current;
            co.wait = y;
            if (y is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
        }
        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (Coroutine parent in coroutines.ToArray())
                if (!parent.done && parent.wait == (object)co) Advance(parent);
        }
        static void RunCoroutines(int kind)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                object y = co.wait;
                bool ready;
                if (kind == 1) ready = y is WaitForFixedUpdate && fixedStep > co.waitFixed;
                else if (kind == 2) ready = y is WaitForEndOfFrame && (frame > co.waitFrame || co.waitPhase < 5);
                else if (y is WaitForSeconds) ready = frame > co.waitFrame && Time.time >= co.resumeTime;
                else if (y is AsyncOperation) ready = frame > co.waitFrame && ((AsyncOperation)y).isDone;
                else if (y is Coroutine) ready = ((Coroutine)y).done && frame > co.waitFrame;
                else ready = !(y is WaitForFixedUpdate || y is WaitForEndOfFrame) && frame > co.waitFrame;
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- The frame ----
        internal static void Step(float dt)
        {
            frame++;
            FlushDestroyed(float.NegativeInfinity);
            Time.Advance(dt);
            Input.NextFrame();
            phase = 0;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.isOn && !mb.started && !DestroyPending(mb.gameObject)) { mb.started = true; Call(mb, "Start"); }
            phase = 1;
            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                fixedStep++;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.isOn && mb.started) Call(mb, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime, contacts);
                RunCoroutines(1);
            }
            Time.deltaTime = frameDelta;
            phase = 2;
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.isOn && mb.started) Call(mb, "Update");
            phase = 3;
            RunCoroutines(0);
            phase = 4;
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.isOn && mb.started) Call(mb, "LateUpdate");
            UpdateVisibility();
            phase = 5;
            RunCoroutines(2);
            FlushDestroyed(Time.time);
            if (asyncLevel >= 0)
            {
                int level = asyncLevel; AsyncOperation op = asyncOp;
                asyncLevel = -1; asyncOp = null;
                LoadLevel(level);
                op.isDone = true;
            }
        }

        // What the host destroyed between frames goes before the next frame starts.
        static void FlushDestroyed(float upTo)
        {
            foreach (KeyValuePair<Object, float> d in new List<KeyValuePair<Object, float>>(destroyQueue))
                if (d.Value <= upTo) { destroyQueue.Remove(d.Key); DestroyNow(d.Key); }
        }

        static void UpdateVisibility()
        {
            Camera[] cams = Camera.allCameras;
            foreach (GameObject go in objects.ToArray())
            {
                Renderer r = go.GetComponent<Renderer>();
                if (r == null) continue;
                bool was = visible.Contains(r);
                if (!Live(go)) { if (was) visible.Remove(r); continue; }
                bool now = false;
                // Only the object's position is tested against each camera, not its renderer's
                // bounds as in Unity.
                if (r.enabled)
                    foreach (Camera c in cams)
                        if ((c.cullingMask & (1 << go.layer)) != 0 && c.Sees(go.transform.position)) { now = true; break; }
                if (now == was) continue;
                if (now) visible.Add(r); else visible.Remove(r);
                Send(go, now ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
        }
    }
}
