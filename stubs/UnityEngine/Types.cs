// Stand-in for the game engine's value types, settings and plain components: only what the game's
// scripts call, with no rendering, sound or physics simulation behind them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public static Vector2 zero => new();
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 zero => new();
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
        /// <summary>
        /// Trailing zeros are dropped here, so an axis of 500 prints as 500, unlike Unity, which
        /// prints each axis with a fixed number of decimals.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
        public static Quaternion identity => new(0, 0, 0, 1);

        // Degrees, turned about z, then x, then y.
        public static Quaternion Euler(Vector3 e) => Axis(0, 1, 0, e.y) * Axis(1, 0, 0, e.x) * Axis(0, 0, 1, e.z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            var s = MathF.Sin(degrees * MathF.PI / 360);
            return new(ax * s, ay * s, az * s, MathF.Cos(degrees * MathF.PI / 360));
        }

        public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new(p.x, p.y, p.z);
        }

        public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###}, {w:0.###})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
    }

    public class SpaceAttribute : Attribute { }
    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Application
    {
        /// <summary>
        /// A fixed identifier in this stub, unlike Unity, which reports the built app's bundle
        /// identifier.
        /// </summary>
        public static string identifier => "com.example.roadbuilder";
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }
    }

    // Kept as key=value lines in PlayerPrefs.txt in the working folder, read and written on each call.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";

        static Dictionary<string, int> Read() => File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new();

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Animator : Component
    {
        public Dictionary<string, object> parameters = new();
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public class Animation : Component
    {
        public string playing;
        public void Play(string clip) => playing = clip;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        // The force acts for one physics step.
        public void AddForce(Vector3 force) => velocity += force * (Engine.frameTime / mass);
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Collider : Component { }
    public class BoxCollider : Collider { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        /// <summary>
        /// No clamping here, unlike Unity, which keeps fillAmount within 0 to 1.
        /// </summary>
        public float fillAmount = 1;
        public Color color;
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Slider : Component
    {
        float current;
        // What the scene wires to the slider's change event.
        public Action onValueChanged;

        public float value
        {
            get => current;
            // Every assignment fires onValueChanged, even when the value is unchanged, and nothing
            // is clamped; Unity clamps to the slider's range and fires only on a change.
            set
            {
                current = value;
                onValueChanged?.Invoke();
            }
        }
    }
}
