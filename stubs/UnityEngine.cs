// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement and the Android
// activity's ad calls). Not the engine: only the members the scripts in src/ and the example host call, with
// the frame loop, clocks, invokes, coroutines and scene loading that those scripts rely on. What a player would
// see or hear is printed, one short line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's loop. Each frame is 1/60 s of real time and timeScale/60 s of game time. The host
    /// builds the scene that Load names through SceneBuilder.
    /// </summary>
    public static class Engine
    {
        public static Action<string> SceneBuilder;
        public static string Scene;
        public static bool Quit;
        internal static List<GameObject> Objects = new List<GameObject>();
        internal static bool Building;
        internal static string Pending;
        static double realTime, gameTime;

        class Timed { public MonoBehaviour Owner; public string Method; public IEnumerator Routine; public double Due; public float Repeat; }
        static readonly List<Timed> timed = new List<Timed>();

        public static void Print(string line) => Console.WriteLine(line);

        /// <summary>Ends the loaded scene's objects, invokes and coroutines and builds the named one.</summary>
        public static void Load(string scene)
        {
            Pending = null;
            Objects = new List<GameObject>();
            timed.Clear();
            Scene = scene;
            Building = true;
            try { SceneBuilder(scene); } finally { Building = false; }
            Print("scene loaded: " + scene);
        }

        public static void Frame()
        {
            realTime += 1 / 60.0;
            gameTime += Time.timeScale / 60.0;
            for (bool woke = true; woke;)
            {
                woke = false;
                foreach (var b in Behaviours().Where(b => !b.awoken)) { b.awoken = woke = true; Send(b, "Awake"); }
            }
            // In this stub, Start and Update reach every behaviour on an active object whatever
            // its enabled flag; Unity calls them only on enabled behaviours.
            foreach (var b in Behaviours().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            foreach (var b in Behaviours().Where(b => b.started)) Send(b, "Update");
            foreach (var t in timed.ToList())
            {
                if (!timed.Contains(t) || (t.Routine == null ? gameTime : realTime) + 1e-4 < t.Due) continue;
                if (t.Routine != null) { timed.Remove(t); Step(t.Owner, t.Routine); }
                else if (t.Repeat > 0) { t.Due += t.Repeat; Send(t.Owner, t.Method); }
                else { timed.Remove(t); Send(t.Owner, t.Method); }
            }
            if (Pending != null) Load(Pending);
        }

        static List<MonoBehaviour> Behaviours() =>
            Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

        static void Send(MonoBehaviour b, string message)
        {
            var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m != null) Call(b, m, new object[0]);
        }

        /// <summary>Calls a script's method; as in the engine, what it throws is printed and the frame goes on.</summary>
        public static object Call(object target, MethodInfo method, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(target, e.InnerException); return null; }
        }

        static void Report(object target, Exception e) =>
            Print($"exception in {target.GetType().Name}: {e.GetType().Name}: {e.Message}");

        internal static void Schedule(MonoBehaviour owner, string method, float delay, float repeat) =>
            timed.Add(new Timed { Owner = owner, Method = method, Due = gameTime + delay, Repeat = repeat });

        internal static void Cancel(MonoBehaviour owner, string method) =>
            timed.RemoveAll(t => t.Owner == owner && t.Method == method);

        /// <summary>Runs a coroutine to its next yield; a WaitForSecondsRealtime holds it on real time.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try { if (!routine.MoveNext()) return; }
            catch (Exception e) { Report(owner, e); return; }
            var wait = routine.Current as WaitForSecondsRealtime;
            // Any yield other than WaitForSecondsRealtime counts as no wait here. A routine that
            // is due now can step again in the same frame's timed pass, whereas Unity resumes
            // yield null on the next frame.
            timed.Add(new Timed { Owner = owner, Routine = routine, Due = realTime + (wait == null ? 0 : wait.waitTime) });
        }
    }

    public class Object
    {
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o != null;

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;
        /// <summary>
        /// Any string can be set as a tag in this stub; Unity throws when the tag is not defined.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        /// <summary>A Transform (or the RectTransform among the types) comes first, then the other components.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Objects.Add(this);
            transform = (Transform)AddComponent(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value && !Engine.Building) Engine.Print(name + (value ? " shown" : " hidden"));
            active = value;
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Schedule(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Engine.Cancel(this, methodName);
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>No hierarchy maths: position and rotation are kept as set, and localRotation is the rotation.</summary>
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent { get; private set; }
        public Quaternion localRotation { get => rotation; set => rotation = value; }

        /// <summary>
        /// Here an old parent keeps this object in its children, and a null parent throws. Unity
        /// moves the object between parents and takes null to mean the root.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent = p;
            p.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
    }

    /// <summary>A rect of width by height with its pivot in the centre.</summary>
    public class RectTransform : Transform
    {
        public float width, height;

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            float x = width / 2, y = height / 2;
            fourCornersArray[0] = new Vector3(-x, -y, 0);
            fourCornersArray[1] = new Vector3(-x, y, 0);
            fourCornersArray[2] = new Vector3(x, y, 0);
            fourCornersArray[3] = new Vector3(x, -y, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => $"({x}, {y}, {z})";
    }

    /// <summary>Kept as its Euler angles, which is all the scripts make or read.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        /// <summary>
        /// The stub keeps the angles exactly as given, so (0, -10, 0) reads back unchanged; Unity
        /// stores a rotation and gives angles back in 0..360, here (0, 350, 0).
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
        public override string ToString() => eulerAngles.ToString();
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log: " + message);
        public static void LogError(object message) => Engine.Print("error: " + message);
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Print("quit");
            Engine.Quit = true;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>A disabled source, or one on a hidden object, plays nothing.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (enabled && gameObject.activeInHierarchy) Engine.Print("sound: " + clip.name);
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// This stub returns true even when no clip has that name; Unity returns false when it
        /// cannot play.
        /// </summary>
        public bool Play(string animation)
        {
            Engine.Print($"{gameObject.name} plays {animation}");
            return true;
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public float speed = 1;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component { }

    public class Sprite : Object { }

    /// <summary>
    /// The stub's main ignores the camera's enabled flag; Unity's Camera.main picks only an enabled
    /// camera.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>The camera of the first active object tagged "MainCamera".</summary>
        public static Camera main =>
            Engine.Objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so adding a component never adds the one it requires, as Unity
        /// would.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    /// <summary>The Android activity behind its ads: it prints the method called and does nothing else.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className) { }
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);
        public void Call(string methodName, params object[] args) => Engine.Print("activity: " + methodName);
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Color color = Color.white;
        /// <summary>Clamped to 0..1, as in the engine.</summary>
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is replaced at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.Pending = sceneName;
    }
}
