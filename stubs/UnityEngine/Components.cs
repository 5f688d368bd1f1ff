// Stand-in for Unity's built-in components (Unity 3.5-era meaning): camera, plain physics, and
// state-only renderers, audio, particles, animation and projector.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }
    public enum RigidbodyInterpolation { None, Interpolate }

    public class Camera : Behaviour
    {
        public float orthographicSize = 100f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public bool orthographic = true;
        public int cullingMask = -1;
        public Rect rect = new Rect(0, 0, 1, 1);

        public float aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c;
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (GameObject go in World.objects)
                    if (World.Live(go)) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) list.Add(c); }
                return list.ToArray();
            }
        }
        /// <summary>
        /// ScreenToWorldPoint, WorldToScreenPoint and Sees always project orthographically and
        /// ignore orthographic and the clip planes. In Unity a perspective camera projects through
        /// its frustum.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float pw = rect.width * Screen.width, ph = rect.height * Screen.height;
            float nx = (p.x - rect.x * Screen.width) / pw * 2 - 1, ny = (p.y - rect.y * Screen.height) / ph * 2 - 1;
            return transform.position + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float pw = rect.width * Screen.width, ph = rect.height * Screen.height;
            return new Vector3(rect.x * Screen.width + (l.x / (orthographicSize * aspect) + 1) / 2 * pw,
                               rect.y * Screen.height + (l.y / orthographicSize + 1) / 2 * ph, l.z);
        }
        internal bool Sees(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return Math.Abs(l.x) <= orthographicSize * aspect && Math.Abs(l.y) <= orthographicSize;
        }
    }

    /// <summary>
    /// Nothing here applies gravity or drag, and maxAngularVelocity is enforced only when torque is
    /// added. Unity's Rigidbody falls under gravity by default, slows by its drag settings and
    /// clamps spin during simulation.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, maxAngularVelocity = 7f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mode); }
        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += Change(torque, mode);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.rotation * torque, mode); }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }
        Vector3 Change(Vector3 f, ForceMode mode)
        {
            return mode == ForceMode.Impulse ? f / mass : f / mass * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool enabledFlag = true;
        public bool isTrigger;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        /// <summary>
        /// Rotation is ignored, so a turned box keeps its unrotated axis-aligned size; Unity's
        /// bounds enclose the rotated box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float worldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        public override Bounds bounds { get { float r = worldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2); } }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    internal static class Physics
    {
        // Pairs that overlapped after the last step, with whether a trigger is among them.
        internal class Contact { public Collider a, b; public bool trigger; }

        /// <summary>
        /// Bodies pass through one another: overlaps raise messages but are never pushed apart, and
        /// collisions send only OnCollisionEnter. Unity resolves contacts and also sends
        /// OnCollisionStay and OnCollisionExit. Unity sends no collision messages when a kinematic
        /// body meets a static collider or another kinematic body; this step does.
        /// </summary>
        internal static void Step(float dt, Dictionary<long, Contact> contacts)
        {
            List<Collider> cols = new List<Collider>();
            foreach (GameObject go in World.objects.ToArray())
            {
                if (!World.Live(go)) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null && !rb.isKinematic) Move(rb, dt);
                foreach (Component c in go.components) if (c is Collider && ((Collider)c).enabled) cols.Add((Collider)c);
            }
            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    if (!Overlap(a, b)) continue;
                    // The trigger's own object hears first.
                    if (b.isTrigger && !a.isTrigger) { Collider t = a; a = b; b = t; }
                    long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
                    bool trigger = a.isTrigger || b.isTrigger;
                    now[key] = new Contact { a = a, b = b, trigger = trigger };
                    bool before = contacts.ContainsKey(key);
                    Collider ca = a, cb = b;
                    // A pair whose object an earlier message of this step switched off, or whose collider it disabled, hears nothing.
                    Func<bool> due = () => World.Live(ca.gameObject) && World.Live(cb.gameObject) && ca.enabled && cb.enabled;
                    if (trigger)
                    {
                        string msg = before ? "OnTriggerStay" : "OnTriggerEnter";
                        messages.Add(() => { if (due()) { World.Send(ca.gameObject, msg, cb); World.Send(cb.gameObject, msg, ca); } });
                    }
                    else if (!before)
                        messages.Add(() => { if (due()) { World.Send(ca.gameObject, "OnCollisionEnter", Hit(ca, cb)); World.Send(cb.gameObject, "OnCollisionEnter", Hit(cb, ca)); } });
                }
            foreach (KeyValuePair<long, Contact> old in contacts)
                if (!now.ContainsKey(old.Key) && old.Value.trigger)
                {
                    Collider a = old.Value.a, b = old.Value.b;
                    messages.Add(() => { World.Send(a.gameObject, "OnTriggerExit", b); World.Send(b.gameObject, "OnTriggerExit", a); });
                }
            contacts.Clear();
            foreach (KeyValuePair<long, Contact> p in now) contacts[p.Key] = p.Value;
            foreach (Action m in messages) m();
        }

        static void Move(Rigidbody rb, float dt)
        {
            RigidbodyConstraints k = rb.constraints;
            Vector3 v = rb.velocity;
            if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            rb.transform.position += v * dt;
            Vector3 w = rb.angularVelocity;
            if ((k & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((k & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((k & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            if (w.sqrMagnitude > 0) rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rb.transform.rotation;
        }

        static bool Overlap(Collider a, Collider b)
        {
            SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
            Bounds ba = a.bounds, bb = b.bounds;
            if (sa != null && sb != null) return (ba.center - bb.center).magnitude <= sa.worldRadius + sb.worldRadius;
            if (sa != null) return (bb.ClosestPoint(ba.center) - ba.center).magnitude <= sa.worldRadius;
            if (sb != null) return (ba.ClosestPoint(bb.center) - bb.center).magnitude <= sb.worldRadius;
            return ba.Intersects(bb);
        }

        /// <summary>
        /// The one contact sits at the middle of the two boxes' overlap, with a centre-to-centre
        /// normal, rather than at Unity's computed contact points.
        /// </summary>
        static Collision Hit(Collider self, Collider other)
        {
            Bounds a = self.bounds, b = other.bounds;
            Vector3 point = (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f;
            ContactPoint cp = new ContactPoint { point = point, normal = (a.center - b.center).normalized, thisCollider = self, otherCollider = other };
            return new Collision { collider = other, contacts = new[] { cp } };
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool enabledFlag = true;
        [SerializeField] Material shared;
        Material own;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public Material sharedMaterial { get { return own ?? shared; } set { shared = value; own = null; } }
        // The renderer's own copy, made on first use.
        public Material material
        {
            get { if (own == null && shared != null) own = new Material(shared); return own; }
            set { shared = value; own = null; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh; }
    public class Mesh : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name + " (Instance)"; color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset;
            foreach (KeyValuePair<string, Texture> t in source.textures) textures[t.Key] = t.Value;
        }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; textures.TryGetValue(propertyName, out t); return t; }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>
    /// Nothing is heard. isPlaying is timed on real time from the clip length and ignores pitch,
    /// whereas in Unity a higher pitch ends a clip sooner.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop;
        public float volume = 1f, pitch = 1f, pan;
        float endTime = float.NegativeInfinity, oneShotEnd = float.NegativeInfinity;
        bool playing;
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public bool isPlaying
        {
            get { float now = Time.realtimeSinceStartup; return (playing && (loop || now < endTime)) || now < oneShotEnd; }
        }
        public void Play()
        {
            playing = clip != null;
            endTime = Time.realtimeSinceStartup + (clip != null ? clip.length : 0);
        }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; oneShotEnd = float.NegativeInfinity; }
        public void PlayOneShot(AudioClip c)
        {
            if (c == null) return;
            oneShots.Add(c);
            oneShotEnd = Mathf.Max(oneShotEnd, Time.realtimeSinceStartup + c.length);
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minSize, maxSize;
        public Vector3 rndVelocity;
        [NonSerialized] public int emittedCount;
        /// <summary>
        /// Always adds 10; Unity's Emit() emits a random count between minEmission and maxEmission.
        /// </summary>
        public void Emit() { emittedCount += 10; }
        public void Emit(int count) { emittedCount += count; }
    }

    public class ParticleAnimator : Component
    {
        [SerializeField] Color[] colors = { Color.white, Color.white, Color.white, Color.white, Color.white };
        public Color[] colorAnimation { get { return (Color[])colors.Clone(); } set { colors = (Color[])value.Clone(); } }
    }

    public class Animation : Behaviour
    {
        string current;
        /// <summary>
        /// Plays and fades nothing. IsPlaying stays true for the last name given, even past the end
        /// of any clip, unlike Unity, where a non-looping clip stops playing at its end.
        /// </summary>
        public void CrossFade(string animation) { current = animation; }
        public bool IsPlaying(string name) { return current == name; }
    }

    public class Projector : Behaviour { public float farClipPlane = 10f; }
}
