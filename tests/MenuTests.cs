/*
 * Builds the Menu and EndCredits scenes in code and drives them with keys, axes, joystick names
 * and pad states. The tests cover the intro sequence, the main and secondary button menus, the
 * Controls and Credits panels, quitting, the end credits' way back to the menu, and how
 * MenuNavigation moves its highlight. MenuLayout adds the panels and scroll lists to the menu that
 * Layout.Menu gives, and OpenMenu sets skipMenuIntro and runs a few frames so the title screen is
 * ready. Settle waits out the short lock on input that follows each menu change, and most tests
 * depend on it between two picks.
 */
using System.Linq;
using UnityEngine;
using XInputDotNetPure;
using Xunit;
using static MenuLayout;
using Dir = MenuNavigation.NavDirection;

public static class MenuLayout
{
    // A scroll list of Container items and the list's mover, with its AutoScroll, on the panel.
    public static AutoScroll List(GameObject panel, int items)
    {
        AutoScroll scroll = panel.AddComponent<AutoScroll>();
        scroll.list = Layout.Add<UIScrollList>(panel, "List");
        // Two-digit names keep the items in order, and the tests check them in that order.
        for (int i = 0; i < items; i++) Layout.Child(scroll.list.gameObject, "Container" + i.ToString("00"));
        // The Mover is a child of the list too, yet the list counts only the Container items:
        // three for the credits.
        Layout.Child(scroll.list.gameObject, "Mover");
        return scroll;
    }

    // The Menu scene with its Controls and Credits panels.
    public static MenuController Menu()
    {
        MenuController mc = Layout.Menu();
        GameObject panels = mc.panelManager.gameObject;
        ControlsPanel controls = Layout.Child(panels, "Controls_Panel").AddComponent<ControlsPanel>();
        controls.backButton = Layout.Child(controls.gameObject, "Back");
        controls.progressText = Layout.Add<SpriteText>(controls.gameObject, "Progress");
        CreditsPanel credits = Layout.Child(panels, "Credits_Panel").AddComponent<CreditsPanel>();
        credits.backButton = Layout.Child(credits.gameObject, "Back");
        credits.version = Layout.Add<SpriteText>(credits.gameObject, "Version");
        credits.scroll = List(credits.gameObject, 3);
        // Half speed for the credits list.
        credits.scroll.speedModifier = 0.5f;
        Layout.Child(panels, "LevelSelect_Panel");
        Layout.Child(panels, "CharacterSelect_Panel");
        // Activated last, once every panel and field has been added.
        mc.gameObject.SetActive(true);
        return mc;
    }

    // The menu as it opens after a return from a level: the intro skipped.
    public static MenuController OpenMenu()
    {
        // Skipping the intro is what makes the title screen appear without the logo sequence.
        Layout.Game().skipMenuIntro = true;
        MenuController mc = Menu();
        Engine.Frame();
        // The 0.1 frame covers the wait before the menu takes input.
        Engine.Frame(0.1f);
        Engine.Frame();
        return mc;
    }

    /// <summary>
    /// Gives null when the manager shows no panel.
    /// </summary>
    public static string Shown(UIPanelManager pm) { return pm.CurrentPanel == null ? null : pm.CurrentPanel.name; }
}

public class MenuTests : WorldTest
{
    static void Press(KeyCode key, int times)
    {
        // Presses the key the given number of times, each press going through the base
        // Press(KeyCode).
        for (int i = 0; i < times; i++) Press(key);
    }

    // Past the 0.1 s that a menu change waits before the next menu takes input.
    static void Settle() { Frames(8); }

