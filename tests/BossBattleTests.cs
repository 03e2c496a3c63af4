/*
 * Builds the BossBattle scene in code and drives it with simulated keys, pad states and frames,
 * checking turns, damage, cooldowns, charged and lasting attacks, items, the bosses' special moves
 * and what a win or a loss saves and loads. BossLayout.Build sets the boss and the starting health
 * on GameManager first, then wires two BattleController screens that share their bars and names
 * crosswise. The test helpers Fight, Choose and Play all wait for the player's choice menu before
 * pressing anything, so a key is never sent while the boss or an animation holds the turn. Each
 * test calls Layout.Game() first, and GameManager.DeleteAll clears the state between the cases
 * that one test plays in turn.
 */
using System;
using UnityEngine;
using XInputDotNetPure;
using Xunit;
using P = PlanetBase.Planet;

// The BossBattle scene as it would hold the battle: battleOne the player's screen; battleTwo its
// mirror, with battleOne's bars and names crosswise, so that the boss's attacks reach the player.
public static class BossLayout
{
    /// <summary>
    /// The boss and the player's starting health go into GameManager before any scene object
    /// exists, and the root is only activated at the end, once every field below is filled in.
    /// </summary>
    public static BossBattleController Build(P boss, float health = 1f)
    {
        GameManager.Instance.boss = boss;
        GameManager.Instance.playerHealthFromShoot = health;
        GameObject root = Layout.Root("BossBattle");
        root.AddComponent<AddSceneOnLoad>();
        var bb = Layout.Add<BossBattleController>(root, "Battle");
        bb.message = Layout.Add<SpriteText>(root, "Message");
        bb.explosion = new GameObject("Explosion");
        bb.explosion.SetActive(false);
        var one = bb.battleOne = Screen(root, "ScreenOne", bb);
        var two = bb.battleTwo = Screen(root, "ScreenTwo", bb);
        // There are only two bar objects, both under screen one: screen two's player bar is screen
        // one's boss bar and the other way round, so a hit landed from either screen moves the
        // same bar that the player sees.
        one.playerBar = Bar(one, "Player_Bar", 18f);
        one.bossBar = two.playerBar = Bar(one, "Boss_Bar", -18f);
        two.bossBar = one.playerBar;
        // The name texts are crossed in the same way, which is how the player name on screen one
        // can later become "Urajerk" through NAME CHANGE.
        one.playerName = two.bossName = Layout.Add<SpriteText>(one.gameObject, "PlayerName");
        one.bossName = two.playerName = Layout.Add<SpriteText>(one.gameObject, "BossName");
        one.bottomArea = Layout.Child(one.gameObject, "BottomArea", 0f, -3f).transform;
        one.panelManager = Layout.Add<UIPanelManager>(one.gameObject, "Panels");
        GameObject choices = Layout.Child(one.panelManager.gameObject, "Choices");
        one.nav = choices.AddComponent<MenuNavigation>();
        one.nav.buttonHighlight = Layout.Child(choices, "Highlight").transform;
        // One navigation row with two columns, Attack and Item, where Item sits one unit lower;
        // Choose presses DownArrow to move from Attack to Item.
        one.nav.rows = new[] { new MenuNavigation.NavigationRow { columns = new[] { Layout.Child(choices, "Attack").transform, Layout.Child(choices, "Item", 0f, -1f).transform } } };
        GameObject buttons = Layout.Child(one.panelManager.gameObject, "Buttons");
        one.actions = new SpriteText[4];
        // Four action texts; the first test reads slots 1 to 3 to see which attacks are unlocked.
        for (int i = 0; i < 4; i++) one.actions[i] = Layout.Add<SpriteText>(buttons, "Action" + i);
        GameObject items = Layout.Child(one.panelManager.gameObject, "Items");
        bb.healthAmount = Layout.Add<SpriteText>(items, "HealthAmount");
        bb.attackAmount = Layout.Add<SpriteText>(items, "AttackAmount");
        // Activation comes last so that nothing starts with a field still unset.
        root.SetActive(true);
        return bb;
    }

    static BattleController Screen(GameObject root, string name, BattleBase bb)
    {
        var s = Layout.Add<BattleController>(root, name);
        s.mBase = bb;
        s.player = Layout.Child(s.gameObject, "Player").transform;
        s.boss = Layout.Child(s.gameObject, "Boss").transform;
        s.actionText = Layout.Add<SpriteText>(s.gameObject, "Action");
        // Both fields get one shared empty array, so this layout has no icons for the battle to
        // show or hide.
        s.controllerButtons = s.keyboardKeys = new GameObject[0];
        return s;
    }

