// A plain stand-in for the Unity engine's core (UnityEngine), written from what the game's
// scripts call: objects and components, the life cycle run in frames, coroutines, time, input,
// saved preferences and resources. It is not the engine: nothing is drawn, nothing is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in the engine, a destroyed object compares equal to null and converts to false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        internal Object CloneMembers() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied in this stub; Unity's Instantiate also takes a
            // component, copying its object and returning the copy's component, or another Object.
            if (!(original is GameObject prefab))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject copy = EngineLoop.Clone(prefab);
            copy.name = prefab.name + "(Clone)";
            EngineLoop.Awaken(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only GameObjects are queued here; a component or other Object passed in is ignored,
            // whereas Unity's Destroy also removes components and assets.
            if (obj is GameObject go)
                EngineLoop.toDestroy.Add(go);
        }

        public static T FindObjectOfType<T>() where T : Object =>
            EngineLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
        /// is assigned.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string value) => tag == value;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Activation only sends Awake to scripts not yet woken; Unity also sends OnEnable and
            // OnDisable on every change, which this stub never sends.
            if (value) EngineLoop.Awaken(this);
            else EngineLoop.StopInactiveCoroutines();
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public Component AddComponent(Type type)
        {
            // The new script is not woken here: its Awake waits for EngineLoop.Awaken, while Unity
            // calls Awake at once when a script is added to an active object.
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public static GameObject FindGameObjectWithTag(string tag) =>
            EngineLoop.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string value) => gameObject.CompareTag(value);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // The object itself first, then its active children, depth first.
        public T GetComponentInChildren<T>() => Find<T>(gameObject);

        static T Find<T>(GameObject go)
        {
            if (!go.activeInHierarchy) return default;
            T found = go.GetComponent<T>();
            foreach (Transform child in go.transform.children)
                if (found == null) found = Find<T>(child.gameObject);
            return found;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T found) return found;
            return default;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }

        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            // Setting the parent keeps localPosition, so the world position moves with the new
            // parent; Unity's parent setter keeps the world position instead.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // World position is only the sum of local positions; Unity also applies each parent's
            // rotation and scale, which this stub lacks.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Transform FindChild(string childName) => children.FirstOrDefault(c => c.name == childName);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wait;
        internal bool stopped;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The frame loop that the engine runs, driven by the example: Load wakes the built scene,
    /// Step runs one frame. Reset clears everything for a new start.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loaded;

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Reset()
        {
            objects.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            loaded = false;
            Time.timeScale = 1;
            Input.pressed = null;
            Resources.assets.Clear();
            PlayerPrefs.Load();
            Physics2D.touching.Clear();
            UnityEngine.Advertisements.Advertisement.initialized = false;
            Social.reported.Clear();
        }

        /// <summary>Awake for every active object of the scene built so far.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject go in objects.ToList())
                Awaken(go);
        }

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            List<MonoBehaviour> pending;
            while ((pending = Behaviours(false)).Count > 0)
                foreach (MonoBehaviour b in pending.Where(b => b.gameObject.activeInHierarchy))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and physics run exactly once per frame with the frame's deltaTime;
                // Unity runs them zero or more times per frame on its own fixed timestep.
                foreach (MonoBehaviour b in Behaviours(true)) Send(b, "FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            foreach (MonoBehaviour b in Behaviours(true)) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.stopped) continue;
                c.wait -= Time.deltaTime;
                if (c.wait <= 1e-6) Advance(c);
            }
            coroutines.RemoveAll(c => c.stopped);
            foreach (GameObject go in toDestroy.ToList()) Remove(go);
            toDestroy.Clear();
            Input.pressed = null;
        }

        static List<MonoBehaviour> Behaviours(bool started) =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>()
                .Where(b => b.awoken && b.started == started).ToList();

        internal static void Awaken(GameObject go)
        {
            if (!loaded || !go.activeInHierarchy || !objects.Contains(go)) return;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (Transform child in go.transform.children.ToList())
                Awaken(child.gameObject);
        }

        /// <summary>Calls the named message on a script if it has one; an exception is printed, as the engine's console does.</summary>
        internal static void Send(MonoBehaviour target, string message, object argument = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
                methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || target.destroyed || !target.gameObject.activeInHierarchy) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static void Advance(Coroutine c)
        {
            // Only WaitForSeconds delays; any other yielded value, a nested coroutine included,
            // resumes next frame, whereas Unity waits for a yielded coroutine to finish.
            if (c.routine.MoveNext())
                c.wait = (c.routine.Current as WaitForSeconds)?.seconds ?? 0;
            else
                c.stopped = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner) c.stopped = true;
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine c in coroutines)
                if (!c.owner.gameObject.activeInHierarchy || c.owner.destroyed) c.stopped = true;
        }

        static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            go.transform.parent = null;
            objects.Remove(go);
            StopInactiveCoroutines();
        }

        /// <summary>Takes a prefab and its children out of the scene: it stays an asset.</summary>
        internal static void MakeAsset(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
        }

        /// <summary>
        /// Copies an object with its children and components; references inside the copied
        /// hierarchy point at the copies, as the engine's Instantiate does.
        /// </summary>
        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(source, null, map);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value is Object o && map.TryGetValue(o, out Object copy))
                            f.SetValue(c, copy);
                        else if (value is IList list && !(value is Array) && f.DeclaringType != typeof(Transform))
                        {
                            var copied = (IList)Activator.CreateInstance(value.GetType());
                            foreach (object item in list)
                                copied.Add(item is Object io && map.TryGetValue(io, out Object m) ? m : item);
                            f.SetValue(c, copied);
                        }
                    }
            return root;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)c.CloneMembers();
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToList())
                Copy(child.gameObject, go.transform, map);
            return go;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        internal static string pressed;

        /// <summary>For the example: the key pressed in the coming frame.</summary>
        public static void Press(string key) => pressed = key;

        public static bool anyKeyDown => pressed != null;
        /// <summary>
        /// Any string is compared as it is; Unity throws ArgumentException for a key name it does
        /// not know.
        /// </summary>
        public static bool GetKeyDown(string name) => pressed == name;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;

        // No browser here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        /// <summary>
        /// Only the quitting event is raised and nothing ends, unlike Unity, where the player
        /// closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here; Unity's Screen.dpi is read-only and comes from the device.
        /// </summary>
        public static float dpi { get; set; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The maximum is left out, as in the engine's int form.
        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>Saved preferences: a small working replacement that keeps them in a JSON file.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        /// <summary>PLAYERPREFS_PATH names the file; else playerprefs.json in the working directory.</summary>
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";

        internal static void Load() =>
            values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        static string Get(string key, string kind)
        {
            if (values == null) Load();
            return values.TryGetValue(key, out string v) && v.StartsWith(kind) ? v.Substring(kind.Length) : null;
        }

        /// <summary>
        /// Changes stay in memory until Save; Unity also writes PlayerPrefs when the application
        /// quits, which this stub does not.
        /// </summary>
        static void Set(string key, string kind, string value)
        {
            if (values == null) Load();
            values[key] = kind + value;
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, "i:") is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, "f:") is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, "i:", value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f:", value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s:", value);

        public static void Save()
        {
            if (values == null) Load();
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>For the example: a prefab or sprite under its resource path.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) EngineLoop.MakeAsset(go);
            assets[path] = asset;
        }

        public static Object Load(string path, Type systemTypeInstance) =>
            assets.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;

        // Nothing is freed here: a registered asset stays for the next Load.
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? new Vector2(x / magnitude, y / magnitude) : new Vector2(0, 0);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    // Nothing rotates here: a rotation is only carried from one transform to another.
    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Bounds bounds;
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, whereas in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
