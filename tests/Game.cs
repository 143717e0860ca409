using System;
using System.Globalization;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Shared setup: a fresh progress folder, the build's scenes, and the start's command lines.
static class Game
{
    static readonly string root = Path.Combine(Path.GetTempPath(), "game-tests");

    static Game()
    {
        if (Directory.Exists(root)) Directory.Delete(root, true);
    }

    // An empty progress folder and the start's screen and frame time.
    public static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(root, Guid.NewGuid().ToString("N"));
        UnityEngine.Screen.width = 1280;
        UnityEngine.Screen.height = 720;
        EngineHost.frameTime = 1f / 30;
        Time.timeScale = 1;
        UnityEngine.Random.InitState(3);
    }

    // Registers the scenes and loads one as the start does (its first frame runs).
    public static void Start(string scene = "Menu")
    {
        Fresh();
        Scenes.Register();
        EngineHost.LoadScene(scene);
        EngineHost.Frame();
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Program.Command(line);
    }

    public static string Screen() { return Program.ScreenText(); }

    public static bool Shows(string line) { return Array.IndexOf(Screen().Split('\n'), line) >= 0; }

    // Taps the screen point where the main camera sees the object.
    public static void Tap(GameObject go)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
        Do(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
    }

    // Runs frames until the condition holds, at most that many seconds.
    public static bool Until(Func<bool> cond, float seconds)
    {
        for (float t = 0; t < seconds && !cond(); t += 0.1f) Do("wait 0.1");
        return cond();
    }

    public static string Ini(string section, string key) { return IniFile.IniReadValue(section, key); }

    // The scene object at that path of names, e.g. "EnemySpawns/Enemy0A".
    public static GameObject Obj(string path)
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (Program.PathOf(t) == path) return t.gameObject;
        return null;
    }
}
