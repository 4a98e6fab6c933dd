// Stand-in for the Unity engine, its UI and TextMesh Pro: the members that the game's scripts call,
// and a frame loop (Engine.Frame) that drives them as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new();
        internal static List<Object> doomed = new();
        internal static List<Func<bool>> tweens = new();
        static List<Routine> routines = new();
        static int frame;
        static float now;

        record Routine(MonoBehaviour owner, IEnumerator body)
        {
            public int frame;
            public float resumeAt;
        }

        public static void Frame(float deltaTime)
        {
            frame++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            var behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            behaviours.ForEach(b => b.Call("Update"));
            foreach (var r in routines.ToArray())
            {
                if (r.owner.destroyed || r.frame < frame && now >= r.resumeAt) Step(r);
            }
            tweens.RemoveAll(step => !step());
            doomed.ForEach(Kill);
            doomed.Clear();
            Input.down = false;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine(owner, body);
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (r.owner.destroyed || !r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.resumeAt = now + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is GameObject g)
            {
                objects.Remove(g);
                g.components.ForEach(c => c.destroyed = true);
            }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Unlike Unity, this calls no OnEnable or OnDisable, and deactivating does not stop the
        /// object's coroutines; here they stop only on destruction.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        // Adding a RectTransform replaces the object's Transform, as on a UI object.
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            (c as MonoBehaviour)?.Call("Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
    }

    public record WaitForSeconds(float seconds);

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    // Orthographic: the 1920x1080 screen shows 10 world units high.
    public class Camera : Component
    {
        public static Camera main;

        /// <summary>
        /// Camera.main is whichever Camera was constructed last, whereas Unity returns the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public Camera() => main = this;

        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(transform.position.x + (p.x - 960) / 108, transform.position.y + (p.y - 540) / 108, transform.position.z);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static bool down;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        // The host presses the left button at a screen pixel for the next frame.
        public static void Press(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            down = true;
        }
    }

    public static class Random
    {
        static System.Random generator = new();

        // The int range leaves out max, the float range keeps both ends.
        public static int Range(int min, int max) => generator.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (generator.Next(16777217) / 16777216f);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static Vector2 LerpUnclamped(Vector2 a, Vector2 b, float t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = new Vector3(target.x - current.x, target.y - current.y, target.z - current.z);
            float k = maxDistanceDelta / (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            return k >= 1 ? target : new Vector3(current.x + d.x * k, current.y + d.y * k, current.z + d.z * k);
        }
    }

    public record struct Rect(Vector2 position, Vector2 size)
    {
        public bool Contains(Vector2 point) => point.x >= position.x && point.x < position.x + size.x && point.y >= position.y && point.y < position.y + size.y;
    }

    public record struct Color(float r, float g, float b)
    {
        public static Color cyan => new Color(0, 1, 1);
    }

    // The editor's drawing: nothing is drawn here.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class Animator : Component
    {
        Dictionary<string, int> values = new();

        public void SetInteger(string name, int value) => values[name] = value;
        public int GetInteger(string name) => values.GetValueOrDefault(name);
    }

    public class Material : Object
    {
        Dictionary<string, float> values = new();

        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.GetValueOrDefault(name);
    }

    public class AudioClip : Object { }

    // The speaker: playing a clip writes a line naming it.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: " + clip.name);
        }

        public void Stop() => isPlaying = false;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => Console.WriteLine("sound: " + clip.name);
    }

    public class SerializeField : Attribute { }

    public class SpaceAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int loadedScene { get; private set; }

        // The running scene is unloaded: its objects are destroyed.
        public static void LoadScene(int sceneBuildIndex)
        {
            // The old scene's objects are destroyed at once, whereas Unity completes LoadScene in
            // the next frame and keeps objects marked DontDestroyOnLoad.
            Engine.objects.ToList().ForEach(Engine.Kill);
            loadedScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
