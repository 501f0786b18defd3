// Stand-in for the Unity engine: not Unity, only the members that the game's scripts call, behaving
// as Unity does where they rely on it. Nothing is drawn or heard: a sound, an animation trigger or
// an opened URL is printed as one line. PlayerLoop.Frame, SceneManager.Register, Input.SetFinger
// and GameObject.Prefab are the editor's part, called by the example program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool dead => destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => (a is null || a.dead) && (b is null || b.dead) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Unlike Unity, which destroys at the end of the frame, this stub marks the object dead
        /// and drops it from the scene list at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject g) PlayerLoop.objects.Remove(g);
        }

        /// <summary>
        /// Unlike Unity, which copies the whole hierarchy and calls Awake on an active clone at
        /// once, this stub copies only the root's components, shallowly, leaves out children, and
        /// the clone's scripts first wake in the next frame's loop.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) PlayerLoop.objects.Add(this);
        }

        // A prefab: kept out of the scene, so it is never found, updated or unloaded.
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public static GameObject Find(string name) => PlayerLoop.objects.Find(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// Only sets the flag: unlike Unity, no OnEnable, OnDisable or Awake runs at once; the
        /// player loop notices on its next frame.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool dead => destroyed || gameObject.dead;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position, localScale;
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(this, routine);
        internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float s) => seconds = s;
    }

    // Unity's player loop, one call a frame.
    public static class PlayerLoop
    {
        public static List<GameObject> objects = new();
        static List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();

        public static void Frame(float deltaTime)
        {
            Time.time += deltaTime * Time.timeScale;
            List<MonoBehaviour> live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Call("Awake");
            }
            foreach (MonoBehaviour b in live.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in live.Where(b => b.gameObject.activeInHierarchy))
            {
                b.Call("Update");
            }
            foreach (var r in routines.Where(r => r.owner.dead || Time.time >= r.due).ToList())
            {
                routines.Remove(r);
                if (!r.owner.dead) Resume(r.owner, r.routine);
            }
            Input.EndFrame();
            SceneManagement.SceneManager.EndFrame();
        }

        // Runs a routine up to its next yield; a routine ends when its object is destroyed.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }
    }

    public static class Time
    {
        public static float timeScale = 1f, time;
    }

    // Kept in a file, as on a phone; PLAYERPREFS names it.
    public static class PlayerPrefs
    {
        static string path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

        static Dictionary<string, int> Load() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new();

        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum KeyCode { Mouse0 }

    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, down, up;

        // The finger, fed by the program: down in the frame a press starts, up in the frame it ends.
        public static void SetFinger(bool press, Vector3 position)
        {
            down = press && !held;
            up = !press && held;
            held = press;
            mousePosition = position;
        }

        internal static void EndFrame() => down = up = false;
        /// <summary>
        /// The button and key arguments are ignored in this stub, which has one finger; Unity tells
        /// buttons and keys apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetKey(KeyCode key) => held;
        public static bool GetKeyUp(KeyCode key) => up;
    }

    // An orthographic camera looking at the screen's centre.
    public class Camera : Component
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// A fixed 1080 by 1920 screen in this stub, where Unity reports the real screen's size.
        /// </summary>
        public int pixelWidth = 1080, pixelHeight = 1920;
        public static Camera main => PlayerLoop.objects.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, c.z + p.z);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public static class Random
    {
        static System.Random random = new();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("open: " + url);
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Component
    {
        public void Play() => Console.WriteLine("sound: " + name);
    }

    public class Animator : Component
    {
        public void SetTrigger(string trigger) => Console.WriteLine("animation: " + trigger + " on " + name);
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Dictionary<string, Action> builders = new();
        static string active, pending;

        // What builds the named scene; Unity reads a scene file instead.
        public static void Register(string name, Action build) => builders[name] = build;
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string name) => pending = name;

        // At the end of the frame every scene object goes and the scene is built again.
        internal static void EndFrame()
        {
            if (pending == null) return;
            PlayerLoop.objects.ForEach(g => g.destroyed = true);
            PlayerLoop.objects.Clear();
            active = pending;
            pending = null;
            builders[active]();
        }
    }
}
