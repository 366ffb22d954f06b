// Engine stand-in (Unity is not here): scene objects, the host's input, screen and time, and the player loop
// that the host steps. Transforms have no parents. No renderer, no asset loading, no scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        private string m_Name;

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value;
        }

        public override string ToString() => $"{name} ({GetType().FullName})";

        // A copy of the original that shares nothing that changes in place.
        public static T Instantiate<T>(T original) where T : Object => (T)original.Clone();

        internal virtual Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        // Every object of the loaded scene, in the order it was made.
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public int layer { get; set; }
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => all.FirstOrDefault(go => go.activeSelf && go.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Quaternion localRotation
        {
            get => rotation;
            set => rotation = value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 position) => this.position + rotation * position;

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public static Camera main => PlayerLoop.Active<Camera>().FirstOrDefault(c => c.enabled);

        // An orthographic camera: the rays run parallel along forward from the point on its view plane.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * pixelWidth / pixelHeight;
            Vector3 local = new Vector3((pos.x / pixelWidth * 2f - 1f) * halfWidth,
                (pos.y / pixelHeight * 2f - 1f) * halfHeight, 0f);
            return new Ray(transform.TransformPoint(local), transform.forward);
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        private static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition => touchCount > 0 ? touches[0].position : Vector3.zero;

        // The host: the touches on the screen this frame.
        public static void SetTouches(params Touch[] current) => touches = current;
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        // Set by the host: the size of the screen the game shows on.
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;

        public static Resolution[] resolutions => new[] { new Resolution { width = width, height = height } };
    }

    public static class Time
    {
        // Set by the host: the seconds since the last frame.
        public static float deltaTime { get; set; } = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }

    public static class Application
    {
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
    }

    // The host's side of the engine: Unity's player loop over the scene, stepped one frame at a time.
    public static class PlayerLoop
    {
        private static readonly string[] messages = { "FixedUpdate", "Update", "LateUpdate" };

        internal static IEnumerable<T> Active<T>() =>
            GameObject.all.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<T>());

        // One frame: Start once on each active script that has not started, then FixedUpdate, Update, LateUpdate.
        public static void RunFrame()
        {
            var scripts = Active<MonoBehaviour>().Where(s => s.enabled).ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (var message in messages)
                foreach (var script in scripts.Where(s => s.gameObject.activeSelf && s.enabled))
                    Send(script, message);
        }

        // Unloads the scene: every object made so far is gone.
        public static void Clear() => GameObject.all.Clear();

        private static void Send(MonoBehaviour script, string message) =>
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, Type.EmptyTypes, null)?.Invoke(script, null);
    }
}
