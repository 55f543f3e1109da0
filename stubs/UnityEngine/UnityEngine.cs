// Stand-in for the Unity engine and TextMeshPro: the members the scripts call, and a frame step for a host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Equality here is the exact record comparison, unlike Unity's Vector2, whose == treats
    /// vectors within a tiny tolerance as equal.
    /// </summary>
    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
    }

    public struct Quaternion { public static Quaternion identity; }

    public static class Mathf { public static float Round(float f) => MathF.Round(f); }

    public static class Random
    {
        static readonly System.Random random = new();
        /// <summary>
        /// b itself is never returned, since NextSingle stays below 1, unlike Unity's float Range,
        /// which includes the maximum.
        /// </summary>
        public static float Range(float a, float b) => a + (b - a) * random.NextSingle();
    }

    public enum KeyCode { Space = 32 }

    public static class Input
    {
        public static HashSet<ConsoleKey> keys = new();
        public static bool GetKeyDown(KeyCode key) => keys.Contains((ConsoleKey)key);
        /// <summary>
        /// Gives a raw -1, 0 or 1 only for the step the key arrived in, unlike Unity, which smooths
        /// keyboard axes over time.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Held(ConsoleKey.RightArrow) - Held(ConsoleKey.LeftArrow)
            : Held(ConsoleKey.UpArrow) - Held(ConsoleKey.DownArrow);
        static float Held(ConsoleKey key) => keys.Contains(key) ? 1 : 0;
    }

    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
        static Dictionary<string, int> Load() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new();
        public static int GetInt(string key, int defaultValue) => Load().GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value)
        {
            var prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Object
    {
        public static GameObject Instantiate(GameObject original, Vector2 position, Quaternion rotation)
        {
            // The clone starts active even from an inactive original, unlike Unity, whose clone
            // keeps the original's active state.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            foreach (var component in original.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(clone, field.GetValue(component));
                copy.Add(clone);
            }
            return copy;
        }

        public static void Destroy(GameObject obj, float t = 0) => Engine.Later(null, t, () => Engine.objects.Remove(obj));
        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
        public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal bool kept;
        internal List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => Add(new T());
        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
    }

    public class Transform : Component
    {
        public Vector2 position;
        public void Translate(Vector2 translation) => position += translation;
    }

    public class Collider2D : Component { public Vector2 size; }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume, pitch;
        public bool loop, isPlaying;
        public void Play() => isPlaying = true;
    }

    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class HideInInspector : Attribute { }

    public record WaitForSeconds(float seconds);

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Engine.Later(gameObject, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => StartCoroutine(routine));
        }

        public void Invoke(string methodName, float time) => Engine.Later(gameObject, time, () => Call(methodName));

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public static class Engine
    {
        public static List<GameObject> objects = new();
        static readonly List<(float due, GameObject owner, Action act)> timers = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();
        static float time;

        internal static void Later(GameObject owner, float delay, Action act) => timers.Add((time + delay, owner, act));

        public static void Step(float seconds)
        {
            time += seconds;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours) behaviour.Call("Update");
            foreach (var timer in timers.Where(t => t.due <= time).OrderBy(t => t.due).ToList())
            {
                timers.Remove(timer);
                if (timer.owner == null || objects.Contains(timer.owner)) timer.act();
            }
            var colliders = Object.FindObjectsOfType<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Any two overlapping colliders fire OnTriggerEnter2D here, unlike Unity, which also
            // needs a Rigidbody2D and a trigger collider.
            foreach (var a in colliders)
                foreach (var b in colliders)
                    if (a != b && Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x
                        && Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y
                        && now.Add((a, b)) && !touching.Contains((a, b)))
                        foreach (var script in a.gameObject.components.OfType<MonoBehaviour>().Where(m => m.started))
                            script.Call("OnTriggerEnter2D", b);
            touching = now;
            Input.keys.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static List<Action> scenes = new();

        public static void LoadScene(int sceneBuildIndex)
        {
            // The new scene is built at once, inside this call, unlike Unity, which finishes
            // LoadScene on the next frame.
            Engine.objects.RemoveAll(o => !o.kept);
            scenes[sceneBuildIndex]();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component { public string text; }
}