    static BarValueInterpolator Bar(BattleController s, string name, float x)
    {
        var b = Layout.Add<BarValueInterpolator>(s.gameObject, name, x);
        b.bar = b.gameObject.AddComponent<UIProgressBar>();
        b.amount = 1f;
        return b;
    }
}

public class BossBattleTests : WorldTest
{
    BossBattleController bb;
    BattleController One { get { return bb.battleOne; } }
    string Said { get { return One.actionText.Text; } }
    /// <summary>
    /// Gives null when no panel is showing, so comparisons with a panel name never throw.
    /// </summary>
    string Panel { get { return One.panelManager.CurrentPanel == null ? null : One.panelManager.CurrentPanel.name; } }

    // The battle with its intro skipped by Return, which also picks the attacks.
    void Fight(P boss, float health = 1f)
    {
        // Two frames let the scene start before Return is pressed; the check makes sure the attack
        // buttons are open so the next key picks an attack.
        bb = BossLayout.Build(boss, health);
        Frames(2);
        Press(KeyCode.Return);
        Assert.True(bb.IsPlayerTurn() && Panel == "Buttons");
    }

    // At the Choices of the player's turn, picks the attacks (or the items) and presses the key.
    void Choose(KeyCode key, bool items = false)
    {
        // Waits for the choice menu first, since keys pressed during the boss's turn or a message
        // would be lost or land on the wrong panel.
        RunUntil(() => Choices);
        // Moves the highlight from Attack to Item before Return opens that panel.
        if (items) Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Press(key);
    }

    /// <summary>
    /// True only when it is the player's turn, the Choices panel is showing and its navigation is
    /// accepting input; all three are needed before Return counts.
    /// </summary>
    bool Choices { get { return bb.IsPlayerTurn() && Panel == "Choices" && One.nav.canUse; } }

    // Attacks with the key at each of the player's turns until the end is met.
    void Play(KeyCode key, Func<bool> end)
    {
        // The same key is pressed at every choice menu, and the end check runs each time whether
        // or not a key was pressed.
        RunUntil(() => { if (Choices) { Press(KeyCode.Return); Press(key); } return end(); });
    }

    /// <summary>
    /// Counts how often the text was logged: splitting "a X b X" on "X" gives three pieces, so the
    /// count is 2.
    /// </summary>
    int Count(string text) { return log.ToString().Split(text).Length - 1; }

    [Fact]
    public void TheEarthBeatsMercuryThenLosesToVenusAndRetries()
    {
        Layout.Game();
        bb = BossLayout.Build(P.Mercury);
        RunUntil(() => bb.message.Text == "FIGHT!");
        // Player and boss stand at -8 and 10 and the bars sit at 8.75 and -8.75 once the intro is
        // over, whatever x values the layout gave the bars.
        Assert.Equal(new[] { -8f, 10f, 8.75f, -8.75f }, new[] { One.player.localPosition.x, One.boss.localPosition.x,
            One.playerBar.transform.localPosition.x, One.bossBar.transform.localPosition.x });
        Assert.Equal("Mercury", One.bossName.Text);
        Assert.Equal("Pollution N/A N/A", One.actions[1].Text + " " + One.actions[2].Text + " " + One.actions[3].Text);
        Choose(KeyCode.W);
        Assert.Equal("Earth used Pollution", Said);
        // Pollution took a quarter of Mercury's health.
        Assert.Equal(0.75f, One.bossBar.amount, 3);
        // The first player's pad's LB skips to the boss's answer, whose own wait leads back.
        Frames(90);
        // LB is held for one frame only and the pad is reset afterwards, so a single press is what
        // skips.
        var pad = new GamePadState { IsConnected = true };
        pad.Buttons.LeftShoulder = ButtonState.Pressed;
        GamePad.SetState(PlayerIndex.One, pad);
        Engine.Frame();
        GamePad.Reset();
        // The player's bar going below 1 shows that the boss's answer hit.
        RunUntil(() => One.playerBar.amount < 1f, 0.5f);
        Assert.StartsWith("Mercury used ", Said);
        float answered = Time.time;
        RunUntil(() => bb.IsPlayerTurn());
        // After the boss's answer more than 2.9 s pass before the player's turn comes back.
        Assert.True(Time.time - answered > 2.9f);
        Choose(KeyCode.Q);
        // Q takes 0.375 more, half of what was left after Pollution.
        Assert.Equal(0.375f, One.bossBar.amount, 3);
        Play(KeyCode.Q, () => bb.message.Text == "VICTORY!");
        Assert.True(SoundManager.Instance.CurrentSource("Victory_Theme").isPlaying);
        // The battle object compares equal to null once the next level has replaced the scene.
        RunUntil(() => bb == null);
        // Beating Mercury saves progress 1, sets Venus as the next boss and asks for the Shoot
        // level exactly once.
        Assert.Equal(1, GameManager.Instance.SinglePlayerProgress);
        Assert.Equal(P.Venus, GameManager.Instance.boss);
        Assert.Equal(1, Count("Level requested: Shoot"));

        // A second battle against the saved boss, with the player starting at 0.2 health so that
        // Venus wins.
        Fight(GameManager.Instance.boss, 0.2f);
        Assert.Equal(new[] { -8f, 10f, 8.75f, -8.75f, 0f }, new[] { One.player.localPosition.x, One.boss.localPosition.x,
            One.playerBar.transform.localPosition.x, One.bossBar.transform.localPosition.x, One.bottomArea.localPosition.y });
        Assert.Equal(0.2f, One.playerBar.bar.Value);
        // Fight leaves the attack buttons open, so Q attacks straight away without Choose.
        Press(KeyCode.Q);
        Play(KeyCode.Q, () => Said == "Venus has defeated you!");
        Assert.True(SoundManager.Instance.CurrentSource("Game_Over").isPlaying);
        RunUntil(() => bb == null);
        // A loss asks for Shoot again but keeps Venus as the boss and the progress at 1.
        Assert.Equal(2, Count("Level requested: Shoot"));
        Assert.Equal(P.Venus, GameManager.Instance.boss);
        Assert.Equal(1, GameManager.Instance.SinglePlayerProgress);
    }

