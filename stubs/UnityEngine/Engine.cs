// Stands in for Unity's player loop, time, input, random numbers, the log and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageSharp;

namespace UnityEngine
{
    /// <summary>
    /// The scene's objects and the frame: Awake and Start for new behaviours, Update, physics,
    /// each camera's render messages, coroutines at the end of the frame, then Destroy calls.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<IEnumerator> waiting = new List<IEnumerator>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Destroys every object of the scene, so that a new one can be built.
        /// </summary>
        public static void NewScene()
        {
            foreach (GameObject obj in objects.ToArray())
            {
                Remove(obj);
            }
            toDestroy.Clear();
            waiting.Clear();
            Physics.touching.Clear();
            Input.axes.Clear();
            Input.keys.Clear();
            RenderTexture.active = null;
            Time.frameCount = 0;
        }

        public static void Frame()
        {
            MonoBehaviour[] fresh;
            while ((fresh = Components().OfType<MonoBehaviour>().Where(b => !b.started).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour behaviour in fresh.Where(b => !b.awoken))
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Components().OfType<MonoBehaviour>().ToArray())
            {
                Send(behaviour, "Update");
            }
            Physics.Step();
            foreach (Camera camera in Components().OfType<Camera>().ToArray())
            {
                Render(camera);
            }
            IEnumerator[] resumed = waiting.ToArray();
            waiting.Clear();
            foreach (IEnumerator routine in resumed)
            {
                try
                {
                    if (routine.MoveNext())
                    {
                        waiting.Add(routine);
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }
            toDestroy.ForEach(Remove);
            toDestroy.Clear();
            Time.frameCount++;
        }

        internal static IEnumerable<Component> Components()
        {
            return objects.ToArray().SelectMany(o => o.components);
        }

        /// <summary>
        /// Calls the message on every behaviour of the object.
        /// </summary>
        internal static void SendAll(GameObject target, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(behaviour, message, args);
            }
        }

        /// <summary>
        /// Calls the method of that name, public or not; an exception is logged and the frame goes on.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = Message(behaviour.GetType(), message);
            if (method == null || behaviour.destroyed)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        static MethodInfo Message(Type type, string name)
        {
            MethodInfo method;
            if (!messages.TryGetValue((type, name), out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }
                messages[(type, name)] = method;
            }
            return method;
        }

        /// <summary>
        /// The camera draws nothing; its image effects pass the frame along in order.
        /// </summary>
        static void Render(Camera camera)
        {
            MonoBehaviour[] parts = camera.gameObject.components.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour part in parts)
            {
                Send(part, "OnPostRender");
            }
            RenderTexture frame = camera.targetTexture ?? new RenderTexture(Screen.width, Screen.height, 24);
            RenderTexture source = frame;
            foreach (MonoBehaviour part in parts.Where(p => Message(p.GetType(), "OnRenderImage") != null))
            {
                RenderTexture destination = new RenderTexture(frame.width, frame.height, 0);
                Send(part, "OnRenderImage", source, destination);
                source = destination;
            }
            if (source != frame)
            {
                Graphics.Blit(source, frame);
            }
        }

        static void Remove(Object obj)
        {
            obj.destroyed = true;
            // A type test, since a destroyed object already equals null.
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            gameObject.transform.parent = null;
            gameObject.components.ForEach(c => c.destroyed = true);
            objects.Remove(gameObject);
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1f / 60f; } }
        public static int frameCount;
        public static float time { get { return frameCount * deltaTime; } }
    }

    public enum KeyCode { Space, LeftShift }

    /// <summary>
    /// Reads what the host holds down, in place of the gamepad and the keyboard.
    /// </summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }
    }

    public static class Random
    {
        static System.Random _random = new System.Random();

        public static void InitState(int seed) { _random = new System.Random(seed); }

        /// <summary>
        /// From 0 to 1, both included.
        /// </summary>
        public static float value { get { return (float)(_random.Next() / (double)(int.MaxValue - 1)); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static int Range(int min, int max) { return max > min ? _random.Next(min, max) : min; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Loads Resources/name.* beside the program, the name matched without case: a .png
        /// becomes a Texture2D, a .prefab a GameObject that is not in the scene.
        /// </summary>
        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset))
            {
                return asset;
            }
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"))
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), path, StringComparison.OrdinalIgnoreCase));
            if (file == null)
            {
                return null;
            }
            if (file.EndsWith(".png"))
            {
                ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
                Texture2D texture = new Texture2D(image.Width, image.Height);
                for (int i = 0; i < image.Width * image.Height; i++)
                {
                    // Unity's rows run from the bottom up, the file's from the top down.
                    int s = ((image.Height - 1 - i / image.Width) * image.Width + i % image.Width) * 4;
                    texture.Pixels[i] = new Color32(image.Data[s], image.Data[s + 1], image.Data[s + 2], image.Data[s + 3]);
                }
                asset = texture;
            }
            else
            {
                asset = new GameObject(path, false);
            }
            loaded[path] = asset;
            return asset;
        }
    }
}
