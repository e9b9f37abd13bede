// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems). It draws nothing and
// plays no sound: it keeps objects and components, calls their lifecycle, copies objects, keeps PlayerPrefs in
// a file, and runs the frame loop (Engine) that the host drives in fixed 0.02 s frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity, a destroyed object compares equal to null.
        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Gone(a) && Gone(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj, float t = 0) => Engine.Later(t, () => Engine.Remove(obj));
        /// <summary>
        /// Does nothing here, as the stub has no scene loads; Unity marks the object to survive
        /// them.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static Object FindObjectOfType(Type type) =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        // Copies the object with its children and components; fields that point into the copied hierarchy point
        // at the copies. Like Unity, it copies public fields of scripts and every field of the engine's own parts.
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = original.transform.position;
            foreach (var pair in map)
            {
                if (pair.Key is Transform || pair.Key is GameObject) continue;
                for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Private fields marked SerializeField are not copied here, while Unity
                        // copies them; every public field is copied, even ones Unity does not
                        // serialize.
                        if (!f.IsPublic && t.Assembly != typeof(Object).Assembly) continue;
                        var v = f.GetValue(pair.Key);
                        f.SetValue(pair.Value, v != null && map.TryGetValue(v, out var m) ? m : v);
                    }
                }
            }
            Engine.WakeTree(copy);
            return copy;
        }

        static GameObject Copy(GameObject o, Dictionary<object, object> map)
        {
            var g = new GameObject(o.name, o.transform.GetType()) { activeSelf = o.activeSelf };
            map[o] = g;
            map[o.transform] = g.transform;
            g.transform.localPosition = o.transform.localPosition;
            g.transform.localEulerAngles = o.transform.localEulerAngles;
            foreach (var c in o.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (var child in o.transform.children)
            {
                var cg = Copy(child.gameObject, map);
                cg.transform.parentTransform = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Of the types listed, only RectTransform is acted on; Unity adds each listed component.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity; only reactivation wakes the tree,
        /// calling OnEnable again.
        /// </summary>
        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            activeSelf = value;
            if (!was) Engine.WakeTree(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls no OnEnable or OnDisable, as Unity's property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class Camera : Behaviour { }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        /// <summary>
        /// Kept as set, so -10 stays -10; Unity reads Euler angles back in the range 0 to 360,
        /// giving 350.
        /// </summary>
        public Vector3 localEulerAngles;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent => parentTransform;
        /// <summary>
        /// Adds the parent's position only, ignoring parent rotation and scale, which Unity
        /// applies.
        /// </summary>
        public Vector3 position => parent == null ? localPosition : parent.position + localPosition;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        // Keeps the world position, as Unity's SetParent does by default.
        public void SetParent(Transform newParent)
        {
            var world = position;
            parent?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            localPosition = world - (newParent == null ? default : newParent.position);
        }
    }

    public class RectTransform : Transform { }

    public static class RectTransformUtility
    {
        // An overlay canvas (no camera): the rect's pivot sits at its screen position.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public override string ToString() => FormattableString.Invariant($"({x:0.#}, {y:0.#}, {z:0.#})");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(FormattableString.Invariant($"[{Engine.time:0.00}] {message}"));
    }

    // Kept in a plain file of KEY=VALUE lines, so the values survive a restart; PLAYER_PREFS_FILE names another file.
    public static class PlayerPrefs
    {
        static string FilePath => Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE") ?? "playerprefs.txt";

        static Dictionary<string, int> Load() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out var v) ? v : defaultValue;

        /// <summary>
        /// Writes the file at every call; Unity keeps changes in memory until PlayerPrefs.Save or
        /// quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            var all = Load();
            all[key] = value;
            File.WriteAllLines(FilePath, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object
    {
        public readonly float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        /// <summary>
        /// Never acted on: nothing plays when the object wakes, unlike Unity.
        /// </summary>
        public bool playOnAwake = true;
        double endTime = -1;
        public bool isPlaying => Engine.time < endTime - 1e-6;
        public void Play() => endTime = loop ? double.MaxValue : Engine.time + clip.length;
        public void Stop() => endTime = -1;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    // The frame loop: each Step is one 0.02 s frame. Start runs before a script's first update; FixedUpdate, the
    // input, Update, coroutines, tweens and delayed destroys follow, only on active objects and enabled scripts.
    public static class Engine
    {
        public const float dt = 0.02f;
        static int frame;
        public static double time => frame * (double)dt;
        public static bool quit { get; internal set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(double at, Action act)> later = new List<(double, Action)>();
        public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent == null).ToList();

        public static void Reset()
        {
            foreach (var g in Roots) Remove(g);
            later.Clear();
            Input.down.Clear();
            DG.Tweening.DOTween.Clear();
            frame = 0;
            quit = false;
            AudioListener.volume = 1;
        }

        public static void KeyDown(KeyCode key) => Input.down.Add(key);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / dt); i > 0 && !quit; i--) Step();
        }

        public static void Step(Action input = null)
        {
            // No LateUpdate, OnDisable or OnDestroy is ever called by this loop, as Unity would
            // call them.
            Each("FixedUpdate");
            input?.Invoke();
            Each("Update");
            DG.Tweening.DOTween.Step(dt);
            foreach (var item in later.Where(l => l.at <= time + 1e-6).ToList())
            {
                later.Remove(item);
                item.act();
            }
            Input.down.Clear();
            frame++;
        }

        static void Each(string method)
        {
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var m in live.Where(m => m.enabled && !m.destroyed))
            {
                if (!m.started)
                {
                    m.started = true;
                    Call(m, "Start");
                }
                Call(m, method);
            }
        }

        internal static void Later(double delay, Action act) => later.Add((time + delay, act));

        // Runs a coroutine to its next yield; a WaitForSeconds resumes it after that much game time, anything else
        // on the next frame, while its script's object is still active.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy || !routine.MoveNext()) return;
            Later(routine.Current is WaitForSeconds w ? w.seconds : dt, () => Resume(owner, routine));
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour m)) return;
            if (!m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
            }
            if (m.enabled) Call(m, "OnEnable");
        }

        internal static void WakeTree(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.components.ToList()) Wake(c);
            foreach (Transform child in g.transform) WakeTree(child.gameObject);
        }

        internal static void Remove(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform) Remove(child.gameObject);
                g.components.ForEach(c => c.destroyed = true);
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        // Unity calls a script's private lifecycle methods by name; the most derived one wins.
        static void Call(MonoBehaviour m, string name)
        {
            for (var t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method == null) continue;
                method.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
                return;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;
        public Camera enterEventCamera;
    }
}