    [Fact]
    public void AnAttackNotUnlockedOrInCooldownIsRefusedUntilItsTurnComes()
    {
        Layout.Game();
        Fight(P.Mercury);
        // A is refused at once because Earthquake is not unlocked against Mercury.
        Press(KeyCode.A);
        Assert.Equal("You don't have this ability yet!", Said);
        Choose(KeyCode.W);
        Choose(KeyCode.W);
        // A refused attack keeps the player's turn and does not count it, so turnCounter is still
        // 1 from the first Pollution.
        Assert.Equal("Pollution is in cooldown and will be available in 1 turns.", Said);
        Assert.True(bb.IsPlayerTurn());
        Assert.Equal(1, One.turnCounter);
        // Two Q turns have to pass before Pollution can be used again.
        Choose(KeyCode.Q);
        Choose(KeyCode.Q);
        Choose(KeyCode.W);
        Assert.Equal("Earth used Pollution", Said);
    }

    [Fact]
    public void AChargeLandsNextTurnAndALastingEffectHurtsOnceMore()
    {
        Layout.Game();
        Fight(P.Neptune);
        // Against Neptune, A starts a charge: the first turn only shows the message and the boss
        // bar stays full.
        Press(KeyCode.A);
        Assert.Equal("Earth is charging Earthquake", Said);
        Assert.Equal(1f, One.bossBar.amount);
        // The charged Earthquake lands on a later turn without another key, taking 0.4.
        RunUntil(() => Said == "Earth used Earthquake");
        Assert.Equal(0.6f, One.bossBar.amount, 3);
        Choose(KeyCode.W);
        // Pollution then takes 0.44, leaving 0.16.
        Assert.Equal(0.16f, One.bossBar.amount, 3);
        // The lasting effect of Pollution hits once more on a later turn and takes the rest, which
        // leads to the victory.
        RunUntil(() => Said == "Neptune took additional damage from Pollution");
        Assert.Equal(0f, One.bossBar.amount);
        RunUntil(() => bb.IsVictory());
    }

    [Fact]
    public void TsunamiMakesTheBossLoseItsTurn()
    {
        Layout.Game();
        Fight(P.Neptune);
        // S is Tsunami, after which Neptune skips its turn.
        Press(KeyCode.S);
        RunUntil(() => Said == "Neptune lost a turn due to confusion!");
        Choose(KeyCode.Q);
        // The player is not hit and the boss's screen still counts no turns.
        Assert.Equal(1f, One.playerBar.amount);
        Assert.Equal(0, bb.battleTwo.turnCounter);
    }

