// Stand-in for the Unity engine: input, time, screen, camera, plain holders for audio and art, Debug and Analytics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27, Space = 32, LeftBracket = 91, RightBracket = 93, Mouse0 = 323 }
    public enum Space { World, Self }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum CursorLockMode { None, Locked }

    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class ExecuteInEditMode : Attribute { }
    public class HideInInspector : Attribute { }

    /// <summary>The host says what is held; a key is down on its first frame held and up on the first frame after.</summary>
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void Hold(IEnumerable<KeyCode> keys, Dictionary<string, float> axisValues)
        {
            held = new HashSet<KeyCode>(keys);
            axes = axisValues;
        }

        internal static void EndFrame() { before = new HashSet<KeyCode>(held); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
    }

    public static class Time
    {
        internal static double clock;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
        public static float time { get { return (float)clock; } }
        public static int frameCount;
    }

    public struct Resolution { public int width, height; }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static bool fullScreen;
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = v.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2), w = h * Screen.width / Screen.height;
            return new Vector3((v.x / w + 1) / 2 * Screen.width, (v.y / h + 1) / 2 * Screen.height, v.z);
        }
    }

    public class AudioClip : Object { }
    public class Material : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1, volume = 1;
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener { public static float volume = 1; }

    public class Projector : Behaviour { public float farClipPlane, orthographicSize; }
    public class TextMesh : Component { public string text; }
    public class MeshRenderer : Component { public Material sharedMaterial; }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.Load(name); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>No service: each event is printed.</summary>
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("Analytics " + customEventName + ": " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
