/*
 * Builds the character-select menu and the split-screen versus scene by hand, then plays them
 * through with simulated key presses. VersusLayout fills every field the menu panel and the versus
 * controller read, including two BattleController screens that share one
 * MultiplayerVersusController as their base. The tests pick planets on the menu, then alternate
 * turns between screen one, player one's, gated by IsPlayerTurn, and screen two, player two's,
 * gated by IsBossTurn. They check damage, type factors, swaps, knock-outs and the end of the
 * match.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using P = PlanetBase.Planet;
using Dir = MenuNavigation.NavDirection;

// The menu with its VS planet choice, and the versus scene: two battle screens and their cameras.
public static class VersusLayout
{
    /// <summary>
    /// Creates one child per name under the parent and returns their transforms in name order;
    /// callers that ignore the result only need the children to exist by name.
    /// </summary>
    static Transform[] Items(GameObject parent, params string[] names)
    {
        return names.Select(n => Layout.Child(parent, n).transform).ToArray();
    }

    /// <summary>
    /// Adds count components of type T on children named name0, name1 and so on, in index order.
    /// </summary>
    static T[] Many<T>(GameObject parent, string name, int count) where T : Component
    {
        return Enumerable.Range(0, count).Select(i => Layout.Add<T>(parent, name + i)).ToArray();
    }

    public static CharacterSelectPanel Menu()
    {
        // Set before the menu is built, so it is already in place when the menu starts.
        GameManager.Instance.skipMenuIntro = true;
        MenuController menu = Layout.Menu();
        GameObject p = Layout.Child(menu.panelManager.gameObject, "CharacterSelect_Panel");
        var cs = p.AddComponent<CharacterSelectPanel>();
        cs.planets = Many<Sprite>(p, "Planet", 10);
        cs.names = Enumerable.Range(0, 10).Select(i => (P)i).ToArray();
        // The ten planet sprites form five rows of two: row r holds planets 2r and 2r+1, so Down
        // from index 1 reaches index 3 and Left from 3 reaches 2.
        cs.nav = Layout.Nav(p, Dir.Both, Enumerable.Range(0, 5).Select(r => new[] { cs.planets[2 * r].transform, cs.planets[2 * r + 1].transform }).ToArray());
        cs.texts = Many<SpriteText>(p, "Text", 3);
        cs.playerTitle = Layout.Add<SpriteText>(p, "Title");
        cs.playerText = Layout.Add<SpriteText>(p, "Name");
        cs.highlightText = Layout.Add<SpriteText>(p, "Highlighted");
        cs.backButton = Layout.Child(p, "Back");
        cs.playerTwoSelect = Layout.Child(p, "P2Select");
        cs.playerPreview = Layout.Child(p, "Preview").transform;
        cs.playerOneSelections = Items(p, "P1a", "P1b", "P1c");
        cs.playerTwoSelections = Items(p, "P2a", "P2b", "P2c");
        // Activation comes last, after every field is filled.
        menu.gameObject.SetActive(true);
        return cs;
    }

    public static MultiplayerVersusController Versus()
    {
        GameObject root = Layout.Root("VersusBattle");
        root.AddComponent<AddSceneOnLoad>();
        var vs = root.AddComponent<MultiplayerVersusController>();
        vs.message = Layout.Add<SpriteText>(root, "Message");
        vs.explosion = Layout.Child(root, "Explosion");
        vs.explosion.SetActive(false);
        // One planet record per pick, three for each side.
        vs.mpPlanetOne = Enumerable.Range(0, 3).Select(i => new MultiplayerVersusController.MultiplayerPlanets()).ToArray();
        vs.mpPlanetTwo = Enumerable.Range(0, 3).Select(i => new MultiplayerVersusController.MultiplayerPlanets()).ToArray();
        GameObject cams = Layout.Child(root, "Cameras");
        vs.cameraManager = cams.AddComponent<MultiplayerCameraManager>();
        vs.cameraManager.screenOne = Layout.Add<Camera>(cams, "CameraOne");
        vs.cameraManager.screenTwo = Layout.Add<Camera>(cams, "CameraTwo");
        // Both screens get the same controller as their base, so a turn on one shows up on the
        // other.
        vs.battleOne = Screen(root, "ScreenOne", vs);
        vs.battleTwo = Screen(root, "ScreenTwo", vs);
        root.SetActive(true);
        return vs;
    }

    /// <summary>
    /// Builds one battle screen: player and boss transforms, health bars at opposite x offsets,
    /// name and action texts, four attack texts, and a bottom panel manager. Its Choices panel
    /// navigates vertically between Fight and Swap; Buttons and Planets exist only as named
    /// children, Planets holding Title then Left and Right with their spawn points, in that child
    /// order.
    /// </summary>
    static BattleController Screen(GameObject root, string name, BattleBase vs)
    {
        GameObject s = Layout.Child(root, name);
        var b = s.AddComponent<BattleController>();
        b.mBase = vs;
        b.player = Layout.Child(s, "Player").transform;
        b.boss = Layout.Child(s, "Boss").transform;
        b.bottomArea = Layout.Child(s, "BottomArea", 0f, -1f).transform;
        b.playerBar = Bar(s, "Player_Bar", 18f);
        b.bossBar = Bar(s, "Boss_Bar", -18f);
        b.actionText = Layout.Add<SpriteText>(s, "Action");
        b.playerName = Layout.Add<SpriteText>(s, "PlayerName");
        b.bossName = Layout.Add<SpriteText>(s, "BossName");
        b.actions = Many<SpriteText>(s, "Attack", 4);
        b.controllerButtons = new GameObject[0];
        b.keyboardKeys = new GameObject[0];
        b.panelManager = Layout.Add<UIPanelManager>(b.bottomArea.gameObject, "Panels");
        GameObject choices = Layout.Child(b.panelManager.gameObject, "Choices");
        b.nav = Layout.Nav(choices, Dir.Vertical, Items(choices, "Fight", "Swap"));
        Items(b.panelManager.gameObject, "Buttons");
        GameObject planets = Layout.Child(b.panelManager.gameObject, "Planets");
        Items(planets, "Title");
        Items(Layout.Child(planets, "Left"), "PlanetSpawn_Left");
        Items(Layout.Child(planets, "Right"), "PlanetSpawn_Right");
        return b;
    }

    /// <summary>
    /// Bars start full at 1, the value every damage check below subtracts from.
    /// </summary>
    static BarValueInterpolator Bar(GameObject s, string name, float x)
    {
        var bar = Layout.Add<BarValueInterpolator>(s, name, x);
        bar.bar = bar.gameObject.AddComponent<UIProgressBar>();
        bar.amount = 1f;
        return bar;
    }
}

public class VersusTests : WorldTest
{
    /// <summary>
    /// Starts a multiplayer game with the given picks one frame after the game is laid out, and
    /// returns once player one may act.
    /// </summary>
    static MultiplayerVersusController Battle(P[] one, P[] two)
    {
        GameManager gm = Layout.Game();
        Engine.Frame();
        gm.type = GameManager.GameType.MultiPlayer;
        gm.playerOne = one.ToList();
        gm.playerTwo = two.ToList();
        var vs = VersusLayout.Versus();
        RunUntil(() => vs.IsPlayerTurn());
        return vs;
    }

    /// <summary>
    /// Inner against Others shares no planet between the sides; Mercury meets Mars first.
    /// </summary>
    static readonly P[] Inner = { P.Mercury, P.Venus, P.Earth }, Others = { P.Mars, P.Jupiter, P.Saturn };

    // Waits for the player's choices on their own screen, then picks Fight (or Swap) and the key.
    static void Turn(MultiplayerVersusController vs, bool one, KeyCode key, bool swap = false)
    {
        BattleController b = Ready(vs, one);
        // After a knock-out the screen may open on another panel, and then only the key is
        // pressed.
        if (b.panelManager.CurrentPanel.name == "Choices")
        {
            // Down moves from Fight to Swap on the vertical nav.
            if (swap) Press(KeyCode.DownArrow);
            Press(KeyCode.Return);
        }
        // The same key picks an attack on the attack panel or a planet on the swap panel.
        Press(key);
    }

    static BattleController Ready(MultiplayerVersusController vs, bool one)
    {
        BattleController b = one ? vs.battleOne : vs.battleTwo;
        // Screen one belongs to player one and screen two to player two; the wait also needs that
        // screen to have a panel open.
        RunUntil(() => (one ? vs.IsPlayerTurn() : vs.IsBossTurn()) && b.panelManager.CurrentPanel != null);
        return b;
    }

    /// <summary>
    /// Bar amounts and health are compared to four decimal places.
    /// </summary>
    static void Near(float expected, float actual) { Assert.Equal(expected, actual, 4); }

    [Fact]
    public void PlayersPickThreePlanetsEachAndTheVersusBattleLoads()
    {
        Layout.Game();
        CharacterSelectPanel cs = VersusLayout.Menu();
        Frames(10);
        // These presses move from the menu's start to the planet choice.
        Press(KeyCode.Return);
        Frames(10);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Frames(2);

        // Player one: Mercury, Mercury again (refused), Venus, Random; player two: Random, Venus
        // (refused), Mars, then Earth through the on-screen button.
        Press(KeyCode.Return);
        Press(KeyCode.Return);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        // Four steps down from Venus at index 1 reach index 9, whose name shows as Random.
        for (int i = 0; i < 4; i++) Press(KeyCode.DownArrow);
        Assert.Equal("Random", cs.playerText.Text);
        Press(KeyCode.Return);
        // After three picks the title turns to player two.
        Assert.Equal("Player 2: please select your planets", cs.playerTitle.Text);
        Press(KeyCode.Return);
        // The cursor stays on index 9 for player two's Random; four steps up return to index 1,
        // Venus.
        for (int i = 0; i < 4; i++) Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        // Down from Venus lands on index 3, Mars.
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        // Left moves to index 2, Earth, which the A button then confirms.
        Press(KeyCode.LeftArrow);
        // A seed whose random picks have to be drawn again, so the check runs over several steps.
        Random.InitState(2);
        GameManager.Instance.controller.aButton.Press();
        Frames(3);

        string[] spawned = cs.playerOneSelections.Concat(cs.playerTwoSelections).Select(t => t.GetChild(0).name).ToArray();
        // Random picks spawn the MP_Max model on the menu; after the load the lists hold no Max
        // and six different planets.
        Assert.Equal(new[] { "MP_Mercury", "MP_Venus", "MP_Max", "MP_Max", "MP_Mars", "MP_Earth" }, spawned.Select(n => n.Replace("(Clone)", "")));
        Assert.Equal(0.75f, cs.planets[0].color.a);

        SpriteText text = GameObject.Find("Error(Clone)").GetComponent<ErrorMessage>().text;
        RunUntil(() => text.Text.Contains("1..."));
        Assert.StartsWith("Starting in...", text.Text);
        Assert.EndsWith("\n3...\n2...\n1...", text.Text);
        RunUntil(() => Application.loadedLevelName == "VersusBattle");

        // The destroyed panel compares equal to null through Unity's overloaded ==, while its
        // fields stay readable; its sprites had faded to alpha 0 or below.
        Assert.True(cs == null);
        Assert.True(cs.planets[9].color.a <= 0f);
        // The menu music has stopped, but its source still holds the Credits clip.
        Assert.False(SoundManager.Instance.CurrentSource("Credits").isPlaying);
        P[] one = GameManager.Instance.playerOne.ToArray(), two = GameManager.Instance.playerTwo.ToArray();
        // Fixed picks keep their slots: Mercury and Venus first for player one, Mars and Earth
        // after player two's first slot.
        Assert.Equal(new[] { P.Mercury, P.Venus }, one.Take(2));
        Assert.Equal(new[] { P.Mars, P.Earth }, two.Skip(1));
        Assert.Equal(6, one.Concat(two).Distinct().Count());
        Assert.DoesNotContain(P.Max, one.Concat(two));
    }

    [Fact]
    public void TurnsPassBetweenTheScreensAsEachPlayerAttacks()
    {
        MultiplayerVersusController vs = Battle(Inner, Others);
        // Each screen shows the other side's current planet as its boss: screen one faces Mars,
        // screen two faces Mercury.
        Assert.Equal("Mars", vs.battleOne.bossName.Text);
        Assert.Equal("Mercury", vs.battleTwo.bossName.Text);

        // Q is Mercury's attack, taking 0.2 off a full bar: Mars drops to 0.8 on screen one, and
        // screen two's own bar shows the same once the turn passes.
        Turn(vs, true, KeyCode.Q);
        Near(0.8f, vs.battleOne.bossBar.amount);
        Assert.Equal("Mercury used SOLAR WIND", vs.battleTwo.actionText.Text);
        Ready(vs, false);
        // On player two's turn screen two gets the whole width and screen one none.
        Assert.Equal(MultiplayerCameraManager.Screens.ScreenTwo, vs.cameraManager.currentScreen);
        Assert.True(vs.cameraManager.screenOne.rect.width <= 0f && vs.cameraManager.screenTwo.rect.width >= 1f);
        Near(0.8f, vs.battleTwo.playerBar.amount);

        // O is Mars's attack, worth 0.25 against Mercury, leaving 0.75 on both screens.
        Turn(vs, false, KeyCode.O);
        Near(0.75f, vs.battleTwo.bossBar.amount);
        Assert.Equal("Mars used RED GLARE", vs.battleOne.actionText.Text);
        Ready(vs, true);
        Assert.Equal(MultiplayerCameraManager.Screens.ScreenOne, vs.cameraManager.currentScreen);
        Near(0.75f, vs.battleOne.playerBar.amount);
    }

    [Fact]
    public void TypeAdvantageRaisesOrLowersTheDamage()
    {
        MultiplayerVersusController vs = Battle(Inner, new[] { P.Jupiter, P.Uranus, P.Saturn });
        Turn(vs, true, KeyCode.Q);
        // Mercury's 0.2 attack on Jupiter is scaled by 1.1: 1 - 0.22 leaves 0.78.
        Near(1f - 0.2f * 1.1f, vs.battleOne.bossBar.amount);
        Turn(vs, false, KeyCode.I);
        // Jupiter's 0.25 attack on Mercury is scaled by 0.9: 1 - 0.225 leaves 0.775.
        Near(1f - 0.25f * 0.9f, vs.battleTwo.bossBar.amount);
        // Both sides swap; in the new pairing player one's 0.2 is scaled by 0.9, leaving 0.82, and
        // player two's 0.2 by 1.1, leaving 0.78.
        Turn(vs, true, KeyCode.Q, true);
        Turn(vs, false, KeyCode.I, true);
        Turn(vs, true, KeyCode.Q);
        Near(1f - 0.2f * 0.9f, vs.battleOne.bossBar.amount);
        Turn(vs, false, KeyCode.I);
        Near(1f - 0.2f * 1.1f, vs.battleTwo.bossBar.amount);
    }

    [Fact]
    public void ASwappedPlanetKeepsItsHealth()
    {
        MultiplayerVersusController vs = Battle(Inner, Others);
        Turn(vs, true, KeyCode.Q);
        Ready(vs, false);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        // The open panel is Planets: its child 2 is Right, and that child's child 0 is the right
        // spawn point, showing Saturn.
        Transform spawn = vs.battleTwo.panelManager.CurrentPanel.transform.GetChild(2).GetChild(0);
        Assert.Equal("MP_Saturn(Clone)", spawn.GetChild(0).name);
        // O brings in Saturn at full health, while Mars keeps its 0.8 in slot 0.
        Press(KeyCode.O);
        Ready(vs, true);
        Assert.Equal("Saturn", vs.battleOne.bossName.Text);
        Assert.Equal("Saturn", vs.battleTwo.playerName.Text);
        Near(1f, vs.battleOne.bossBar.amount);
        Near(0.8f, vs.mpPlanetTwo[0].health);

        // Player one attacks Saturn; the 1.1 factor leaves 0.78.
        Press(KeyCode.Return);
        Press(KeyCode.Q);
        Near(1f - 0.2f * 1.1f, vs.battleOne.bossBar.amount);
        // Player two swaps Mars back in; it returns at its stored 0.8, and Saturn's 0.78 stays in
        // slot 2.
        Turn(vs, false, KeyCode.I, true);
        Ready(vs, true);
        Assert.Equal("Mars", vs.battleOne.bossName.Text);
        Near(0.8f, vs.battleOne.bossBar.amount);
        Near(0.8f, vs.battleTwo.playerBar.amount);
        Near(1f - 0.2f * 1.1f, vs.mpPlanetTwo[2].health);
    }

    [Fact]
    public void AKnockedOutPlanetIsReplacedByItsOwnersPick()
    {
        MultiplayerVersusController vs = Battle(Inner, Others);
        // Four rounds take 0.8 off Mars at 0.2 a hit, so the fifth Q empties its bar and knocks it
        // out.
        for (int i = 0; i < 4; i++)
        {
            Turn(vs, true, KeyCode.Q);
            Turn(vs, false, KeyCode.I);
        }
        Turn(vs, true, KeyCode.Q);
        RunUntil(() => vs.IsBossTurn() && vs.battleTwo.panelManager.CurrentPanel != null);
        Assert.Equal("Planets", vs.battleTwo.panelManager.CurrentPanel.name);
        // Player two's count drops to 2 while player one's stays 3; screen one's planetTwo is
        // destroyed and an explosion spawned.
        Assert.Equal(2, vs.battleTwo.PlanetsLeft);
        Assert.Equal(3, vs.battleOne.PlanetsLeft);
        Assert.True(vs.battleOne.planetTwo == null);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));

        Press(KeyCode.I);
        RunUntil(() => vs.IsBossTurn() && vs.battleTwo.panelManager.CurrentPanel != null);
        Assert.Equal("Choices", vs.battleTwo.panelManager.CurrentPanel.name);
        Assert.Equal("Jupiter", vs.battleOne.bossName.Text);
        Near(1f, vs.battleOne.bossBar.amount);
        Near(0f, vs.mpPlanetTwo[0].health);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.False(vs.battleTwo.panelManager.CurrentPanel.transform.GetChild(1).gameObject.activeSelf);
        Press(KeyCode.I);
        Frames(2);
        Assert.Equal("Planets", vs.battleTwo.panelManager.CurrentPanel.name);
    }

    [Fact]
    public void TheMatchEndsWhenASideHasNoPlanetLeft()
    {
        MultiplayerVersusController vs = Battle(Inner, Others);
        // With one planet left for player two, Mars's knock-out ends the match.
        vs.battleTwo.PlanetsLeft = 1;
        for (int i = 0; i < 4; i++)
        {
            Turn(vs, true, KeyCode.Q);
            Turn(vs, false, KeyCode.I);
        }
        Turn(vs, true, KeyCode.Q);
        RunUntil(() => vs.message.Text != string.Empty && !vs.IsIntro());
        // The victory message names Mercury, player one's planet in play.
        Assert.Equal("VICTORY\n\nMercury", vs.message.Text);
        Assert.True(SoundManager.Instance.CurrentSource("Victory_Theme").isPlaying);
        // The match plays the victory theme, marks the menu intro to be skipped and returns to the
        // menu, destroying the versus controller.
        Assert.True(GameManager.Instance.skipMenuIntro);
        RunUntil(() => Application.loadedLevelName == "Menu");
        Frames(1);
        Assert.True(vs == null);
    }
}
