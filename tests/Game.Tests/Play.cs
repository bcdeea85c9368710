using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the start does, on a fresh world for each test: boots through the loading
/// step, presses only shown buttons, and fails the test when a script throws.
/// </summary>
static class Play
{
    public static List<string> Log = new List<string>();
    public static List<int> Loaded = new List<int>();

    public static void Boot()
    {
        Engine.Reset();
        Random.InitState(7);
        Log = new List<string>();
        Loaded = new List<int>();
        Debug.output = line =>
        {
            Log.Add(line);
            Assert.False(line.StartsWith("error") && line.Contains("Exception"), line);
        };
        Engine.sceneLoaded = Loaded.Add;
        Clearing.score = Clearing.conis = 0;
        LanObjectPoolManager.getInstance.Init();
        Scenes.Boot();
        Run(3);
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Step();
    }

    /// <summary>Runs frames until the condition holds, failing after three thousand.</summary>
    public static void Until(System.Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++) Engine.Step();
        Assert.True(done());
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static List<GameObject> All(string name) => Engine.objects.Where(g => g.name == name && g.activeInHierarchy).ToList();
    public static bool Shown(string name) => GameObject.Find(name);
    public static string Text(string name) => Get<Text>(name).text;
    public static float Value(string name) => Get<Slider>(name).value;

    public static void Click(string name)
    {
        Assert.True(Shown(name), name + " is hidden");
        Get<Button>(name).onClick.Invoke();
        Run(1);
    }

    public static void Type(string name, string text)
    {
        Get<Text>(name).text = text;
        Run(1);
    }

    public static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        Run(1);
        Input.SetKey(key, false);
        Run(1);
    }

    public static void Stick(string name, float x, float y, int frames)
    {
        ETCInput.GetControlJoystick(name).Hold(x, y);
        Run(frames);
    }

    public static void Release(string name)
    {
        ETCInput.GetControlJoystick(name).Release();
        Run(1);
    }

    /// <summary>Aims the right stick at (x, y) and lets it go, which fires.</summary>
    public static void Fire(float x = 0, float y = 1)
    {
        Stick("RotateJoystick", x, y, 16);
        Release("RotateJoystick");
    }

    /// <summary>From the menu's stand-alone panel into Standard (3) or Guards (4).</summary>
    public static LanPlayer Offline(string button)
    {
        Boot();
        Type("NameText", "Ann");
        Click("DontOnlineButton");
        Click(button);
        Run(2);
        return LanPlayer._instance;
    }
}
