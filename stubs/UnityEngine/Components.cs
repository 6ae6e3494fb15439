// Stand-in for the Unity engine (not Unity's code): animator, sound, rendering, camera, screen,
// saved settings, layer masks and the Java bridge, each only keeping the values the scripts set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state = "";
        /// <summary>The StateMachineBehaviours of each state, as the animator controller holds them.</summary>
        public readonly Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();

        /// <summary>
        /// Parameters are only stored in this stub and nothing changes the state from them, unlike
        /// Unity, where the controller's transitions read them.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;

        public void Play(string stateName) => Play(stateName, 0, 0);
        /// <summary>
        /// In this stub the state changes and the behaviours' exit and enter calls run at once,
        /// whereas Unity applies Play in the next animator update.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            foreach (var b in Behaviours(state)) b.OnStateExit(this, default, layer);
            state = stateName;
            foreach (var b in Behaviours(state)) b.OnStateEnter(this, default, layer);
        }

        List<StateMachineBehaviour> Behaviours(string s) =>
            behaviours.TryGetValue(s, out var list) ? list.ToList() : new List<StateMachineBehaviour>();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;
        public AudioClip lastClip;
        /// <summary>
        /// isPlaying never returns to false here, and PlayOneShot only records the clip. In Unity,
        /// isPlaying ends with the clip.
        /// </summary>
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) => lastClip = clip;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Material : Object
    {
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class Screen
    {
        public static bool fullScreen;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    /// <summary>Kept in a file, one key=value a line, so values last to the next launch.</summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "platformer-prefs.txt");

        static Dictionary<string, int> Load() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Load().TryGetValue(key, out int v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            var all = Load();
            all[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>Reaches a Java object of the host; here the host's classes are .NET classes of the same name.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly object target;
        protected Type type;
        internal AndroidJavaObject(object target) { this.target = target; type = target?.GetType(); }

        public T GetStatic<T>(string fieldName)
        {
            var member = (MemberInfo)type.GetField(fieldName) ?? type.GetProperty(fieldName);
            object value = member is FieldInfo f ? f.GetValue(null) : ((PropertyInfo)member).GetValue(null);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value) : (T)value;
        }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            var m = type.GetMethods().First(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            return (T)m.Invoke(target, args);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null) { type = Type.GetType(className, true); }
    }
}
