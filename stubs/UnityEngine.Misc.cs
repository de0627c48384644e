// Stand-in for the rest of the Unity engine that the scripts call: time, input, screen,
// PlayerPrefs (kept in memory), logging, URLs, device info, physics overlap, GUI (recorded as
// the frame's screen in Host), maths types, textures, audio, animation, colliders and
// inspector attributes. There is no device, renderer or sound here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static readonly Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int>();
        public static bool GetKeyDown(KeyCode key) => pressed.TryGetValue(key, out var frame) && frame == Time.frameCount;
        /// <summary>
        /// Reads true in the frame the key goes down, as GetKeyDown does, whereas Unity's GetKeyUp
        /// is true only in the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => GetKeyDown(key);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        /// <summary>
        /// Writes nothing to disk, unlike Unity's Save.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // Only records and prints the URL; Unity opens it.
            Host.openedURLs.Add(url);
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public class WWW
    {
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    public static class Handheld
    {
        /// <summary>
        /// Empty here; Unity vibrates the handheld device.
        /// </summary>
        public static void Vibrate() { }
    }

    public static class Physics
    {
        /// <summary>
        /// Tests only each collider's transform position against the radius, while Unity tests the
        /// collider's volume. A large collider whose centre lies outside the sphere is therefore
        /// missed here.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.GetComponents<Collider>())
                .Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class GUI
    {
        public static GUISkin skin;
        public static void Label(Rect position, string text) => Host.labels.Add(text);
        public static void DrawTexture(Rect position, Texture image) => Host.textures.Add(image);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity;
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class GUISkin : Object { }

    public class AudioClip : Object { }

    public class AnimationClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Pause or Stop because no clip ever ends here, unlike Unity.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }

    /// <summary>A clip plays until it is stopped: there is no animation clock here.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        string playing;
        public bool isPlaying => playing != null;
        public bool IsPlaying(string name) => playing == name;
        public bool Play() => Play(clip ? clip.name : null);
        public bool Play(string animation) => (playing = animation) != null;
        public void Stop() => playing = null;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}
