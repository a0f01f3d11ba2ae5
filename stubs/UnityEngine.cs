// A stand-in for the Unity engine, not the engine: what the scripts call, and what the start needs
// to load scenes and run frames. Nothing is drawn; colliders are boxes, and rays go along z.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Removes a GameObject from the list at once and removes nothing for a component, while
        /// Unity destroys either one at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) { SceneManager.objects.Remove(obj as GameObject); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { activeSelf = value; }
        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) { SceneManager.Delay(time, () => SceneManager.Call(this, methodName)); }
        public void StartCoroutine(IEnumerator routine) { SceneManager.Step(routine); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>Whether this box meets a box of that centre and size (in x and y alone, unless alongZ).</summary>
        internal bool Overlaps(Vector3 c, Vector3 s, bool alongZ)
        {
            Vector3 p = transform.position;
            return Math.Abs(p.x - c.x) <= (size.x + s.x) / 2 && Math.Abs(p.y - c.y) <= (size.y + s.y) / 2 && (!alongZ || Math.Abs(p.z - c.z) <= (size.z + s.z) / 2);
        }
    }

    public class SpriteRenderer : Component { public bool enabled = true; }

    public class TextMesh : Component { public string text = ""; }

    public class Camera : Component
    {
        public static Camera main => SceneManager.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        /// <summary>
        /// Takes the screen position as a world offset from the camera and points along z, while
        /// Unity maps pixels through the camera's projection.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = transform.position + position }; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    /// <summary>A ray from origin straight ahead along z.</summary>
    public struct Ray { public Vector3 origin; }

    public struct RaycastHit { public Collider collider; }

    public class Collision { public GameObject gameObject; }

    public static class Physics
    {
        /// <summary>The nearest enabled box ahead of the ray's origin that holds its x and y.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo.collider = SceneManager.Colliders().Where(c => c.transform.position.z > ray.origin.z && c.Overlaps(ray.origin, new Vector3(), false))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            return hitInfo.collider != null;
        }
    }

    /// <summary>
    /// Frame sets deltaTime to a fixed 0.02 times timeScale, while in Unity it is the measured
    /// frame time.
    /// </summary>
    public static class Time { public static float timeScale = 1f, deltaTime; }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        /// <summary>Set by the start; the Down states last one frame.</summary>
        public static Vector3 mousePosition;
        public static bool mouseHeld, mouseDown;
        public static KeyCode keyDown;

        /// <summary>
        /// The button index is ignored, so any button reads the one mouse state, while Unity tells
        /// the buttons apart.
        /// </summary>
        public static bool GetMouseButton(int button) { return mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static event Action quitting;

        public static void LoadLevel(int index) { SceneManager.requested = index; }
        public static void LoadLevel(string name) { SceneManager.requested = Array.FindIndex(SceneManager.buildList, s => s.name == name); }
        /// <summary>
        /// Only logs the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        /// <summary>
        /// Logs and raises quitting but leaves the process running, while Unity's built player
        /// exits.
        /// </summary>
        public static void Quit() { Debug.Log("Quit"); quitting?.Invoke(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only and lost when the process ends, while Unity's PlayerPrefs are
        /// written to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new();

        public static int GetInt(string key) { return ints.TryGetValue(key, out int value) ? value : 0; }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The bounds are dropped, while Unity's attribute keeps min and max.
    /// </summary>
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        class Wait { public float time; public Action call; }

        /// <summary>The scenes in build order: each name with the code that creates its objects.</summary>
        public static (string name, Action create)[] buildList;
        /// <summary>The loaded scene's objects, active or not.</summary>
        public static readonly List<GameObject> objects = new();
        static List<Wait> waits = new();
        internal static int? requested;
        static HashSet<(Collider, Collider)> contacts = new();

        public static void LoadScene(int sceneBuildIndex)
        {
            objects.Clear();
            waits.Clear();
            contacts.Clear();
            Application.loadedLevel = sceneBuildIndex;
            buildList[sceneBuildIndex].create();
        }

        /// <summary>The enabled colliders of active objects.</summary>
        internal static IEnumerable<BoxCollider> Colliders()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.enabled);
        }

        internal static void Delay(float time, Action call) { waits.Add(new Wait { time = time, call = call }); }

        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                Delay((routine.Current as WaitForSeconds)?.seconds ?? 0, () => Step(routine));
        }

        /// <summary>Calls a script's method of that name, public or not, where it has one.</summary>
        internal static void Call(MonoBehaviour script, string message, params object[] args)
        {
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
        }

        static MonoBehaviour[] Scripts()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        /// <summary>One frame of the player loop: 0.02 s of unscaled time.</summary>
        public static void Frame()
        {
            Time.deltaTime = 0.02f * Time.timeScale;
            if (Time.timeScale > 0)
            {
                // A box that comes to overlap another tells its object's scripts, once per contact.
                BoxCollider[] boxes = Colliders().ToArray();
                HashSet<(Collider, Collider)> now = new();
                foreach (BoxCollider a in boxes)
                    foreach (BoxCollider b in boxes.Where(c => c.gameObject != a.gameObject && a.Overlaps(c.transform.position, c.size, true)))
                        if (now.Add((a, b)) && !contacts.Contains((a, b)) && objects.Contains(b.gameObject))
                            foreach (MonoBehaviour script in a.gameObject.components.OfType<MonoBehaviour>())
                            {
                                if (a.isTrigger || b.isTrigger)
                                    Call(script, "OnTriggerEnter", b);
                                else
                                    Call(script, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                            }
                contacts = now;
            }
            MonoBehaviour[] fresh = Scripts().Where(s => !s.started).ToArray();
            foreach (MonoBehaviour script in fresh)
                Call(script, "Awake");
            foreach (MonoBehaviour script in fresh)
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts())
                Call(script, "Update");
            foreach (Wait wait in waits.ToArray())
                if ((wait.time -= Time.deltaTime) <= 0 && waits.Remove(wait))
                    wait.call();
            foreach (MonoBehaviour script in Scripts())
                Call(script, "OnGUI");
            Input.mouseDown = false;
            Input.keyDown = KeyCode.None;
            if (requested is int index)
            {
                requested = null;
                LoadScene(index);
            }
        }
    }
}
