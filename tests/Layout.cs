// What the tests share: a fresh world for each test, and the helpers that build a scene's objects
// as the scene would hold them and drive frames and keys.
using System;
using System.IO;
using System.Linq;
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

    // The Menu scene: the controller with its intro art, screen buttons, panel managers and the
    // navigations on the "MainButtons" and "PlayButtons" panels. It stays inactive until the caller
    // has put its own panels under panelManager and activates it.
    public static MenuController Menu()
    {
        GameObject root = Root("Menu");
        root.AddComponent<AddSceneOnLoad>();
        MenuController mc = root.AddComponent<MenuController>();
        mc.TOJAM = Add<Sprite>(root, "TOJAM");
        mc.presents = Add<SpriteText>(root, "Presents");
        mc.logo = Add<Sprite>(root, "Logo");
        mc.logoText = Add<SpriteText>(root, "LogoText");
        mc.goat = Child(root, "Goat", 0f, -14f).transform;
        mc.aButton = Button(root, "A_Button");
        mc.bButton = Button(root, "B_Button");
        mc.panelManager = Add<UIPanelManager>(root, "Panels");
        mc.gameLogo = Add<Sprite>(Child(mc.panelManager.gameObject, "TitleScreen"), "GameLogo");
        mc.secondaryPanelManager = Add<UIPanelManager>(root, "Buttons");
        mc.nav = Nav(Child(mc.secondaryPanelManager.gameObject, "MainButtons"), 1, 4);
        mc.secondaryNav = Nav(Child(mc.secondaryPanelManager.gameObject, "PlayButtons"), 1, 3);
        return mc;
    }

    static UIButton Button(GameObject parent, string name)
    {
        UIButton b = Add<UIButton>(parent, name);
        Add<Sprite>(b.gameObject, "Btn_Controller");
        Add<Sprite>(b.gameObject, "Btn_Keyboard");
        Add<SpriteText>(b.gameObject, "Text");
        return b;
    }

    // A grid of buttons, two apart along a row, with its highlight.
    public static MenuNavigation Nav(GameObject panel, int rows, int columns, MenuNavigation.NavDirection direction = MenuNavigation.NavDirection.Vertical)
    {
        return Nav(panel, direction, Enumerable.Range(0, rows).Select(r =>
            Enumerable.Range(0, columns).Select(c => Child(panel, "Button" + r + c, c * 2f, -r).transform).ToArray()).ToArray());
    }

    // A navigation over the given rows of buttons, with its highlight.
    public static MenuNavigation Nav(GameObject panel, MenuNavigation.NavDirection direction, params Transform[][] rows)
    {
        MenuNavigation nav = panel.AddComponent<MenuNavigation>();
        nav.direction = direction;
        nav.buttonHighlight = Child(panel, "Highlight").transform;
        nav.rows = rows.Select(r => new MenuNavigation.NavigationRow { columns = r }).ToArray();
        return nav;
    }
}
