// Stands in for Unity's Time, Application, Screen, Debug, Input, Resources, TextAsset, audio assets,
// TouchScreenKeyboard, SceneManager/AsyncOperation and UnityEngine.Events.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, fixedNow, real;
        internal static bool inFixed;
        static float delta;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        /// <summary>
        /// Advances only by the frame steps given to Advance, unlike Unity's wall clock.
        /// </summary>
        public static float realtimeSinceStartup => (float)real;
        internal static double Now => inFixed ? fixedNow : now;
        internal static void Advance(float dt)
        {
            frameCount++;
            real += dt;
            delta = dt * timeScale;
            now += delta;
        }
        internal static void Reset()
        {
            now = fixedNow = real = 0;
            inFixed = false;
            delta = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform { Android = 11 }

    public static class Application
    {
        static string dataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        /// <summary>
        /// This setter doesn't exist in Unity, where the path is read-only.
        /// </summary>
        public static string persistentDataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } set => dataPath = value; }
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate = -1;
        public static bool quitCalled; // stand-in: Quit was called, the player ends
        public static void Quit() => quitCalled = true;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        /// <summary>
        /// fullscreen is ignored.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        /// <summary>
        /// Written like any other message, where Unity logs it as an error.
        /// </summary>
        public static void LogError(object message) => Log(message);
    }

    public enum KeyCode { Escape = 27, Mouse0 = 323 }

    public static class Input
    {
        class Key { public readonly Queue<bool> changes = new Queue<bool>(); public bool now, before; }
        static readonly Dictionary<KeyCode, Key> keys = new Dictionary<KeyCode, Key>();
        public static Vector3 mousePosition { get; private set; }
        public static GameObject pointerObject; // stand-in: the object the player says is under the pointer

        public static void SetMouse(Vector3 position) => mousePosition = position;
        public static void SetButton(bool down) => SetKey(KeyCode.Mouse0, down);
        // Each change shows in its own frame, so a press and release set between two frames make a tap.
        public static void SetKey(KeyCode key, bool down) => K(key).changes.Enqueue(down);

        public static bool GetKey(KeyCode key) => K(key).now;
        public static bool GetKeyDown(KeyCode key) { var k = K(key); return k.now && !k.before; }
        public static bool GetKeyUp(KeyCode key) { var k = K(key); return !k.now && k.before; }
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        static Key K(KeyCode key) => keys.TryGetValue(key, out var k) ? k : keys[key] = new Key();
        internal static void Advance()
        {
            foreach (var k in keys.Values) { k.before = k.now; if (k.changes.Count > 0) k.now = k.changes.Dequeue(); }
        }
        internal static void Reset() { keys.Clear(); mousePosition = default; pointerObject = null; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        static Object Load(string path, Type type)
        {
            if (Engine.prefabs.TryGetValue(path, out var go))
                return type.IsAssignableFrom(typeof(GameObject)) ? go : go.GetComponent(type);
            // Any path gives a clip here, even one with no asset behind it, where Unity returns
            // null.
            if (type == typeof(AudioClip)) return new AudioClip { name = path }; // stand-in: named by its path, as printed when played
            var file = Path.Combine(Engine.ResourcesRoot, path + ".json");
            if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file))
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            return null;
        }
    }

    public class TextAsset : Object { public string text { get; internal set; } }
    public class AudioClip : Object { }

    public enum TouchScreenKeyboardType { NumberPad = 4 }
    public class TouchScreenKeyboard
    {
        public enum Status { Visible, Done }
        public static TouchScreenKeyboard lastOpened; // stand-in: the keyboard the player types into
        public string text;
        public Status status;
        /// <summary>
        /// keyboardType is ignored, and no keyboard is shown.
        /// </summary>
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) => lastOpened = new TouchScreenKeyboard { text = text };
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal int frame;
        /// <summary>
        /// A handler added after Done has run is never called, where Unity calls a late handler at
        /// once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Done()
        {
            try { completed?.Invoke(this); } catch (Exception e) { Engine.Fail(e); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadAsync(sceneName);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
