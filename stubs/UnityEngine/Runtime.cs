// Stand-in for the game engine (UnityEngine), not the engine itself: time, screen, input, saved
// values, application, log, scenes, sign-in platform, events and attributes, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at a thirtieth of a second in this stub, whereas Unity reports the time the last
        /// frame really took.
        /// </summary>
        public static float deltaTime { get { return 1f / 30f; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields here; in Unity, width and height are read-only properties that
        /// follow the real window.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public enum KeyCode { None, A, D, E, Q, S, W, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Keys and touches the host hands in hold for the next frame only.</summary>
    public static class Input
    {
        private static readonly List<KeyCode> pendingKeys = new List<KeyCode>(), keys = new List<KeyCode>();
        private static readonly List<Touch> pendingTouches = new List<Touch>(), touches = new List<Touch>();

        public static void Press(KeyCode key) { pendingKeys.Add(key); }
        public static void AddTouch(Touch touch) { pendingTouches.Add(touch); }
        internal static void Clear() { pendingKeys.Clear(); pendingTouches.Clear(); }
        internal static void Next()
        {
            keys.Clear(); keys.AddRange(pendingKeys);
            touches.Clear(); touches.AddRange(pendingTouches);
            Clear();
        }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Same test as GetKey: a press lasts only the one frame after Next, so neither reports a
        /// key held over several frames the way Unity's GetKey does.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    /// <summary>Saved values, kept in memory.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : string.Empty; }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.Load(name, false); }
        public static void LoadLevelAdditive(string name) { Engine.Load(name, true); }
        public static int loadedLevel { get { Scene s = Engine.ActiveScene(); return s == null ? -1 : s.buildIndex; } }
        public static bool isLoadingLevel { get { return Engine.Loading(); } }
        /// <summary>
        /// Only prints the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void Quit() { Engine.Quitting(); }
    }

    public static class Debug
    {
        public static void Log(object message, Object context = null) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message, Object context = null) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message, Object context = null) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    /// <summary>Hands the active platform's sign-in result to the caller.</summary>
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        /// <summary>
        /// Throws NullReferenceException until Active is set, whereas Unity falls back to a default
        /// platform.
        /// </summary>
        public static ILocalUser localUser { get { return Active.localUser; } }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// These attribute constructors drop their arguments, where Unity keeps them in fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.Load(name, false); }
        public static int sceneCount { get { return Engine.scenes.Count; } }
        public static Scene GetSceneAt(int index) { return Engine.scenes[index]; }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { void Authenticate(Action<bool> callback); }
    public interface ISocialPlatform { ILocalUser localUser { get; } }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToList()) call(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToList()) call(arg0); }
    }
}
