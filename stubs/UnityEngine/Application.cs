// A stand-in for Unity's Application (with the host's build list and frame), Time, Input, Cursor, QualitySettings,
// Debug, Random and Resources: not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Application
{
    public static readonly List<KeyValuePair<string, Action>> levels = new(); // for the host: each scene with the code that builds it
    public static Action draw; // for the host: shows the screen at the end of a frame, before a pending load
    public static bool quit;
    public static int loadedLevel = -1, targetFrameRate;
    internal static readonly List<KeyValuePair<Object, float>> destroys = new();
    static int load = -1;

    public static void LoadLevel(int index) => load = index;
    public static void LoadLevel(string name) => load = levels.FindIndex(l => l.Key == name);
    public static void Quit() => quit = true;

    // For the host: Start, Update, physics and agents, due Destroys, the screen, then a pending load.
    public static void Frame()
    {
        // Each frame is a fixed sixtieth of a second times timeScale here; Unity measures the real
        // frame time.
        Time.deltaTime = Time.timeScale / 60;
        Time.time += Time.deltaTime;
        foreach (var m in GameObject.All<MonoBehaviour>().Where(m => m.enabled && !m.started))
        {
            m.started = true;
            m.SendMessage("Start");
        }
        foreach (var m in GameObject.All<MonoBehaviour>().Where(m => m.enabled && m.started)) m.SendMessage("Update");
        Physics.Step();
        foreach (var d in destroys.Where(d => d.Value <= Time.time).ToList())
        {
            destroys.Remove(d);
            if (d.Key is GameObject g)
            {
                GameObject.scene.RemoveAll(g.Tree().Contains);
                g.transform.parent = null;
            }
        }
        Input.pressed.Clear();
        draw?.Invoke();
        if (load < 0) return;
        loadedLevel = load;
        load = -1;
        GameObject.scene.Clear();
        destroys.Clear();
        levels[loadedLevel].Value();
    }
}

public static class Time
{
    public static float deltaTime, timeScale = 1, time;
}

public enum KeyCode { C, Escape }

public static class Input
{
    public static readonly HashSet<string> pressed = new(); // for the host: the keys and buttons pressed in this frame
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
    public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static bool visible = true;
    public static CursorLockMode lockState;
}

public static class QualitySettings
{
    static int level = 5;
    public static int GetQualityLevel() => level;
    public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    /// <summary>
    /// Draws nothing here, unlike Unity, which draws in the Scene view.
    /// </summary>
    public static void DrawLine(Vector3 start, Vector3 end) { }
}

public static class Random
{
    static readonly System.Random random = new();
    public static float Range(float min, float max) => min + random.NextSingle() * (max - min);
}

public static class Resources
{
    public static readonly Dictionary<string, Object> assets = new(); // for the host: what the Resources folder holds
    public static Object Load(string path) => assets.GetValueOrDefault(path);
}