    [Fact]
    public void IntroFadesTheLogosInTurnSpinsTheGameLogoInThenTurnsTheMenuOn()
    {
        Layout.Game();
        MenuController mc = Menu();
        // During the intro Return does nothing: no panel, no A button and no navigation.
        Frames(10);
        Press(KeyCode.Return);
        Assert.False(mc.aButton.gameObject.activeSelf);
        Assert.Null(Shown(mc.panelManager));
        Assert.False(mc.nav.canUse);

        // TOJAM and presents fade in together while the goat rises to about -8.
        RunUntil(() => mc.TOJAM.color.a == 1f);
        Assert.Equal(1f, mc.presents.color.a);
        Assert.InRange(mc.goat.localPosition.y, -8f, -7.8f);
        // Then TOJAM has faded out as the logo starts to appear, and the goat is at about -14.
        RunUntil(() => mc.logo.color.a > 0f);
        Assert.Equal(0f, mc.TOJAM.color.a);
        Assert.InRange(mc.goat.localPosition.y, -14.1f, -13.9f);
        RunUntil(() => mc.logo.color.a == 1f);
        // Exactly one source is playing the Credits clip.
        Assert.Single(SoundManager.Instance.source, s => s.isPlaying && s.clip.name == "Credits");
        Assert.Equal(Vector3.zero, mc.gameLogo.transform.localScale);

        // The game logo grows from zero scale only after the logo has fully appeared.
        RunUntil(() => mc.gameLogo.transform.localScale.x > 0f);
        Assert.Equal(0f, mc.logoText.color.a);
        Assert.Equal("TitleScreen", Shown(mc.panelManager));
        Assert.False(mc.aButton.gameObject.activeSelf);
        RunUntil(() => mc.aButton.gameObject.activeSelf);
        Assert.Equal(Vector3.one, mc.gameLogo.transform.localScale);
        // It ends at full scale, tilted 5 degrees, and only then does the A button show.
        Assert.Equal(5f, mc.gameLogo.transform.localEulerAngles.z, 3);
        Assert.Equal("MainButtons", Shown(mc.secondaryPanelManager));
        Press(KeyCode.Return);
        Assert.Equal("PlayButtons", Shown(mc.secondaryPanelManager));
    }

    [Fact]
    public void SkippedIntroShowsTheTitleAtOncePlaysTheThemeAndClearsTheFlag()
    {
        MenuController mc = OpenMenu();
        Assert.Equal("TitleScreen", Shown(mc.panelManager));
        Assert.Equal("MainButtons", Shown(mc.secondaryPanelManager));
        Assert.True(SoundManager.Instance.CurrentSource("Credits").isPlaying);
        // The flag is cleared once it has been used, so a later visit to the menu plays the intro
        // again.
        Assert.False(GameManager.Instance.skipMenuIntro);
        Assert.True(mc.nav.canUse && mc.aButton.gameObject.activeSelf && mc.aButton.controlIsEnabled && !mc.bButton.controlIsEnabled);
    }

    [Fact]
    public void ArrowsMoveWithinTheMenuAndReturnPicksPlayThenSinglePlayer()
    {
        MenuController mc = OpenMenu();
        // Five downs stop at the fourth item, index 3; the highlight does not wrap around.
        Press(KeyCode.DownArrow, 5);
        Assert.Equal(3, mc.nav.buttonPosition);
        // The highlight sits 0.01 in front of the item it marks.
        Assert.Equal(new Vector3(6f, 0f, -0.01f), mc.nav.buttonHighlight.position);
        Press(KeyCode.UpArrow, 4);
        Assert.Equal(0, mc.nav.buttonPosition);
        Press(KeyCode.Return);
        Assert.Equal("PlayButtons", Shown(mc.secondaryPanelManager));
        // Right after the change neither menu takes input.
        Assert.False(mc.nav.canUse || mc.secondaryNav.canUse);
        Settle();
        Assert.True(mc.secondaryNav.canUse);
        // Play chooses single player and opens the level select.
        Press(KeyCode.Return);
        Assert.Equal(GameManager.GameType.SinglePlayer, GameManager.Instance.type);
        Assert.Equal("LevelSelect_Panel", Shown(mc.panelManager));
        Assert.False(mc.nav.canUse || mc.secondaryNav.canUse);
        Assert.True(mc.aButton.controlIsEnabled && mc.bButton.controlIsEnabled);
    }

    [Fact]
    public void ControlsPanelShowsTheKeyboardResetHintAndEscapeGoesBack()
    {
        MenuController mc = OpenMenu();
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.Equal("Controls_Panel", Shown(mc.panelManager));
        ControlsPanel panel = mc.panelManager.CurrentPanel.GetComponent<ControlsPanel>();
        // With no joystick connected the reset hint names the keyboard keys.
        Assert.Equal("\n Q, W, and E", panel.progressText.Text);
        Assert.False(panel.backButton.activeSelf);
        // On this panel the A button is off and has no method, and only B, set to Back, works.
        Assert.False(mc.nav.canUse || mc.aButton.controlIsEnabled);
        Assert.Equal("", mc.aButton.methodToInvoke);
        Assert.True(mc.bButton.controlIsEnabled);
        Assert.Equal("Back", mc.bButton.methodToInvoke);
        // Escape goes back like B, and A again invokes Controls, since the highlight stayed on
        // that item.
        Press(KeyCode.Escape);
        Assert.Equal("TitleScreen", Shown(mc.panelManager));
        Assert.True(mc.nav.canUse && mc.aButton.controlIsEnabled && !mc.bButton.controlIsEnabled);
        Assert.Equal("Controls", mc.aButton.methodToInvoke);
        // A second visit goes back with the on-screen button too.
        Press(KeyCode.Return);
        Assert.Equal("Controls_Panel", Shown(mc.panelManager));
        mc.bButton.Press();
        Assert.Equal("TitleScreen", Shown(mc.panelManager));
    }

