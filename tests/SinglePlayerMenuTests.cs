/*
 * Drives the Menu scene along the single player path: level select, locked planets, boss choice,
 * the story text and its theme, the pause overlay, and saved progress. SinglePlayerMenuLayout
 * builds the menu in code, and the tests steer it only with key presses, waiting on nav.canUse or
 * on frame counts between steps. Progress is stored under a PlayerPrefs key and read back by a
 * fresh GameManager, so Restart shows what survives a new manager.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using P = PlanetBase.Planet;

// The Menu scene as the single player path uses it: the controller, its navigations, panels and
// on-screen buttons, the level select (sun, Earth, eight planets with names) and the story text.
public static class SinglePlayerMenuLayout
{
    public static GameObject Menu()
    {
        MenuController mc = Layout.Menu();
        GameObject panels = mc.panelManager.gameObject;

        var ls = Layout.Add<LevelSelectPanel>(panels, "LevelSelect_Panel");
        ls.backButton = Layout.Child(ls.gameObject, "Back");
        ls.moveableObject = Layout.Child(ls.gameObject, "Row");
        ls.sun = Layout.Add<Sprite>(ls.moveableObject, "Sun", -6f);
        ls.earth = Layout.Add<Sprite>(ls.moveableObject, "Earth", -3f);
        // Eight planet buttons sit 3 apart from x 0 to 21, to the right of the sun at -6 and the
        // Earth at -3.
        ls.planets = Row(ls.moveableObject, 8, 3f).Select(t => t.gameObject.AddComponent<Sprite>()).ToArray();
        ls.planetNames = ls.planets.Select(p => Layout.Add<SpriteText>(p.gameObject, "Name")).ToArray();
        // The horizontal nav moves through the planets only; the sun and the Earth are not in it.
        ls.nav = Layout.Nav(ls.gameObject, MenuNavigation.NavDirection.Horizontal, ls.planets.Select(p => p.transform).ToArray());

        var st = Layout.Add<ScrollingTextPanel>(panels, "ScrollingText_Panel");
        st.scroll = st.gameObject.AddComponent<AutoScroll>();
        st.scroll.list = st.gameObject.AddComponent<UIScrollList>();
        return mc.gameObject;
    }

    static Transform[] Row(GameObject parent, int count, float step)
    {
        return Enumerable.Range(0, count).Select(i => Layout.Child(parent, "Button" + i, step * i).transform).ToArray();
    }
}

public class SinglePlayerMenuTests : WorldTest
{
    /// <summary>
    /// The PlayerPrefs key that SaveProgress writes and the tests read directly.
    /// </summary>
    const string Key = "DeclassifiedSinglePlayerProgress";
    GameObject menu;

    // Saves the progress, opens the menu with the intro skipped, then Return on Play and on
    // Single player.
    LevelSelectPanel LevelSelect(int progress)
    {
        // Frames(10) before each Return gives the menu time to take the key; nothing waits after
        // the second press, so callers act on the panel straight away.
        GameManager gm = Layout.Game();
        gm.SaveProgress(progress);
        gm.skipMenuIntro = true;
        menu = SinglePlayerMenuLayout.Menu();
        menu.SetActive(true);
        Frames(10);
        Press(KeyCode.Return);
        Frames(10);
        Press(KeyCode.Return);
        return menu.GetComponentInChildren<LevelSelectPanel>();
    }

    static void Slide(LevelSelectPanel ls, KeyCode key, int times)
    {
        // Each press waits until nav.canUse is set again, so steps never overlap a slide.
        for (int i = 0; i < times; i++)
        {
            Press(key);
            RunUntil(() => ls.nav.canUse);
        }
    }

    ScrollingTextPanel StoryText()
    {
        // With progress 0 only the first planet is open, and Return on it opens the scrolling
        // story text instead of loading Shoot directly.
        LevelSelect(0);
        Press(KeyCode.Return);
        RunUntil(() => menu.GetComponentInChildren<ScrollingTextPanel>() != null);
        Frames(1);
        return menu.GetComponentInChildren<ScrollingTextPanel>();
    }

    static AudioSource Theme() { return SoundManager.Instance.CurrentSource("Moons_of_Neptune"); }

    static GameManager Restart()
    {
        // Destroying the manager and building a new one means any progress it then reports was
        // read back from PlayerPrefs.
        Object.Destroy(GameManager.Instance.gameObject);
        Engine.Frame();
        PlayerPrefs.path = PlayerPrefs.path;
        return Layout.Game();
    }

    [Fact]
    public void LevelSelectGreysLockedPlanetsSlidesAndLoadsShootAgainstTheChosenBoss()
    {
        LevelSelectPanel ls = LevelSelect(2);
        // Progress 2 opens planets 0 to 2 at full alpha; planet 3 shows at 0.75, and the names of
        // locked planets are darkened to red 0.25.
        Assert.Equal(1f, ls.planets[2].color.a);
        Assert.Equal(0.75f, ls.planets[3].color.a);
        Assert.Equal(0.25f, ls.planetNames[7].color.r);

        // Right twice and left once ends on index 1; at 3 units per step the row sits at -3.
        Slide(ls, KeyCode.RightArrow, 2);
        Slide(ls, KeyCode.LeftArrow, 1);
        Assert.Equal(-3f, ls.moveableObject.transform.localPosition.x);

        Press(KeyCode.Return);
        // Index 1 is Venus; choosing a planet also enables pausing and hides the A button before
        // the menu goes and Shoot loads.
        Assert.Equal(P.Venus, GameManager.Instance.boss);
        Assert.True(GameManager.Instance.canPause);
        Assert.False(GameManager.Instance.controller.aButton.gameObject.activeSelf);
        RunUntil(() => menu == null);
        Assert.True(ls.earth.color.a <= 0f && ls.planetNames[1].color.a <= 0f);
        Assert.Equal("Shoot", Application.loadedLevelName);
    }

    [Fact]
    public void LockedPlanetShowsTheErrorForTwoSecondsAndEscapeGoesBack()
    {
        LevelSelectPanel ls = LevelSelect(2);
        // Index 3 is beyond progress 2, so Return shows the error and leaves the boss at Mercury.
        Slide(ls, KeyCode.RightArrow, 3);
        Press(KeyCode.Return);
        ErrorMessage error = menu.GetComponentInChildren<ErrorMessage>();
        Assert.Equal("You haven't unlocked this planet yet!", error.text.Text);
        Assert.Equal(P.Mercury, GameManager.Instance.boss);
        // The error is still shown after 115 frames and gone by 125.
        Frames(115);
        Assert.True(error != null);
        Frames(10);
        Assert.True(error == null);

        // Escape returns to the title screen with its secondary nav usable and the menu kept.
        Press(KeyCode.Escape);
        MenuController mc = GameManager.Instance.controller;
        Assert.Equal("TitleScreen", mc.panelManager.CurrentPanel.name);
        Assert.True(mc.secondaryNav.canUse && menu != null);
    }

    [Fact]
    public void EachPlanetIndexSetsItsBossSkippingEarth()
    {
        var bosses = new P[8];
        // Each pass builds a fresh menu with progress 7 so every planet is open; index i maps to
        // the i-th planet out from the sun, skipping the Earth.
        for (int i = 0; i < 8; i++)
        {
            LevelSelectPanel ls = LevelSelect(7);
            Slide(ls, KeyCode.RightArrow, i);
            Press(KeyCode.Return);
            bosses[i] = GameManager.Instance.boss;
            RunUntil(() => menu == null);
        }
        Assert.Equal(new[] { P.Mercury, P.Venus, P.Mars, P.Jupiter, P.Saturn, P.Uranus, P.Neptune, P.Pluto }, bosses);
    }

    [Fact]
    public void WithNoProgressTheStoryTextScrollsItsThemeOutThenLoadsShoot()
    {
        ScrollingTextPanel st = StoryText();
        Assert.Equal("ScrollingText_Panel", GameManager.Instance.controller.panelManager.CurrentPanel.name);
        Assert.Equal(P.Mercury, GameManager.Instance.boss);
        AudioSource theme = Theme();
        Assert.True(theme.isPlaying);

        // The theme stays at full volume past 60% of the scroll and fades after 70% while still
        // playing; the level loads only after 91%, with the theme stopped.
        RunUntil(() => st.scroll.position > 0.6f);
        Assert.Equal(1f, theme.volume);
        RunUntil(() => st.scroll.position > 0.7f);
        Assert.True(theme.volume < 1f && theme.isPlaying);
        Assert.Equal("", Application.loadedLevelName);

        RunUntil(() => menu == null);
        Assert.True(st.scroll.position > 0.91f);
        Assert.False(theme.isPlaying);
        Assert.Equal("Shoot", Application.loadedLevelName);
    }

    [Fact]
    public void TheSkipKeyLoadsShootAtOnce()
    {
        ScrollingTextPanel st = StoryText();
        // A second Return while the text scrolls skips it: the menu goes at once, under 10%
        // scrolled, with the theme stopped.
        Press(KeyCode.Return);
        Assert.True(menu == null);
        Assert.True(st.scroll.position < 0.1f);
        Assert.False(Theme().isPlaying);
        Assert.Equal("Shoot", Application.loadedLevelName);
    }

    [Fact]
    public void PPutsThePauseOverTheFirstSceneAndHoldsItsScriptsStillUntilPressedAgain()
    {
        GameManager gm = Layout.Game();
        GameObject shoot = Layout.Root("Shoot");
        shoot.AddComponent<AddSceneOnLoad>();
        var martians = Layout.Add<DestroyBlueMartians>(shoot, "Martians");
        martians.martianOne = Layout.Child(shoot, "Martian");
        gm.canPause = true;
        shoot.SetActive(true);
        Frames(1);

        // P pauses the first registered scene, adding a Pause clone under it at scale 60 and z -8.
        Press(KeyCode.P);
        Assert.True(gm.pause);
        Transform pause = shoot.transform.FindChild("Pause(Clone)");
        Assert.Equal(new Vector3(60f, 60f, 1f), pause.localScale);
        Assert.Equal(new Vector3(0f, 0f, -8f), pause.localPosition);
        // While paused, DestroyBlueMartians does not react to its martian being destroyed, even
        // over 30 frames; it removes itself once P is pressed again.
        Object.Destroy(martians.martianOne);
        Frames(30);
        Assert.True(martians != null);

        Press(KeyCode.P);
        Assert.False(gm.pause);
        Assert.True(pause == null);
        Assert.True(martians == null);
    }

    [Fact]
    public void PauseNeedsCanPauseAndSitsAtUnitScaleInTheBossBattle()
    {
        GameManager gm = Layout.Game();
        GameObject battle = Layout.Root("BossBattle");
        gm.AddScene(battle);
        gm.LoadScene(GameManager.BOSS_BATTLE);
        // Pausing is refused while canPause is false.
        Frames(1);
        Press(KeyCode.P);
        Assert.False(gm.pause);

        gm.canPause = true;
        Press(KeyCode.P);
        Transform pause = battle.transform.FindChild("Pause(Clone)");
        // In BossBattle the overlay sits at unit scale, 1.5 up.
        Assert.Equal(Vector3.one, pause.localScale);
        Assert.Equal(new Vector3(0f, 1.5f, -8f), pause.localPosition);
    }

    [Fact]
    public void ProgressOutlivesARestartAndQWEInTheMenuResetsIt()
    {
        Layout.Game().SaveProgress(3);
        Assert.Equal(3, Restart().SinglePlayerProgress);

        LevelSelect(3);
        // With progress 3 the menu plays Credits.
        Assert.True(SoundManager.Instance.CurrentSource("Credits").isPlaying);
        // QWE in the menu clears both the stored and the in-memory progress, stops Credits and
        // reloads Menu with the intro skipped.
        Press(KeyCode.Q, KeyCode.W, KeyCode.E);
        Assert.Equal(0, PlayerPrefs.GetInt(Key));
        Assert.Equal(0, GameManager.Instance.SinglePlayerProgress);
        Assert.Null(SoundManager.Instance.CurrentSource("Credits"));
        Assert.True(menu == null);
        Assert.True(GameManager.Instance.skipMenuIntro);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(0, Restart().SinglePlayerProgress);
    }

    [Fact]
    public void ProgressOnlyMovesForwardStopsAt7AndResetsOnlyWhileCanReset()
    {
        GameManager gm = Layout.Game();
        // SaveProgress keeps the larger value: 2 after 5 leaves 5, and 9 is capped at 7, both in
        // memory and in PlayerPrefs.
        gm.SaveProgress(5);
        gm.SaveProgress(2);
        Assert.Equal(5, gm.SinglePlayerProgress);
        gm.SaveProgress(9);
        Assert.Equal(7, gm.SinglePlayerProgress);
        Assert.Equal(7, PlayerPrefs.GetInt(Key));

        // With no menu open, QWE resets nothing.
        Press(KeyCode.Q, KeyCode.W, KeyCode.E);
        Assert.Equal(7, PlayerPrefs.GetInt(Key));
        Assert.Equal(7, gm.SinglePlayerProgress);
    }
}
