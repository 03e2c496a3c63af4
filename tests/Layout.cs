// What the tests share: a fresh world for each test, and the helpers that build a scene's objects
// as the scene would hold them and drive frames and keys.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class WorldTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.GetTempFileName();

    protected WorldTest()
    {
        Engine.Reset();
        XInputDotNetPure.GamePad.Reset();
        UnityEngine.Random.InitState(1);
        PlayerPrefs.path = prefs;
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    // Holds the keys for one frame, then lets them go for another.
    protected static void Press(params KeyCode[] keys)
    {
        Input.Hold(keys);
        Engine.Frame();
        Input.Hold();
        Engine.Frame();
    }

    // Runs frames until the condition holds, failing after the given number of seconds of game time.
    protected static void RunUntil(Func<bool> condition, float seconds = 30f)
    {
        float end = Time.time + seconds;
        while (!condition())
        {
            if (Time.time > end) throw new TimeoutException("Condition not met in " + seconds + " s of game time");
            Engine.Frame();
        }
    }
}

public static class Layout
{
    // A scene root, inactive until Activate, so that every script's fields are set before it wakes,
    // as Unity loads a scene.
    public static GameObject Root(string name)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        return root;
    }

    public static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f, float z = 0f)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, y, z);
        return child;
    }

    public static T Add<T>(GameObject parent, string name, float x = 0f, float y = 0f) where T : Component
    {
        return Child(parent, name, x, y).AddComponent<T>();
    }

    // The game manager as GameStarter brings it up, its Start run.
    public static GameManager Game()
    {
        GameManager gm = GameManager.Instance;
        Engine.Frame();
        return gm;
    }
}
