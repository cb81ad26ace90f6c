// Stand-in for the Unity engine (Unity 4-era API): not Unity, which is not rebuilt here. It holds only
// the types and members that the game's scripts call, and runs them on a plain frame loop that a host
// program drives through the class Engine at the bottom (frames, taps, and the layout of each scene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);

        public static void Destroy(Object o) => Engine.toDestroy.Add(o);
        public static Object FindObjectOfType(Type type) =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public GUIText guiText => GetComponent<GUIText>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

        /// <summary>
        /// Only whole names match here; Unity's Find also follows a path of names split by slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        /// <summary>
        /// An unknown tag gives null here; Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { name = name, gameObject = this };
            components.Add(c);
            if (!Engine.loading && activeInHierarchy && c is MonoBehaviour b)
                Engine.Wake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// Switching an object off calls no OnDisable here, unlike Unity; switching it on wakes it
        /// through WakeAll.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Engine.WakeAll(this);
        }

        // As the engine does by default, a message that no script takes is reported.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Call(b, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public GUITexture guiTexture => gameObject.guiTexture;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            // Setting the parent keeps the local position here, so the world position shifts;
            // Unity keeps the world position instead.
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }
        public Vector3 position
        {
            // Only the parents' positions are added here; Unity also applies their rotation and
            // scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        /// <summary>
        /// The same as localRotation here, whatever the parent; in Unity rotation is the world
        /// rotation.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        internal int stops;

        public void Invoke(string methodName, float time) => Engine.Later(this, time, () => Engine.Call(this, methodName));
        /// <summary>
        /// Returns nothing here, and a coroutine ends only by StopAllCoroutines or its script's
        /// destruction; Unity also ends it when the object is deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine, stops);
        public void StopAllCoroutines() => stops++;
        public static void print(object message) => Debug.Log(message);
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        public Rect GetScreenRect()
        {
            Vector3 p = transform.position, s = transform.localScale;
            return new Rect((p.x - s.x / 2) * Screen.width + pixelInset.x, (p.y - s.y / 2) * Screen.height + pixelInset.y,
                s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
        }
    }

    public class GUIText : Behaviour
    {
        public string text;
        public int fontSize;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any camera on an active MainCamera-tagged object is returned, enabled or not; Unity
        /// takes only an enabled one.
        /// </summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
    }

    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Collider : Component { }
    public class Animation : Behaviour { }
    public class SkinnedMeshRenderer : Behaviour { }
    public class SpriteRenderer : Behaviour { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Only prints the clip's name; Unity makes a temporary object that plays the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("play " + clip.name);
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Only prints; no particles are emitted, unlike Unity.
        /// </summary>
        public void Play() => Debug.Log("particles " + name);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class Tooltip : Attribute { public Tooltip(string tooltip) { } }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width = 1280, height = 800;
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static bool mouseDown;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        /// <summary>
        /// Only button 0 can be down here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public static class PlayerPrefs
    {
        // Held in memory for one run; the host and the tests may read or clear it.
        public static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int>();
        public static int GetInt(string key) => saved.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static bool HasKey(string key) => saved.ContainsKey(key);
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            // Any matching file beside the program gives an AudioClip holding only the name,
            // whatever is asked; Unity returns the stored asset itself.
            return Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0 ? new AudioClip { name = path } : null;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) => Engine.levelToLoad = name;
        public static void OpenURL(string url) => Debug.Log("open " + url);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// The maximum is never returned here; Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {width:0.##}, {height:0.##})");
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##})");
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public override string ToString() => FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        // Degrees, turned about z, then x, then y, as the engine does.
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion Turn(float deg, Vector3 axis)
            {
                double half = deg * Math.PI / 360;
                Vector3 v = axis * (float)Math.Sin(half);
                return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
            }
            return Turn(y, new Vector3(0, 1, 0)) * Turn(x, new Vector3(1, 0, 0)) * Turn(z, new Vector3(0, 0, 1));
        }

        // Degrees from 0 to 360 that Euler turns back into this rotation.
        public Vector3 eulerAngles
        {
            get
            {
                double Degrees(double radians) => (radians * 180 / Math.PI + 360) % 360;
                return new Vector3((float)Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
                    (float)Degrees(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
                    (float)Degrees(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
            }
        }

        // Faces forward with the world's up kept up.
        public static Quaternion LookRotation(Vector3 forward) =>
            Euler((float)(-Math.Atan2(forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z)) * 180 / Math.PI),
                  (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            Quaternion q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public override string ToString() => FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###}, {w:0.###})");
    }

    // The host's side of the stand-in: it lays out each scene and runs the frames.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static Action<string> layOut;
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static string levelToLoad;
        internal static bool loading;
        static readonly List<(MonoBehaviour owner, float wait, Action run)> jobs = new List<(MonoBehaviour, float, Action)>();

        // A tap at a point in pixels from the bottom left: mouse button 0 and one touch, for the next frame.
        public static void Tap(Vector3 point)
        {
            Input.mouseDown = true;
            Input.mousePosition = point;
            Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = point } };
        }

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            foreach (MonoBehaviour b in Scripts())
                if (Running(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in Scripts())
                if (Running(b) && b.started)
                    Call(b, "Update");

            var due = jobs.ToList();
            jobs.Clear();
            foreach (var job in due)
                if (job.owner)
                {
                    if (job.wait - Time.deltaTime > 0) jobs.Add((job.owner, job.wait - Time.deltaTime, job.run));
                    else job.run();
                }

            foreach (Object o in toDestroy.ToList()) Remove(o);
            toDestroy.Clear();
            Input.mouseDown = false;
            Input.touches = new Touch[0];

            if (levelToLoad == null) return;
            foreach (GameObject o in objects.ToList()) Remove(o);
            jobs.Clear();
            Application.loadedLevelName = levelToLoad;
            levelToLoad = null;
            Debug.Log("scene " + Application.loadedLevelName);
            loading = true;
            layOut?.Invoke(Application.loadedLevelName);
            loading = false;
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) WakeAll(o);
        }

        static List<MonoBehaviour> Scripts() => objects.ToList().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        static bool Running(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static void Remove(Object o)
        {
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (!(o is GameObject g)) return;
            objects.Remove(g);
            g.components.ForEach(k => k.destroyed = true);
            g.transform.children.ForEach(t => Remove(t.gameObject));
        }

        internal static void WakeAll(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            o.components.OfType<MonoBehaviour>().ToList().ForEach(Wake);
            o.transform.children.ForEach(t => WakeAll(t.gameObject));
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awake) { b.awake = true; Call(b, "Awake"); }
            if (b.enabled) Call(b, "OnEnable");
        }

        internal static void Later(MonoBehaviour owner, float wait, Action run) => jobs.Add((owner, wait, run));

        // Runs a coroutine up to its next yield, unless its script has stopped its coroutines since it began;
        // WaitForSeconds waits scaled time, anything else one frame.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine, int stops)
        {
            if (owner && owner.stops == stops && routine.MoveNext())
                Later(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => Resume(owner, routine, stops));
        }

        // Calls a script's method by name, public or private, as the engine sends its messages.
        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1));
            m?.Invoke(b, arg == null ? null : new[] { arg });
            return m != null;
        }
    }
}