    // The boss's first three attacks used, so that it draws its fourth.
    void Special(P boss, string move)
    {
        Fight(boss);
        // Marks the attacks on battleTwo, the boss's side, so the boss can only pick its fourth
        // attack.
        for (int i = 0; i < 3; i++) bb.battleTwo.SetAttackUsed(i, true);
        Press(KeyCode.Q);
        RunUntil(() => Said == boss + " used " + move);
    }

    [Fact]
    public void TheBossesSpecialMovesAct()
    {
        Layout.Game();
        Special(P.Pluto, "DECLASSIFY");
        // DECLASSIFY leaves the player at 0.02 and then makes itself useless: no damage and a
        // cooldown of 100.
        Assert.Equal(0.02f, One.playerBar.amount);
        Assert.Equal(0f, One.planetTwo.attacks[3].attackDamage);
        Assert.Equal(100, One.planetTwo.attacks[3].coolDown);
        // Clears the saved state so that the next case starts from a fresh game.
        GameManager.Instance.DeleteAll();

        Special(P.Uranus, "NAME CHANGE");
        // NAME CHANGE rewrites the player's shown name.
        Assert.Equal("Urajerk", One.playerName.Text);
        GameManager.Instance.DeleteAll();

        Special(P.Saturn, "SELF DESTRUCT");
        // SELF DESTRUCT empties the boss's own bar, so the player wins.
        Assert.Equal(0f, One.bossBar.amount);
        RunUntil(() => bb.message.Text == "VICTORY!");
    }

    [Fact]
    public void BuffsHealAndRaiseDamageAndAreRefusedWhenNoneIsLeft()
    {
        Layout.Game();
        // One health and one attack buff in stock, with the player starting at half health.
        ItemManager.Instance.AddHealthBuff(1);
        ItemManager.Instance.AddAttackBuff(1);
        bb = BossLayout.Build(P.Mercury, 0.5f);
        // An attack buff used on the first turn holds past the boss's answer.
        Choose(KeyCode.W, true);
        Assert.Equal("Earth used an Attack Buff!", Said);
        RunUntil(() => Choices);
        float health = One.playerBar.amount;
        // The health buff multiplies the health left after the boss's answer by 1.2, for example
        // 0.4 becomes 0.48.
        Choose(KeyCode.Q, true);
        Assert.Equal("Earth used a Health Buff!", Said);
        Assert.Equal(health * 1.2f, One.playerBar.amount, 3);
        Choose(KeyCode.Q);
        // The attack buff from the first turn still raises this Q hit, leaving Mercury at 0.65.
        Assert.Equal(0.65f, One.bossBar.amount, 3);
        Choose(KeyCode.Q, true);
        Assert.Equal("You don't have any health items!", Said);
        // Both stocks now show x0.
        Assert.Equal("x0 x0", bb.healthAmount.Text + " " + bb.attackAmount.Text);
        Choose(KeyCode.W, true);
        Assert.Equal("You don't have any attack items!", Said);
        // A refused item keeps the player's turn.
        Assert.True(bb.IsPlayerTurn());
    }

    [Fact]
    public void VictorySavesTheProgressIndexAndAfterPlutoLoadsTheEndCredits()
    {
        Layout.Game();
        // The level select's index i is planet i < 2 ? i : i + 1, so Mars unlocks 3 (Jupiter) and
        // Jupiter 4 (Saturn).
        Fight(P.Mars);
        // Sets the boss's bar to 0.3 at once, so the single Q that follows wins.
        One.bossBar.Instant(0.3f);
        Press(KeyCode.Q);
        RunUntil(() => bb == null);
        Assert.Equal(3, GameManager.Instance.SinglePlayerProgress);
        Fight(P.Jupiter);
        One.bossBar.Instant(0.3f);
        Press(KeyCode.Q);
        RunUntil(() => bb == null);
        Assert.Equal(4, GameManager.Instance.SinglePlayerProgress);
        Assert.Equal(P.Saturn, GameManager.Instance.boss);
        // After a win the next boss is stored and the Shoot level is loaded.
        Assert.Equal("Shoot", Application.loadedLevelName);

        Fight(P.Pluto);
        One.bossBar.Instant(0.3f);
        Press(KeyCode.Q);
        RunUntil(() => bb == null);
        // Beating Pluto saves progress 7 and loads EndCredits instead of Shoot.
        Assert.Equal(7, GameManager.Instance.SinglePlayerProgress);
        Assert.Equal("EndCredits", Application.loadedLevelName);
    }
}
