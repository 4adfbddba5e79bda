// A plain stand-in for the Unity engine: log, device, camera, saved settings, sound, art, UI and
// scenes, with only the members that this project calls. It plays no sound and draws nothing.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Set by the host from the device.</summary>
    public static class Input
    {
        public static Vector3 acceleration;
    }

    /// <summary>Set by the host from the platform.</summary>
    public static class Application
    {
        public static bool isMobilePlatform;
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
    }

    /// <summary>Kept as key=value lines in a file, so they outlive the program.</summary>
    public static class PlayerPrefs
    {
        /// <summary>The file; a setting of the stand-in.</summary>
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static string[] Lines() => File.Exists(path) ? File.ReadAllLines(path) : new string[0];

        public static int GetInt(string key, int defaultValue = 0)
        {
            string line = Lines().FirstOrDefault(l => l.StartsWith(key + "="));
            return line == null ? defaultValue : int.Parse(line.Substring(key.Length + 1));
        }

        public static void SetInt(string key, int value)
        {
            File.WriteAllLines(path, Lines().Where(l => !l.StartsWith(key + "=")).Append(key + "=" + value));
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, playOnAwake = true;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.Load(sceneBuildIndex);
    }
}
