// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour and coroutines, plus Host, the frame loop that the engine runs by
// itself. Unity does not run here; this only lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        /// <summary>
        /// Takes effect at once and calls no OnDestroy, whereas Unity destroys at the end of the
        /// current frame and calls OnDestroy. Destroying a component here calls no OnDisable
        /// either.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.SetActive(false);
                GameObject.all.Remove(go);
                foreach (var c in go.components) c.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b) Coroutine.StopAll(b);
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        /// <summary>Copies the GameObject and its components with their field values.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            if (!source.activeSelf) copy.SetActive(false);
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                // A shallow copy: arrays, lists and references to the original's own components
                // stay shared. Unity's serialized copy gives the clone its own and points such
                // references at the clone.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.awake = b.started = false;
                copy.components.Add(clone);
            }
            if (copy.activeSelf)
                foreach (var b in copy.components.OfType<MonoBehaviour>().ToArray()) b.Wake();
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        /// <summary>Components of that type on active objects, as an array of that element type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            var result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf || destroyed) return;
            activeSelf = value;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
            {
                if (value) b.Wake();
                else b.Sleep();
            }
        }

        /// <summary>Public fields left null get what Unity's serializer gives a scene object.</summary>
        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var t = f.FieldType;
                if (f.GetValue(c) != null) continue;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(t));
            }
            c.gameObject = this;
            components.Add(c);
            if (activeSelf && c is MonoBehaviour b) b.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// Returns null for a tag that is not defined, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.activeSelf && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        /// <summary>
        /// With no receiving method, nothing happens here, while Unity's default RequireReceiver
        /// option logs an error.
        /// </summary>
        public void SendMessage(string methodName) => Send(methodName);
        public void SendMessage(string methodName, object value) => Send(methodName, value);

        /// <summary>Calls the method, private ones too, on every component of an active object.</summary>
        void Send(string methodName, params object[] args)
        {
            if (!gameObject.activeSelf) return;
            foreach (var c in gameObject.components.ToArray()) c.Call(methodName, args);
        }

        internal object Call(string methodName, params object[] args)
        {
            for (var t = GetType(); t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName && m.GetParameters().Length == args.Length)
                        return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            return null;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it calls no OnEnable or OnDisable, which Unity's enabled property
        /// does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Call("Awake");
            }
            if (enabled && gameObject.activeSelf) Call("OnEnable");
        }

        internal void Sleep()
        {
            Coroutine.StopAll(this);
            if (enabled) Call("OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName));
        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Pending { owner = this, method = methodName, left = time });
        public static void print(object message) => Console.WriteLine(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A running coroutine: it runs to its first yield at once, then as its yields allow.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waiting;
        float left;
        int steppedFrame;
        bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            running.Add(this);
            Step();
        }

        void Step()
        {
            steppedFrame = Time.frameCount;
            if (!routine.MoveNext())
            {
                done = true;
                running.Remove(this);
                return;
            }
            waiting = routine.Current;
            if (waiting is WaitForSeconds w) left = w.seconds;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running.Where(c => c.owner == owner).ToArray())
            {
                c.done = true;
                running.Remove(c);
            }
        }

        /// <summary>Resumes the coroutines whose wait ends at this point of the frame.</summary>
        internal static void Resume(bool fixedStep, bool endOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                bool go;
                if (fixedStep) go = c.waiting is WaitForFixedUpdate && Time.deltaTime > 0;
                else if (endOfFrame) go = c.waiting is WaitForEndOfFrame;
                else if (c.steppedFrame == Time.frameCount || c.waiting is WaitForEndOfFrame || c.waiting is WaitForFixedUpdate) go = false;
                else if (c.waiting is WaitForSeconds) go = (c.left -= Time.deltaTime) <= 0;
                else if (c.waiting is Coroutine inner) go = inner.done;
                else go = true;
                if (go) c.Step();
            }
        }
    }

    /// <summary>
    /// The host's part, which a real engine does by itself: runs frames, presses keys, and keeps
    /// what this frame's GUI showed and which URLs were opened.
    /// </summary>
    public static class Host
    {
        internal sealed class Pending { public MonoBehaviour owner; public string method; public float left; }
        internal static readonly List<Pending> invokes = new List<Pending>();
        public static readonly List<string> labels = new List<string>(), openedURLs = new List<string>();
        public static readonly List<Texture> textures = new List<Texture>();

        /// <summary>The key is down and up again in the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.pressed[key] = Time.frameCount + 1;

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void RunFrame(float seconds)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            foreach (var b in Live(false))
            {
                b.started = true;
                b.Call("Start");
            }
            // One fixed step per frame, and none while deltaTime is 0. Unity runs as many as its
            // fixed timestep fits into the frame.
            Coroutine.Resume(true, false);
            // Only Start, Update and OnGUI are called here; Unity also calls FixedUpdate and
            // LateUpdate.
            foreach (var b in Live(true)) b.Call("Update");
            foreach (var i in invokes.ToArray())
            {
                if ((i.left -= Time.deltaTime) > 0) continue;
                invokes.Remove(i);
                if (i.owner) i.owner.Call(i.method);
            }
            Coroutine.Resume(false, false);
            labels.Clear();
            textures.Clear();
            // OnGUI runs once per frame here, whereas Unity calls it for each GUI event, at least
            // a layout and a repaint pass.
            foreach (var b in Live(true)) b.Call("OnGUI");
            Coroutine.Resume(false, true);
        }

        public static void RunFrames(int count, float seconds)
        {
            for (int i = 0; i < count; i++) RunFrame(seconds);
        }

        /// <summary>The behaviours of this moment, each checked again when its turn comes.</summary>
        static IEnumerable<MonoBehaviour> Live(bool started) =>
            GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray()
                .Where(b => b.started == started && !b.destroyed && b.enabled && b.gameObject.activeSelf);

        /// <summary>Destroys the scene and clears the engine's state, for a new scene.</summary>
        public static void Reset()
        {
            foreach (var g in GameObject.all.ToArray()) Object.Destroy(g);
            Coroutine.running.Clear();
            invokes.Clear();
            Time.timeScale = 1;
            labels.Clear();
            textures.Clear();
            openedURLs.Clear();
        }
    }
}
