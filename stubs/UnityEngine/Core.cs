// Stand-in for the Unity engine (not Unity's code): objects, components, transforms, the running
// scene and the frame loop, only as far as the scripts and the host use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        /// <summary>
        /// Only a null reference is false here, whereas in Unity a destroyed object also compares
        /// as null.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone((original as GameObject) ?? (original as Component).gameObject, null, map);
            foreach (var c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.roots.Add(copy);
            copy.Awaken();
            return (T)map[original];
        }

        static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, activeSelf = src.activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.parentTransform = parent;
            parent?.children.Add(go.transform);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            foreach (var c in src.components)
            {
                var c2 = (Component)c.MemberwiseClone();
                c2.gameObject = go;
                if (c2 is Behaviour b) b.awoken = b.started = false;
                go.components.Add(c2);
                map[c] = c2;
            }
            foreach (var child in src.transform.children) Clone(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>
        /// Removal happens at once in this stub and sends no OnDestroy, whereas Unity finishes
        /// destroying at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component c) c.gameObject.components.Remove(c);
            else if (obj is GameObject go) { go.transform.SetParent(null); Engine.roots.Remove(go); }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (inScene) Engine.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake is run here. Unity also sends OnEnable and OnDisable when the active state
        /// changes.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Awaken();
        }

        // Awake runs once, when the component's object is first active in the scene.
        internal void Awaken()
        {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<Behaviour>().ToList())
                if (!b.awoken) { b.awoken = true; Engine.Send(b, "Awake", null); }
            foreach (var child in transform.children.ToList()) child.gameObject.Awaken();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Awaken();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public IEnumerable<T> GetComponents<T>() => components.OfType<T>();

        public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only a direct child is matched by its exact name. Unity's Transform.Find also follows
        /// paths such as "a/b".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public Vector3 position
        {
            // No scale is kept, so a parent's scale never affects child positions here, unlike
            // Unity.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        // Keeps the world pose, as Unity does.
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else Engine.roots.Add(gameObject);
            position = pos;
            rotation = rot;
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null);
            Engine.coroutines.Add(new Engine.Routine { owner = this, body = routine });
            Engine.Resume(Engine.coroutines[^1]);
        }

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(r => r.owner == this);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>
    /// The player loop that Unity runs; the host calls Frame once per frame (1/60 s of real time).
    /// </summary>
    public static class Engine
    {
        public const float frameTime = 1f / 60;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float wakeAt; }
        static float fixedTime;

        /// <summary>The active objects of the running scene, each parent before its children.</summary>
        public static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                if (!g.activeSelf) continue;
                yield return g;
                for (int i = g.transform.children.Count - 1; i >= 0; i--) stack.Push(g.transform.children[i].gameObject);
            }
        }

        /// <summary>Drops the running scene, as loading another one does.</summary>
        public static void Clear()
        {
            roots.Clear(); invokes.Clear(); coroutines.Clear();
            Physics.contacts.Clear();
        }

        /// <summary>A new launch: no scene, the clock at 0.</summary>
        public static void Restart()
        {
            Clear();
            Time.time = fixedTime = 0;
            Time.timeScale = 1;
        }

        static List<MonoBehaviour> Running() =>
            ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        public static void Frame()
        {
            SceneManagement.SceneManager.LoadPending();
            foreach (var b in Running().Where(b => !b.started)) { b.started = true; Send(b, "Start", null); }

            Time.deltaTime = Time.fixedDeltaTime;
            while (Time.timeScale > 0 && fixedTime + Time.fixedDeltaTime <= Time.time + frameTime * Time.timeScale + 1e-5f)
            {
                fixedTime += Time.fixedDeltaTime;
                foreach (var b in Running().Where(b => b.started)) Send(b, "FixedUpdate", null);
                Physics.Simulate(Time.fixedDeltaTime);
            }

            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            var waiting = coroutines.ToList();
            foreach (var b in Running().Where(b => b.started)) Send(b, "Update", null);

            foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(inv);
                Send(inv.owner, inv.method, null);
            }
            foreach (var r in waiting)
                if (r.wakeAt <= Time.time && coroutines.Contains(r)) Resume(r);
        }

        internal static void Resume(Routine r)
        {
            if (!r.body.MoveNext()) { coroutines.Remove(r); return; }
            r.wakeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        // Calls a message by name, private or public, with or without its parameter.
        internal static void Send(Component target, string name, object arg)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return;
            try { m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.Log($"{e.InnerException.GetType().Name} in {target.GetType().Name}.{name}: {e.InnerException.Message}"); }
        }

        internal static void SendToObject(GameObject go, string name, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, name, arg);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host builds the objects of the scene with the given name.</summary>
        public static Action<string> sceneBuilder;
        static string pending;

        /// <summary>
        /// Here the name is only stored and the scene loads at the start of the next Frame, whereas
        /// Unity's LoadSceneAsync returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) => pending = sceneName;

        /// <summary>
        /// This stub drops the old scene and builds the new one at once, whereas Unity's LoadScene
        /// finishes loading in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = null;
            Engine.Clear();
            sceneBuilder(sceneName);
        }

        internal static void LoadPending()
        {
            if (pending != null) LoadScene(pending);
        }
    }
}
