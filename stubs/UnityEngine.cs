// Stand-in for the Unity engine (UnityEngine), which is not rebuilt here: only the members that the
// game, the player and the tests call. The frame loop that runs them is in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A copy of the whole hierarchy, with its components and their field values, in the scene.
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.components.Clear();
            foreach (Component c in original.components)
            {
                Component k = c.Clone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            copy.transform = (Transform)copy.components[0];
            copy.transform.parent = null;
            copy.transform.children = new();
            foreach (Transform child in original.transform)
                Instantiate(child.gameObject).transform.SetParent(copy.transform, false);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            return copy;
        }

        // Takes effect at the end of the frame, or once t seconds have passed.
        public static void Destroy(GameObject obj, float t = 0)
        {
            PlayerLoop.destroys[obj] = PlayerLoop.time + t;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Every object here is laid out in a UI canvas, so its transform is a RectTransform.
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            foreach (Type t in types)
                AddComponent(t);
            PlayerLoop.objects.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        internal Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { PlayerLoop.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { PlayerLoop.routines.RemoveAll(r => r.owner == this); }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition, localScale;
        public Transform parent { get; internal set; }
        internal List<Transform> children = new();
        public int childCount => children.Count;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        // Zero until the scene's layout gives it a size.
        public Rect rect;
        public Vector2 offsetMin, offsetMax;
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero, one = new Vector3(1, 1, 1);
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float length = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float width, height;
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        // The clips here are blank and end at once, so only a looping one is still playing.
        public bool isPlaying => playing && loop;
        public void Play() { playing = true; Console.WriteLine("sound: " + clip.name); }
        public void Stop() { playing = false; }
    }

    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        // The mass is 1, so an impulse adds itself to the velocity.
        public void AddForce(Vector2 force, ForceMode2D mode) { velocity = new Vector2(velocity.x + force.x, velocity.y + force.y); }
        // Nothing is drawn, so a body does not turn.
        public void AddTorque(float torque, ForceMode2D mode) { }
    }

    // Nothing is drawn, so the animations have nothing to play.
    public class Animator : Component
    {
        public void Play(string stateName) { }
        public void StopPlayback() { }
        public void Rebind() { }
    }

    public class Resources
    {
        // Art that no prefab holds is missing here: a blank placeholder sprite named after its path.
        public static T Load<T>(string path) where T : Object
        {
            Object o;
            if (!PlayerLoop.prefabs.TryGetValue(path, out o) && typeof(T) == typeof(Sprite))
                o = new Sprite { name = path };
            return (T)o;
        }
    }

    public class PlayerPrefs
    {
        static Dictionary<string, int> ints = new();
        public static int GetInt(string key) { return ints.GetValueOrDefault(key); }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public enum KeyCode { Escape }

    public class Input
    {
        public static bool GetKeyUp(KeyCode key) { return PlayerLoop.keys.Contains(key); }
    }

    public enum SystemLanguage { English, Russian }

    public class Application
    {
        public static event Action quitting;

        // Russian where the LANG environment variable says so; any other is taken for English.
        public static SystemLanguage systemLanguage => (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;

        public static void Quit() { Console.WriteLine("quit"); quitting?.Invoke(); }
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
    }

    public class Time
    {
        public static float deltaTime => 0.02f;
    }

    public class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class HideInInspector : Attribute { }
    public class WaitForEndOfFrame { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

// A namespace of another assembly is seen only through a type in it; the files only import these.
namespace UnityEngine.SceneManagement
{
    class SceneManager { }
}

namespace DG.Tweening
{
    class DOTween { }
}
