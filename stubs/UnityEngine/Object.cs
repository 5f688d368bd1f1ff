// Stand-in for the Unity engine's object model (Unity 3.5-era meaning): objects, game objects, components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        internal readonly int id = ++nextId;
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return id; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static Object Instantiate(Object original) { return World.Clone(original); }
        /// <summary>
        /// The clone runs Awake and OnEnable before the position and rotation are set, unless a
        /// batch is open, so Awake sees the source's place; Unity places the clone first.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = World.Clone(original);
            Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
            t.position = position;
            t.rotation = rotation;
            return o;
        }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { World.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.keepOnLoad = true;
        }
        /// <summary>
        /// Gives the bare name, whereas Unity's ToString adds the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, isPrefab, keepOnLoad;
        internal readonly Transform cachedTransform;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            cachedTransform = new Transform();
            cachedTransform.gameObject = this;
            components.Add(cachedTransform);
            World.Register(this);
        }

        public Transform transform { get { return cachedTransform; } }
        public GameObject gameObject { get { return this; } }

        // Unity 3.5: the object's own flag; it takes part only while the flag is on.
        public bool active { get { return selfActive; } set { World.SetActive(this, value); } }
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in cachedTransform.Subtree()) World.SetActive(t.gameObject, state);
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        internal Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>() where T : Component
        {
            foreach (Transform t in cachedTransform.Subtree())
                if (t.gameObject.selfActive) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return null;
        }
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Transform t in cachedTransform.Subtree())
                if (t.gameObject.selfActive)
                    foreach (Component c in t.gameObject.components) if (!c.destroyed && c is T) list.Add((T)c);
            return list.ToArray();
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            World.FillSerializedDefaults(c);
            c.gameObject = this;
            components.Add(c);
            World.ComponentAdded(c);
            return c;
        }

        /// <summary>
        /// A message that no method answers is dropped silently here, whereas Unity's default logs
        /// an error for a missing receiver.
        /// </summary>
        public void SendMessage(string methodName) { World.Send(this, methodName, null); }
        public void SendMessage(string methodName, object value) { World.Send(this, methodName, value); }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in World.objects) if (World.Live(go) && go.name == name) return go;
            return null;
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Collider collider { get { return gameObject.collider; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Camera camera { get { return gameObject.camera; } }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set { if (enabledFlag != value) { enabledFlag = value; World.Refresh(gameObject); } }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isOn;

        public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }
    }

    public class ScriptableObject : Object { }
}
