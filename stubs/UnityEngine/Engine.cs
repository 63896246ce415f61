// Stand-in for the game engine's core: objects, components, transforms, scenes and the frame loop
// that wakes, starts and updates behaviours and runs coroutines and Invokes. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object x ? this == x : o is null && this == null;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var g = Clone(original, null);
            g.name += "(Clone)";
            g.transform.localPosition = position;
            g.transform.localRotation = rotation;
            Engine.Wake(g);
            return g;
        }

        static GameObject Clone(GameObject src, Transform parent)
        {
            var g = new GameObject(src.name) { tag = src.tag, active = src.active };
            g.transform.SetParent(parent);
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            foreach (var c in src.comps.Where(c => c is not Transform))
            {
                // Components are copied shallowly, so a field that points into the original's
                // hierarchy still points there in the clone; Unity instead remaps such references
                // to the cloned objects.
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = g;
                if (copy is MonoBehaviour m) m.awoken = m.started = false;
                g.comps.Add(copy);
            }
            foreach (var child in src.transform.children) Clone(child.gameObject, g.transform);
            return g;
        }

        /// <summary>
        /// Destroys at once, takes only GameObjects and calls no OnDestroy, whereas Unity's Destroy
        /// also takes components, waits for the end of the frame and calls OnDestroy.
        /// </summary>
        public static void Destroy(GameObject g)
        {
            if (g == null) return;
            foreach (var child in g.transform.children.ToArray()) Destroy(child.gameObject);
            g.transform.parent?.children.Remove(g.transform);
            g.destroyed = true;
            g.active = false;
            g.comps.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(g);
        }

        public static void DontDestroyOnLoad(GameObject g) => g.keep = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, keep;
        internal readonly List<Component> comps = new();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, unlike Unity, where only UI objects have
            // one.
            transform = new RectTransform { gameObject = this };
            comps.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            // Only Awake is called on activation; this stub calls no OnEnable or OnDisable, unlike
            // Unity.
            Engine.Wake(this);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            comps.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() where T : class => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
        public bool CompareTag(string t) => tag == t;

        /// <summary>
        /// Matches the exact name only; Unity also accepts a path with '/' separators.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string method, object arg = null)
        {
            // A message no behaviour has is silently ignored, whereas Unity's default SendMessage
            // logs an error when nothing receives it.
            foreach (var b in GetComponents<MonoBehaviour>()) Engine.Call(b, method, arg);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public bool enabled = true;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, false);
        public void Invoke(string method, float delay) => Engine.Start(this, Delay(method, delay), true);

        IEnumerator Delay(string method, float delay)
        {
            yield return new WaitForSeconds(delay);
            Engine.Call(this, method);
        }

        // A coroutine is named after the iterator method that made it.
        public void StopCoroutine(string method) =>
            Engine.routines.RemoveAll(r => ReferenceEquals(r.owner, this) && !r.invoke && r.body.GetType().Name.Contains("<" + method + ">"));
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => ReferenceEquals(r.owner, this) && !r.invoke);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // Setting the parent keeps the world position and rotation.
        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform p)
        {
            var (pos, rot) = (position, rotation);
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            (position, rotation) = (pos, rot);
        }

        public Vector3 position
        {
            // Positions ignore scale, as this stub has none.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            var t = this;
            foreach (var n in path.Split('/')) t = t?.children.FirstOrDefault(c => c.name == n);
            return t;
        }

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            var yaw = MathF.Atan2(d.x, d.z);
            var pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z));
            rotation = Quaternion.Euler(new Vector3(pitch, yaw, 0) * (180 / MathF.PI));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    // The host's side: scenes by name, the frame loop, and what each behaviour is waiting for.
    public static class Engine
    {
        /// <summary>
        /// Each frame advances a fixed 0.02 s of game time times timeScale, unlike Unity's measured
        /// frame time.
        /// </summary>
        public const float frameTime = 0.02f;
        public static readonly List<GameObject> objects = new();
        public static bool quit;
        static readonly Dictionary<string, Action> scenes = new();
        static string pendingScene;
        static AsyncOperation pendingLoad;
        static bool building;
        static double time;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool invoke;
            public object wait;
            public double until;
        }
        internal static readonly List<Routine> routines = new();

        public static void Register(string name, Action build) => scenes[name] = build;

        internal static AsyncOperation LoadLater(string name)
        {
            pendingScene = name;
            return pendingLoad = new AsyncOperation();
        }

        // Destroys the scene's objects but those kept, builds the named scene and wakes it.
        public static void Load(string name)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) Object.Destroy(g);
            building = true;
            scenes[name]();
            building = false;
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray()) Wake(g);
            Console.WriteLine("Scene loaded: " + name);
        }

        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy) return;
            foreach (var b in g.GetComponents<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            time += frameTime * Time.timeScale;
            // Frames follow real time while a download is under way.
            if (routines.Any(r => r.wait is WWW w && !w.isDone)) Thread.Sleep((int)(frameTime * 1000));
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Live()) Call(b, "Update");
            // Coroutines stop only when their owner is destroyed; in Unity deactivating the object
            // also stops them.
            routines.RemoveAll(r => r.owner == null);
            foreach (var r in routines.ToArray())
                if (routines.Contains(r) && Ready(r)) Step(r);
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                Load(name);
                pendingLoad.isDone = true;
            }
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.ToArray().SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.enabled && b.gameObject.activeInHierarchy);

        static bool Ready(Routine r) => r.wait switch
        {
            WaitForSeconds => time >= r.until - 1e-6,
            WWW w => w.isDone,
            AsyncOperation a => a.isDone,
            _ => true,
        };

        internal static void Start(MonoBehaviour owner, IEnumerator body, bool invoke)
        {
            var r = new Routine { owner = owner, body = body, invoke = invoke };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            try
            {
                if (r.body.MoveNext())
                {
                    r.wait = r.body.Current;
                    if (r.wait is WaitForSeconds w) r.until = time + w.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e.Message);
            }
            routines.Remove(r);
        }

        // A message's method, private ones of base classes included.
        public static MethodInfo Message(Type type, string method)
        {
            MethodInfo m = null;
            for (; m == null && type != null; type = type.BaseType)
                m = type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            return m;
        }

        // Calls a message on a behaviour; an exception stops that call only.
        internal static void Call(MonoBehaviour b, string method, object arg = null)
        {
            var m = Message(b.GetType(), method);
            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + b.GetType().Name + "." + method + ": " + e.InnerException.Message);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Loads happen at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.LoadLater(name);
        public static AsyncOperation LoadSceneAsync(string name) => Engine.LoadLater(name);
    }
}
