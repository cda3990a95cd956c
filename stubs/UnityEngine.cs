// Stand-in for the Unity engine, not Unity itself: only the members that src/ calls, plus Engine,
// through which a host registers scenes, feeds input and steps frames. Scripts get their messages
// (Awake, OnEnable, Start, Update, OnDisable, OnTriggerEnter, OnTriggerExit) by name, as in Unity.
// Nothing is drawn; the only physics is overlapping box triggers.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// In this stub identity is the all-zero quaternion, while Unity's identity is (0, 0, 0,
        /// 1).
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f);
        /// <summary>
        /// Only r, g and b are printed here, with two decimals each. Unity's Color.ToString also
        /// prints alpha.
        /// </summary>
        public override string ToString() => $"({r:F2}, {g:F2}, {b:F2})";
    }

    /// <summary>
    /// Unity's Object overrides == so that a destroyed object compares equal to null. This stub has
    /// no such override, so a destroyed object stays non-null.
    /// </summary>
    public class Object
    {
        /// <summary>
        /// The object leaves the scene during this call, whereas Unity destroys it only after the
        /// current Update loop. This stub also accepts only GameObjects.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(GameObject obj) => obj.kept = true;

        /// <summary>
        /// The first component of type T on an active object, in the order the objects were made.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Copies the object with its components' field values; the copy is active when the
        /// original is, and wakes like any object made outside a scene load.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = position;
            copy.SetActive(original.activeSelf);
            // Only the object's own components are copied, not its children, whereas Unity copies
            // the whole hierarchy. The copy also keeps the original name, without Unity's
            // "(Clone)" suffix. MemberwiseClone copies fields shallowly, so reference fields point
            // to the same objects as the original's.
            var clones = original.components.Where(c => !(c is Transform)).Select(c => c.CloneFor(copy)).ToList();
            copy.components.AddRange(clones);
            clones.ForEach(Engine.Added);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Engine.Activate(this, value);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CloneFor(GameObject owner)
        {
            var clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            if (clone is MonoBehaviour behaviour)
            {
                behaviour.awake = behaviour.live = behaviour.started = false;
            }
            return clone;
        }
    }

    /// <summary>
    /// Positions are world positions; the parent only decides whether a child is active.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;

        public Transform parent { get; private set; }

        public void SetParent(Transform parent) => this.parent = parent;

        /// <summary>
        /// The translation is added in world axes. Unity's default Space.Self gives the same result
        /// only for an unrotated object.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, live, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });
    }

    public class Collider : Component
    {
    }

    /// <summary>
    /// A trigger box of the given size, centred on the transform's position.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// This is a plain field, whereas Unity's material getter makes a per-renderer copy of the
        /// shared material.
        /// </summary>
        public Material material = new Material();
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public string name;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float volume = 1f;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
            {
                // Volume plays no part in this stub; only mute stops the line. In Unity the volume
                // scales the one-shot.
                System.Console.WriteLine("Sound: " + clip.name);
            }
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Time
    {
        /// <summary>
        /// Engine.Frame sets this to the host's step, so time advances only when frames are
        /// stepped, not with the wall clock as in Unity.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        /// <summary>
        /// Only button 0 is ever reported, and only during the one frame after the host sets
        /// Engine.Pressed.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.Pressed;

        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.Released;

        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && Engine.Back;
    }

    /// <summary>
    /// Kept in Engine.PrefsFile, one "key TAB value" a line, so that values outlast the program;
    /// in memory alone when no file is named.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (Engine.PrefsFile != null && File.Exists(Engine.PrefsFile))
                    {
                        foreach (var pair in File.ReadAllLines(Engine.PrefsFile).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2))
                        {
                            values[pair[0]] = pair[1];
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var text) && int.TryParse(text, out int value) ? value : defaultValue;

        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var text) ? text : defaultValue;

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Every set rewrites the whole file, whereas Unity keeps changes until
            // PlayerPrefs.Save or quit.
            if (Engine.PrefsFile != null)
            {
                File.WriteAllLines(Engine.PrefsFile, Values.Select(p => p.Key + "\t" + p.Value));
            }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// This is fixed at true here. In Unity it is true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log(object message) => System.Console.WriteLine(message);

        public static void LogWarning(object message) => System.Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => System.Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Quit only sets the flag that Program and Scenes.Wait check. Unlike Unity, no
        /// OnApplicationQuit message is sent.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    /// <summary>
    /// The host's side of the stand-in: it registers the scenes, sets the frame's input and steps
    /// frames.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal object wait;
            internal int frame;
            internal float time;
        }

        static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Component> loading;
        static List<Routine> routines = new List<Routine>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static int frame;
        static float time;
        internal static string pendingScene;

        /// <summary>
        /// Where PlayerPrefs are kept; null keeps them in memory.
        /// </summary>
        public static string PrefsFile;

        /// <summary>
        /// The input of the next frame: mouse button 0 went down or up, the Escape key went down.
        /// </summary>
        public static bool Pressed, Released, Back;

        public static bool QuitRequested { get; internal set; }

        public static string ActiveScene { get; private set; }

        /// <summary>
        /// The live objects, active or not, in the order they were made.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// The builder makes the scene's objects when SceneManager.LoadScene names it.
        /// </summary>
        public static void AddScene(string name, System.Action build) => scenes[name] = build;

        public static void Frame(float deltaTime)
        {
            if (pendingScene != null)
            {
                Load();
            }
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frame++;
            foreach (var behaviour in Behaviours().Where(b => b.awake && !b.started && b.isActiveAndEnabled))
            {
                behaviour.started = true;
                if (Send(behaviour, "Start") is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            CheckTriggers();
            foreach (var behaviour in Behaviours().Where(b => b.started && b.isActiveAndEnabled))
            {
                Send(behaviour, "Update");
            }
            Resume(false);
            Resume(true);
            Pressed = Released = Back = false;
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        static void Load()
        {
            ActiveScene = pendingScene;
            pendingScene = null;
            objects.Where(o => !o.kept).ToList().ForEach(Destroy);
            var made = loading = new List<Component>();
            scenes[ActiveScene]();
            loading = null;
            made.OfType<MonoBehaviour>().ToList().ForEach(Wake);
        }

        internal static void Added(Component component)
        {
            if (loading != null)
            {
                loading.Add(component);
            }
            else if (component is MonoBehaviour behaviour)
            {
                Wake(behaviour);
            }
        }

        internal static void Activate(GameObject obj, bool active)
        {
            if (loading != null)
            {
                return;
            }
            foreach (var behaviour in obj.components.OfType<MonoBehaviour>().ToList())
            {
                if (active)
                {
                    Wake(behaviour);
                }
                else
                {
                    Sleep(behaviour);
                }
            }
            foreach (var child in Children(obj).Where(c => c.activeSelf))
            {
                Activate(child, active);
            }
        }

        internal static void Destroy(GameObject obj)
        {
            Children(obj).ForEach(Destroy);
            obj.destroyed = true;
            objects.Remove(obj);
            obj.components.OfType<MonoBehaviour>().ToList().ForEach(Sleep);
        }

        static List<GameObject> Children(GameObject obj) => objects.Where(o => o.transform.parent == obj.transform).ToList();

        /// <summary>
        /// Awake once, then OnEnable, for a behaviour whose object is active.
        /// </summary>
        static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.awake)
            {
                behaviour.awake = true;
                Send(behaviour, "Awake");
            }
            if (!behaviour.live && behaviour.isActiveAndEnabled)
            {
                behaviour.live = true;
                Send(behaviour, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour behaviour)
        {
            if (behaviour.live)
            {
                behaviour.live = false;
                routines.RemoveAll(r => r.owner == behaviour);
                Send(behaviour, "OnDisable");
            }
        }

        static object Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // DoNotWrapExceptions lets an exception from a script's message escape Frame and stop
            // the host. Unity instead logs such exceptions and carries on.
            return method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        /// <summary>
        /// Runs a coroutine to its next yield; it waits again only while its behaviour is enabled.
        /// </summary>
        internal static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (routine.owner.live && routine.body.MoveNext() && routine.owner.live)
            {
                routine.wait = routine.body.Current;
                routine.frame = frame;
                routine.time = time;
                routines.Add(routine);
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var routine in routines.ToList())
            {
                bool ready = routine.wait is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && (routine.wait is WaitForSeconds wait ? time >= routine.time + wait.seconds : frame > routine.frame);
                if (ready && routines.Contains(routine))
                {
                    Step(routine);
                }
            }
        }

        /// <summary>
        /// Any two active box colliders raise trigger messages in this stub. Unity requires
        /// isTrigger to be set and a Rigidbody on one of the two.
        /// </summary>
        static void CheckTriggers()
        {
            touching.RemoveWhere(p => !p.Item1.gameObject.activeInHierarchy || !p.Item2.gameObject.activeInHierarchy);
            var boxes = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()).ToList();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var pair = (boxes[i], boxes[j]);
                    if (!boxes[i].gameObject.activeInHierarchy || !boxes[j].gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    bool overlap = Overlap(boxes[i], boxes[j]);
                    if (overlap == touching.Contains(pair))
                    {
                        continue;
                    }
                    if (overlap)
                    {
                        touching.Add(pair);
                    }
                    else
                    {
                        touching.Remove(pair);
                    }
                    string message = overlap ? "OnTriggerEnter" : "OnTriggerExit";
                    Tell(boxes[i], message, boxes[j]);
                    Tell(boxes[j], message, boxes[i]);
                }
            }
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return System.Math.Abs(d.x) * 2 < a.size.x + b.size.x
                && System.Math.Abs(d.y) * 2 < a.size.y + b.size.y
                && System.Math.Abs(d.z) * 2 < a.size.z + b.size.z;
        }

        static void Tell(Collider to, string message, Collider other)
        {
            foreach (var behaviour in to.gameObject.components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList())
            {
                Send(behaviour, message, other);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };

        /// <summary>
        /// Takes effect at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<System.Action> listeners = new List<System.Action>();

            public void AddListener(System.Action call) => listeners.Add(call);

            public void Invoke() => listeners.ToList().ForEach(l => l());
        }
    }
}
