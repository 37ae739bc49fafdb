// Stand-in for the Unity engine: application, logging, time, maths, screen, input and the
// attributes that the program's classes carry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// A writable folder given at start by the player or a test.
        /// </summary>
        private static string _dataPath;

        /// <summary>
        /// Unity's dataPath is read-only and points into the player's data folder; here it can be
        /// set, and if it is unset the first read creates and keeps a new randomly named folder
        /// under the system temp path.
        /// </summary>
        public static string dataPath
        {
            get { return _dataPath ?? (_dataPath = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName())).FullName); }
            set { _dataPath = value; }
        }
        public static string version { get; set; } = "1.0.0";
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            // Unity closes the player; here the call only sets a flag that PlayerLoop.Run checks
            // between frames.
            PlayerLoop.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// deltaTime here is never scaled or capped, unlike Unity's, which follows Time.timeScale and
    /// Time.maximumDeltaTime.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// Real seconds since the previous frame.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum KeyCode
    {
        None,
        LeftArrow,
        RightArrow,
        JoystickButton0
    }

    /// <summary>
    /// Keyboard and game controllers, fed by the player's console or a test.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressedThisFrame = new HashSet<KeyCode>();
        private static string[] joystickNames = new string[0];

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressedThisFrame.Contains(key);
        }

        public static string[] GetJoystickNames()
        {
            return joystickNames.ToArray();
        }

        /// <summary>
        /// Puts a key down (it reads as pressed during the next frame) or lets it go.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key))
                pressedThisFrame.Add(key);
            else if (!down)
                held.Remove(key);
        }

        public static void SetJoystickNames(params string[] names)
        {
            joystickNames = names;
        }

        internal static void EndFrame()
        {
            pressedThisFrame.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pressedThisFrame.Clear();
            joystickNames = new string[0];
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type;

        public RequireComponent(Type requiredComponent)
        {
            m_Type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenu : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
