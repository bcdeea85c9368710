// Stand-in for Unity's static services (no Unity here): time, input fed by the host, the log,
// the application, resources registered by the scenes stand-in, prefs kept while the program
// runs, random numbers, and the attributes and small parts the scripts name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        internal static double now;
    }

    public enum KeyCode { C, H, S, X, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>Host-side: presses or releases a key before the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key)) (pressed ? down : up).Add(key);
        }

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class Debug
    {
        /// <summary>Host-side: where log lines go.</summary>
        public static Action<string> output = Console.WriteLine;
        public static void Log(object message) => output(message?.ToString() ?? "Null");
        public static void LogError(object message) => output("error: " + message);
    }

    public enum RuntimePlatform { LinuxPlayer, WebGLPlayer }

    public static class Application
    {
        public static int targetFrameRate;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>Host-side: set once the game asks to quit.</summary>
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.TryGetValue(path, out var a) ? a : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        /// <summary>Host-side: registers an asset; a game object becomes a prefab outside the scene.</summary>
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject g) Engine.Tree(g).ToList().ForEach(o => Engine.objects.Remove(o));
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
        /// <summary>The upper bound is included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)(random.Next(0, (1 << 24) + 1) / (double)(1 << 24));
    }

    public static class Network
    {
        public static NetworkPlayer player => new NetworkPlayer();
    }

    public struct NetworkPlayer
    {
        /// <summary>This machine's own IPv4 address on its first interface that is up.</summary>
        public string ipAddress => NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address)
            .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? "127.0.0.1";
    }

    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public struct LayerMask { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>There is no sound device: plays nothing.</summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true, isKinematic;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        /// <summary>Host-side: the parameters set on it.</summary>
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }
}