    [Fact]
    public void CreditsShowTheVersionFillTheListScrollAndLoopAndEscapeResets()
    {
        MenuController mc = OpenMenu();
        Press(KeyCode.DownArrow, 2);
        Press(KeyCode.Return);
        CreditsPanel panel = mc.panelManager.CurrentPanel.GetComponent<CreditsPanel>();
        UIScrollList list = panel.scroll.list;
        Assert.Equal("v2.0.0", panel.version.Text);
        // The list holds the three Container items in order, and they are the same objects as its
        // sceneItems.
        Assert.Equal(new[] { "Container00", "Container01", "Container02" }, Enumerable.Range(0, list.Count).Select(i => list.GetItem(i).name));
        Assert.Equal(list.sceneItems, Enumerable.Range(0, 3).Select(list.GetItem));
        Assert.Equal("Back", mc.bButton.methodToInvoke);
        // The list scrolls down to the end and then starts again from the top.
        RunUntil(() => list.ScrollPosition > 0.9f);
        RunUntil(() => list.ScrollPosition < 0.1f);
        Frames(10);
        Assert.True(list.ScrollPosition > 0f);
        Press(KeyCode.Escape);
        // Escape stops the scroll and puts both positions back to 0.
        Assert.True(list.ScrollPosition == 0f && panel.scroll.position == 0f && !panel.scroll.canScroll);
        Assert.Equal("TitleScreen", Shown(mc.panelManager));
        Assert.True(mc.nav.canUse);

        // A second visit scrolls from the top again and goes back with the on-screen button.
        Press(KeyCode.Return);
        Frames(10);
        // The second visit starts again from the top rather than where the first one stopped.
        Assert.True(list.ScrollPosition > 0f && list.ScrollPosition < 0.1f);
        // Opening the panel again adds no items.
        Assert.Equal(3, list.Count);
        mc.bButton.Press();
        Assert.Equal("TitleScreen", Shown(mc.panelManager));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        MenuController mc = OpenMenu();
        Press(KeyCode.DownArrow, 3);
        // Quit is the fourth item, reached after three downs.
        Assert.False(Application.hasQuit);
        Press(KeyCode.Return);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void EndCreditsScrollToTheEndFadeTheTextAndReturnToTheMenuSkippingTheIntro()
    {
        Layout.Game();
        GameObject root = Layout.Root("EndCredits");
        root.AddComponent<AddSceneOnLoad>();
        EndCredits credits = root.AddComponent<EndCredits>();
        credits.screenText = Layout.Add<SpriteText>(root, "Text");
        credits.scroll = List(root, 12);
        root.SetActive(true);
        Engine.Frame();
        UIScrollList list = credits.scroll.list;
        // During the end credits pausing is off and the Credits music plays.
        Assert.False(GameManager.Instance.canPause);
        Assert.True(SoundManager.Instance.CurrentSource("Credits").isPlaying);
        Assert.Equal(0f, credits.screenText.color.a);
        Assert.Equal("Container11", list.GetItem(11).name);

        // The text starts to fade in only when the list has almost reached its end and has
        // stopped.
        RunUntil(() => credits.screenText.color.a > 0f);
        Assert.True(list.ScrollPosition > 0.99f && !credits.scroll.canScroll);
        RunUntil(() => credits.screenText.color.a == 1f);
        // The music gets quieter while the text is shown.
        Assert.True(SoundManager.Instance.CurrentSource("Credits").volume < 1f);
        RunUntil(() => Application.loadedLevelName == "Menu");
        Engine.Frame();
        // One frame after the menu level loads, the credits root has been destroyed.
        Assert.True(root == null);
        Assert.True(GameManager.Instance.skipMenuIntro);
        Assert.Null(SoundManager.Instance.CurrentSource("Credits"));
        // The menu was asked for exactly once.
        Assert.Single(log.ToString().Split('\n'), l => l.StartsWith("Level requested: Menu"));
    }

    [Fact]
    public void HighlightStaysWithinItsRowsAndColumnsInEachDirectionMode()
    {
        Layout.Game();
        GameObject root = Layout.Root("Navs");
        MenuNavigation v = Layout.Nav(Layout.Child(root, "V"), 1, 3);
        MenuNavigation h = Layout.Nav(Layout.Child(root, "H"), 1, 3, Dir.Horizontal);
        MenuNavigation b = Layout.Nav(Layout.Child(root, "B"), 2, 3, Dir.Both);
        // Row 0 of the two-direction menu keeps only two columns, so its rows have different
        // lengths.
        b.rows[0].columns = b.rows[0].columns.Take(2).ToArray();
        MenuNavigation l = Layout.Nav(Layout.Child(root, "L"), 1, 12);
        root.SetActive(true);
        Frames(2);
        // At the start Up and Left move nothing; no menu wraps.
        Press(KeyCode.UpArrow);
        Press(KeyCode.LeftArrow);
        Assert.True(v.buttonPosition + h.buttonPosition + b.RowIndex + b.ColumnIndex == 0);
        // Down moves the vertical menu along its items and stops at 2; the horizontal one ignores
        // Down; the two-direction one goes to row 1 and stops there.
        Press(KeyCode.DownArrow, 4);
        Assert.Equal((2, 0, 1, 0), (v.buttonPosition, h.buttonPosition, b.RowIndex, b.ColumnIndex));
        // Right moves the horizontal menu and the columns of the two-direction one, each stopping
        // at 2.
        Press(KeyCode.RightArrow, 4);
        Assert.Equal((2, 2, 1, 2), (v.buttonPosition, h.buttonPosition, b.RowIndex, b.ColumnIndex));
        // Each highlight sits on its item, 0.01 closer to the camera.
        Vector3 front = new Vector3(0f, 0f, -0.01f);
        Assert.Equal(v.rows[0].columns[2].position + front, v.buttonHighlight.position);
        Assert.Equal(h.rows[0].columns[2].position + front, h.buttonHighlight.position);
        Assert.Equal(b.rows[1].columns[2].position + front, b.buttonHighlight.position);

        // A held stick steps once each 0.1 s; a shorter row takes the highlight to its last column.
        l.Reset();
        Input.SetAxis("LS_Y_1", -1f);
        Frames(30);
        // Stick held down for 30 frames: the long menu took 5 steps.
        Assert.Equal(5, l.buttonPosition);
        Input.SetAxis("LS_Y_1", 1f);
        // Back in row 0 the column goes from 2 to 1, the last column of that shorter row.
        Frames(60);
        Assert.Equal((0, 1), (b.RowIndex, b.ColumnIndex));
        // A stick at -0.8 does not count as a press, so no menu moves down, while player two's
        // d-pad at -1 moves the horizontal menus back to 0.
        Input.SetAxis("LS_Y_1", -0.8f);
        Input.SetAxis("DP_X_2", -1f);
        Frames(60);
        Assert.Equal((0, 0, 0, 0), (v.buttonPosition, h.buttonPosition, b.RowIndex, b.ColumnIndex));
        Input.SetAxis("DP_X_2", 0f);
        Frames(10);
        // A single frame at 0.95 is one step right: 0 to 1 for the horizontal and two-direction
        // menus, and nothing for the vertical one.
        Input.SetAxis("DP_X_2", 0.95f);
        Frames(1);
        Input.SetAxis("DP_X_2", 0f);
        Frames(10);
        Assert.Equal((0, 1, 0, 1), (v.buttonPosition, h.buttonPosition, b.RowIndex, b.ColumnIndex));
        // The pad's d-pad moves the way the stick does.
        var pad = new GamePadState { IsConnected = true };
        // The d-pad is pressed for one frame only.
        pad.DPad.Right = ButtonState.Pressed;
        GamePad.SetState(PlayerIndex.One, pad);
        Frames(1);
        GamePad.Reset();
        Frames(10);
        Assert.Equal(2, h.buttonPosition);
        // With canUse off, Down moves nothing.
        b.canUse = false;
        Press(KeyCode.DownArrow);
        Assert.Equal(0, b.RowIndex);
    }

    [Fact]
    public void ReturnPicksByTheMenuThatHasInput()
    {
        MenuController mc = OpenMenu();
        // The first Return opens PlayButtons; the second comes too soon and picks nothing.
        Press(KeyCode.Return);
        Press(KeyCode.Return); // within 0.1 s neither menu has input
        Assert.Equal("TitleScreen", Shown(mc.panelManager));
        Settle();
        // Three downs stop at PlayButtons' last item, Back.
        Press(KeyCode.DownArrow, 3);
        Press(KeyCode.Return);
        Assert.Equal("MainButtons", Shown(mc.secondaryPanelManager));
        Assert.False(mc.nav.canUse || mc.secondaryNav.canUse);
        // Still locked right after the change, so this Return does nothing.
        Press(KeyCode.Return);
        Assert.Equal("MainButtons", Shown(mc.secondaryPanelManager));
        Settle();
        Assert.True(mc.nav.canUse);
        // The main menu's highlight is still on its first item.
        Assert.Equal(0, mc.nav.buttonPosition);
        Press(KeyCode.Return);
        Settle();
        Assert.Equal(0, mc.secondaryNav.buttonPosition); // reset from Back
        // The second item, PlayVS, chooses multiplayer and opens character select, after which
        // Return does nothing.
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.Equal(GameManager.GameType.MultiPlayer, GameManager.Instance.type);
        Assert.Equal("CharacterSelect_Panel", Shown(mc.panelManager));
        Assert.False(mc.nav.canUse || mc.secondaryNav.canUse);
        Press(KeyCode.Return);
        Assert.Equal("CharacterSelect_Panel", Shown(mc.panelManager));
    }

    [Fact]
    public void ScreenButtonsInvokeWhatTheHighlightedItemSet()
    {
        MenuController mc = OpenMenu();
        // The A button invokes whatever the highlighted item set, and B has nothing while no panel
        // is open.
        foreach (string method in new[] { "PlayerOptions", "Controls", "Credits", "Quit" })
        {
            Assert.Equal((method, ""), (mc.aButton.methodToInvoke, mc.bButton.methodToInvoke));
            Press(KeyCode.DownArrow);
        }
        // Up from Quit goes back to Credits.
        Press(KeyCode.UpArrow);
        mc.aButton.Press();
        Assert.Equal("Credits_Panel", Shown(mc.panelManager));
        // Two frames later the A button is off while the credits show.
        Frames(2);
        Assert.False(mc.aButton.controlIsEnabled);
        mc.bButton.Press();
        Assert.Equal("TitleScreen", Shown(mc.panelManager));
        // Leaving the credits stops their AutoScroll.
        Assert.False(mc.panelManager.transform.FindChild("Credits_Panel").GetComponent<AutoScroll>().canScroll);
        // Two more ups go from Credits to the first item, PlayerOptions.
        Press(KeyCode.UpArrow, 2);
        mc.aButton.Press();
        Assert.Equal("PlayButtons", Shown(mc.secondaryPanelManager));
        Settle();
        Assert.Equal("Play", mc.aButton.methodToInvoke);
        Press(KeyCode.DownArrow);
        Assert.Equal("PlayVS", mc.aButton.methodToInvoke);
        // The third item, Back, returns to MainButtons.
        Press(KeyCode.DownArrow);
        mc.aButton.Press();
        Assert.Equal("MainButtons", Shown(mc.secondaryPanelManager));
    }

    [Fact]
    public void WithAControllerTheKeyboardIconsHideAndTheControllerResetHintShows()
    {
        // Any joystick name counts as a controller being present.
        Input.SetJoystickNames("Pad");
        MenuController mc = OpenMenu();
        foreach (UIButton b in new[] { mc.aButton, mc.bButton })
        {
            Assert.False(b.transform.FindChild("Btn_Keyboard").gameObject.activeSelf);
            Assert.True(b.transform.FindChild("Btn_Controller").gameObject.activeSelf);
        }
        // A is shown white and B greyed: 0.51 for its sprite and 0.25 for its text.
        Assert.Equal(Color.white, mc.aButton.GetComponentInChildren<SpriteText>().color);
        Assert.Equal(new Color(0.51f, 0.51f, 0.51f, 1f), mc.bButton.transform.FindChild("Btn_Controller").GetComponent<Sprite>().color);
        Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 1f), mc.bButton.GetComponentInChildren<SpriteText>().color);
        // With a controller present the keyboard Return picks nothing.
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.Equal("TitleScreen", Shown(mc.panelManager));
        // Joystick button 0 picks Controls, whose hint now names the triggers and B; button 1 goes
        // back.
        Press(KeyCode.JoystickButton0);
        Assert.Equal("\n both Triggers and press B.", mc.panelManager.CurrentPanel.GetComponent<ControlsPanel>().progressText.Text);
        Press(KeyCode.JoystickButton1);
        Assert.Equal("TitleScreen", Shown(mc.panelManager));
    }
}
