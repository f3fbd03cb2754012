// Stand-in for the engine's value types, assets and static services: vectors, rotation, colour,
// Mathf, Time, Debug (to the console), Application, WaitForSeconds, Sprite and AudioClip (blank
// placeholders), and the inspector attributes.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default;
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        /// <summary>
        /// Unlike Unity, whose identity quaternion has w = 1, this stub gives the default value,
        /// with eulerAngles at zero.
        /// </summary>
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>Game time in seconds: the sum of the scaled frame times.</summary>
        public static float time { get; internal set; }
        public static float timeScale = 1;
        internal static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Quit here only raises quitting and returns; in a Unity build it also shuts the
        /// application down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The tooltip text is discarded, while Unity's attribute keeps it in its tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }
}
