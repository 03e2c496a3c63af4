/*
 * Checks ControlsBase and its four PlayerControls against held keys, input axes and XInput pad
 * states. The tests cover which keys belong to which player, that a press counts only on the frame
 * it begins, that a connected pad is read instead of the keyboard, how long a rumble lasts, and
 * the pad combos that quit to the menu and reset the saved progress. Controls() builds the game
 * and runs one frame before any test reads the players.
 */
using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class InputTests : WorldTest
{
    static ControlsBase Controls()
    {
        Layout.Game();
        ControlsBase controls = ControlsBase.Instance;
        // One frame lets the instance start, so its four players exist and are parented before the
        // tests read them.
        Engine.Frame();
        return controls;
    }

    static void Pad(PlayerIndex index, GamePadState state)
    {
        // Every pad set here is marked connected; player four never gets a pad, which is why its
        // rumble stays at zero.
        state.IsConnected = true;
        GamePad.SetState(index, state);
    }

    [Fact]
    public void EachPlayerHasTheirKeysAndAPressCountsOnce()
    {
        ControlsBase controls = Controls();
        Assert.Equal(new[] { "_Player1", "_Player2", "_Player3", "_Player4" }, controls.players.ConvertAll(p => p.name));
        Assert.Same(controls.transform, controls.player4.transform.parent);

        Input.Hold(KeyCode.Q, KeyCode.I);
        Engine.Frame();
        Assert.True(controls.player1.GetX());
        Assert.False(controls.player1.GetY());
        Assert.True(controls.player2.GetX());
        Assert.False(controls.player3.GetX());
        // The keys are still held, but GetX is false on this second frame, so a press counts only
        // on the frame it begins.
        Engine.Frame();
        Assert.False(controls.player1.GetX());

        Input.Hold(KeyCode.Return);
        Engine.Frame();
        Assert.True(controls.GetA_Select());
        Assert.False(controls.GetB_Select());

        // Axis names end in the player's number; ControlsBase returns player two's stick while
        // player one's own reading stays 0.
        Input.SetAxis("LS_X_2", -1f);
        Input.SetAxis("DP_Y_1", 1f);
        Assert.Equal(-1f, controls.LS_X());
        Assert.Equal(1f, controls.DP_Y());
        Assert.Equal(0f, controls.player1.LS_X());
        // A press on the first player's pad counts though the later players press nothing.
        var pad = new GamePadState();
        pad.Buttons.B = ButtonState.Pressed;
        Pad(PlayerIndex.One, pad);
        Input.Hold();
        Engine.Frame();
        Assert.True(controls.GetB_Select());
    }

    [Fact]
    public void AConnectedPadWinsOverTheKeyboard()
    {
        ControlsBase controls = Controls();
        var state = new GamePadState();
        state.Buttons.X = ButtonState.Pressed;
        state.ThumbSticks.Left.Y = 0.5f;
        state.DPad.Left = ButtonState.Pressed;
        state.DPad.Right = ButtonState.Pressed;
        state.Triggers.Right = 0.75f;
        Pad(PlayerIndex.Two, state);
        // Player two's pad is connected, so its 0.5 stick replaces the -1 from LS_Y_2; player one
        // has no pad and still reads W from the keyboard as Y.
        Input.Hold(KeyCode.I, KeyCode.W);
        Input.SetAxis("LS_Y_2", -1f);
        Engine.Frame();

        PlayerControls two = controls.player2;
        Assert.True(two.GetX());
        // A second call in the same frame is false, because the first call used up the press.
        Assert.False(two.GetX());
        Assert.False(two.GetY());
        Assert.Equal(0.5f, two.LS_Y());
        // Both d-pad sides are pressed and the result is -1.
        Assert.Equal(-1f, two.DP_X());
        Assert.Equal(0.75f, two.RT());
        Assert.True(controls.player1.GetY());

        // Releasing X and pressing it again makes the press count anew.
        state.Buttons.X = ButtonState.Released;
        Pad(PlayerIndex.Two, state);
        Engine.Frame();
        Assert.False(two.GetX());
        state.Buttons.X = ButtonState.Pressed;
        Pad(PlayerIndex.Two, state);
        Engine.Frame();
        Assert.True(two.GetX());
    }

    [Fact]
    public void RumbleRunsAQuarterSecondOnAConnectedPad()
    {
        ControlsBase controls = Controls();
        Pad(PlayerIndex.Three, new GamePadState());
        controls.player3.gamepad.SetRumble(GamePadController.RumbleIntensity.High);
        Engine.Frame();
        // High gives 0.85 on both motors.
        Assert.Equal(new[] { 0.85f, 0.85f }, GamePad.GetVibration(PlayerIndex.Three));

        // By 16 frames later the rumble has stopped.
        Frames(16);
        Assert.Equal(new[] { 0f, 0f }, GamePad.GetVibration(PlayerIndex.Three));
        controls.player4.gamepad.SetRumble(GamePadController.RumbleIntensity.High);
        Engine.Frame();
        Assert.Equal(new[] { 0f, 0f }, GamePad.GetVibration(PlayerIndex.Four));
    }

    [Fact]
    public void ThePadCombosQuitToTheMenuAndResetProgress()
    {
        ControlsBase controls = Controls();
        GameManager gm = GameManager.Instance;
        // Both triggers with Back quit to the menu with the intro skipped and keep the saved
        // progress of 4.
        gm.SaveProgress(4);
        var state = new GamePadState();
        state.Triggers.Left = 1f;
        state.Triggers.Right = 1f;
        state.Buttons.Back = ButtonState.Pressed;
        Pad(PlayerIndex.One, state);
        Frames(2);
        Assert.True(gm.skipMenuIntro);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(4, gm.SinglePlayerProgress);

        // With quitting off and resetting allowed, both triggers with B reset the progress to 0 in
        // GameManager and in PlayerPrefs.
        gm.canQuit = false;
        gm.canReset = true;
        state.Buttons.Back = ButtonState.Released;
        state.Buttons.B = ButtonState.Pressed;
        Pad(PlayerIndex.One, state);
        Frames(2);
        Assert.Equal(0, gm.SinglePlayerProgress);
        Assert.Equal(0, PlayerPrefs.GetInt("DeclassifiedSinglePlayerProgress"));
    }
}
