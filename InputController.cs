using UnityEngine;

/// <summary>
/// InputBase extension. Must inherit from InputBase.
/// Utilize the following format when adding
/// additional repsective button functions.
/// 
/// 1) GetA_Shoot
/// 2) GetX_Moon
/// 3) GetStart_Pause
/// 
/// Attach this script to an empty game object.
/// 
/// </summary>

[AddComponentMenu ("Input/InputController")]

public class InputController : InputBase 
{
    public KeyCode GetA_Shoot()
    {
        KeyCode contShoot = KeyCode.Joystick1Button0;
        KeyCode keyShoot = KeyCode.Backslash;

        // Each method returns the pad key when a controller is connected and the keyboard key
        // otherwise.
        if (GameManager.Instance.IsControllerConnected)
            return contShoot;
        else
            return keyShoot;
    }

    public KeyCode GetX_Moon()
    {
        KeyCode contMoon = KeyCode.Joystick1Button2;
        KeyCode keyMoon = KeyCode.Space;

        if (GameManager.Instance.IsControllerConnected)
            return contMoon;
        else
            return keyMoon;
    }

    public KeyCode GetLB_Skip()
    {
        // JoystickButton4 matches that button on any joystick. The other methods use Joystick1
        // keys, which match only the first joystick.
        KeyCode contSkip = KeyCode.JoystickButton4;
        KeyCode keySkip = KeyCode.Return;

        if (GameManager.Instance.IsControllerConnected)
            return contSkip;
        else
            return keySkip;
    }

    public KeyCode GetStart_Pause()
    {
        KeyCode contPause = KeyCode.Joystick1Button7;
        KeyCode keyPause = KeyCode.P;

        if (GameManager.Instance.IsControllerConnected)
            return contPause;
        else
            return keyPause;
    }
}
