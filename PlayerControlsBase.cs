using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// One player's input: a connected gamepad first, else the keys and axes that InputBase names for
/// the player's index. Buttons read here count as a press only on the frame they go down.
/// </summary>
[AddComponentMenu("Input/PlayerControlsBase")]
public class PlayerControlsBase : MonoBehaviour
{
    /// <summary>
    /// One name per slot of GamePadController.ButtonHeld.
    /// </summary>
    public enum Buttons
    {
        A = 0,
        B,
        X,
        Y,
        Start,
        Select,
        LB,
        RB,
        LS,
        RS
    }

    public GamePadController gamepad;
    public InputController input;

    int mIndex = 1;

    /// <summary>
    /// The player, 1 to 4: the key map's index and the pad's PlayerIndex One to Four.
    /// </summary>
    public int index
    {
        get { return mIndex; }
        set
        {
            mIndex = value;

            if (input != null)
                input.index = value;

            if (gamepad != null)
                gamepad.index = (PlayerIndex)(value - 1);
        }
    }

    void Awake()
    {
        if (gamepad == null)
            gamepad = GetComponent<GamePadController>();

        if (input == null)
            input = GetComponent<InputController>();
    }

    // True only on the frame the button goes down; the held state is kept in ButtonHeld.
    protected bool ButtonDown(bool pressed, Buttons button)
    {
        bool down = pressed && !gamepad.ButtonHeld[(int)button];
        gamepad.ButtonHeld[(int)button] = pressed;
        return down;
    }

    // A connected pad first, else the player's key.
    bool Press(System.Func<bool> pad, Buttons button, System.Func<KeyCode> key)
    {
        if (gamepad != null && gamepad.PlayerConnected())
            return ButtonDown(pad(), button);
        else if (input == null)
            return false;
        else
            return Input.GetKeyDown(key());
    }

    // A connected pad first, else the player's axis.
    float Value(System.Func<float> pad, System.Func<string> axis)
    {
        if (gamepad != null && gamepad.PlayerConnected())
            return pad();
        else if (input == null)
            return 0f;
        else
            return Input.GetAxis(axis());
    }

    public bool GetA_Select() { return Press(() => gamepad.GetA(), Buttons.A, () => input.GetA_Select()); }
    public bool GetB_Select() { return Press(() => gamepad.GetB(), Buttons.B, () => input.GetB_Select()); }
    public bool GetA() { return Press(() => gamepad.GetA(), Buttons.A, () => input.GetA()); }
    public bool GetB() { return Press(() => gamepad.GetB(), Buttons.B, () => input.GetB()); }
    public bool GetX() { return Press(() => gamepad.GetX(), Buttons.X, () => input.GetX()); }
    public bool GetY() { return Press(() => gamepad.GetY(), Buttons.Y, () => input.GetY()); }
    public bool GetSelect() { return Press(() => gamepad.GetSelect(), Buttons.Select, () => input.GetSelect()); }

    public float LT() { return Value(() => gamepad.LT(), () => input.LT()); }
    public float RT() { return Value(() => gamepad.RT(), () => input.RT()); }
    public float LS_X() { return Value(() => gamepad.LS_X(), () => input.LS_X()); }
    public float LS_Y() { return Value(() => gamepad.LS_Y(), () => input.LS_Y()); }
    public float RS_X() { return Value(() => gamepad.RS_X(), () => input.RS_X()); }
    public float RS_Y() { return Value(() => gamepad.RS_Y(), () => input.RS_Y()); }
    public float DP_X() { return Value(() => gamepad.DP_X(), () => input.DP_X()); }
    public float DP_Y() { return Value(() => gamepad.DP_Y(), () => input.DP_Y()); }
}
