// Stand-in for the Unity engine's value types and static services (Vector3, Color, Rect, Mathf,
// Random, Time, Screen, Input, Debug, Application, PlayerPrefs): plain replacements for the members
// that the scripts call. PlayerPrefs keeps its values in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z = 0f)
    {
        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 down => new Vector3(0, -1);

        /// <summary>
        /// Any index but 0 or 1 gives z in this stub, unlike Unity, which throws outside 0 to 2.
        /// </summary>
        public float this[int index] => index == 0 ? x : index == 1 ? y : z;
        public float magnitude => MathF.Sqrt(Dot(this, this));
        /// <summary>
        /// A zero-length vector gives NaN components here, unlike Unity, which returns the zero
        /// vector.
        /// </summary>
        public Vector3 normalized => this * (1f / magnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal)
        {
            return inDirection - inNormal * (2f * Dot(inNormal, inDirection));
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public record struct Color(float r, float g, float b, float a = 1f);

    public record struct Rect(float x, float y, float width, float height);

    public static class Mathf
    {
        public const float PI = MathF.PI;

        public static float Sin(float f) => MathF.Sin(f);
        public static float Ceil(float f) => MathF.Ceiling(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// The length of a frame; the start plays fixed frames of 0.02 s.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>
    /// The mouse, or a single touch, as the device reports it for the coming frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, down, up;

        /// <summary>
        /// The button number is ignored here, unlike Unity, which tracks each button apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonUp(int button) => up;

        public static void SetMouseButton(bool pressed)
        {
            down = pressed && !held;
            up = held && !pressed;
            held = pressed;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Open URL " + url);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out var value) && value is int i ? i : 0;
        public static string GetString(string key) => values.TryGetValue(key, out var value) && value is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }
}
