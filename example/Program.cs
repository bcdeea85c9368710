// The start: boots the game on the engine stand-in (AnsyLoadScene opens the menu), then runs one
// command a line from standard input and prints what the screen would show:
//   type NAME TEXT...   sets the Text named NAME, as typing into its field
//   click NAME          presses the active Button named NAME
//   key KEY             presses and releases a key (Escape, S, H, C, X) over two frames
//   stick NAME X Y N    holds joystick NAME at (X, Y) for N frames; release NAME lets it go
//   wait N              runs N frames (30 a second)
//   show NAME           prints every active object of that name: path, position and its parts
// Lines starting with # are skipped. It stops at the end of input or when the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

Debug.output = line => Console.WriteLine("log: " + line);
bool loaded = false;
Engine.sceneLoaded = index =>
{
    Console.WriteLine("scene " + index + " loaded");
    loaded = true;
};
Scenes.Boot();
Run(3);
for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;)
{
    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith('#')) continue;
    Console.WriteLine("> " + line.Trim());
    try
    {
        string name = words.Length > 1 ? words[1] : "";
        string[] numbers = words.Length > 2 ? words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
        switch (words[0])
        {
            case "type":
                var text = Part<Text>(name);
                if (text) text.text = words.Length > 2 ? words[2] : "";
                Run(text ? 1 : 0);
                break;
            case "click":
                var button = Part<Button>(name);
                if (button) button.onClick.Invoke();
                Run(button ? 1 : 0);
                break;
            case "key":
                var key = Enum.Parse<KeyCode>(name, true);
                Input.SetKey(key, true);
                Run(1);
                Input.SetKey(key, false);
                Run(1);
                break;
            case "stick":
                var stick = Part<ETCJoystick>(name);
                stick?.Hold(Number(numbers[0]), Number(numbers[1]));
                Run(stick ? int.Parse(numbers[2]) : 0);
                break;
            case "release":
                var released = Part<ETCJoystick>(name);
                released?.Release();
                Run(released ? 1 : 0);
                break;
            case "wait":
                Run(int.Parse(name));
                break;
            case "show":
                var shown = Engine.objects.Where(g => g.name == name && g.activeInHierarchy).ToList();
                shown.ForEach(g => Console.WriteLine(Describe(g)));
                if (shown.Count == 0) Console.WriteLine("no active " + name);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
    }
}
if (Application.quitRequested) Console.WriteLine("game quit");

// A scene loaded at the end of the last frame gets one frame more, so its scripts have started.
void Run(int frames)
{
    for (int i = 0; i < frames && !Application.quitRequested; i++) Engine.Step();
    if (loaded && frames > 0 && !Application.quitRequested) Engine.Step();
    loaded = false;
}

static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

// The part on the active object of that name; says so when the object is hidden or missing.
static T Part<T>(string name) where T : Component
{
    var all = Engine.objects.Where(g => g.name == name && g.GetComponent<T>()).ToList();
    var live = all.FirstOrDefault(g => g.activeInHierarchy);
    if (!live) Console.WriteLine(all.Count > 0 ? name + " is hidden" : "no " + name);
    return live ? live.GetComponent<T>() : null;
}

static string Describe(GameObject g)
{
    string path = g.name;
    for (var t = g.transform.parent; t; t = t.parent) path = t.name + "/" + path;
    string s = path + " at " + g.transform.position;
    if (g.GetComponent<Text>() is Text text) s += " text \"" + text.text + "\"";
    if (g.GetComponent<Slider>() is Slider slider) s += " slider " + slider.value + "/" + slider.maxValue;
    if (g.GetComponent<Image>() is Image image) s += " sprite " + (image.sprite ? image.sprite.name : "none");
    if (g.GetComponent<Light>() is Light light) s += " light " + light.intensity;
    if (g.GetComponent<NetworkManager>() is NetworkManager net)
        s += " server " + (NetworkServer.active ? "on" : "off") + ", client " + (net.IsClientConnected() ? "connected" : "off") + " to " + net.networkAddress + ":" + net.networkPort;
    return s;
}
