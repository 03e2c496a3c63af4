/*
 * Translates a player index (1 to 4) into Unity input identifiers: KeyCode values for buttons and
 * axis name strings for sticks, D-pad and triggers. Each button getter starts from a default pair
 * of codes, lets the switch on mIndex replace them, then returns the joystick code or the keyboard
 * key. That choice rests on GMBase.InstanceBase.IsControllerConnected. The axis getters build
 * names from mIndex and never consult that flag. mIndex is the only state, so index must be set
 * before any getter is read for a player other than 1.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The attribute lists this component in the editor's Component menu under Utils/Input.
/// </summary>
[AddComponentMenu("Utils/Input/InputBase")]
public class InputBase : MonoBehaviour 
{
    //***************************************************************
    int mIndex = 1;

    /// <summary>
    /// Expected range is 1 to 4; any other value falls through the switches and uses the default
    /// key codes.
    /// </summary>
    public int index { get { return mIndex; } set { mIndex = value; } }
    //***************************************************************

    //***************************************************************
    public void DoRumble()
    {
        // Keyboard input has no rumble, so this only logs.
        Debug.Log("This is where the controller would rumble... IF YOU HAD ONE!");
    }

    IEnumerator Vibrate( float time )
    {
        yield return new WaitForSeconds(time);
    }
    //***************************************************************

    //***************************************************************
    // A for Controller
    public KeyCode GetA_Select()
    {
        // Select buttons ignore the player index, so any joystick's button 0 or Return answers for
        // all players.
        KeyCode controller = KeyCode.JoystickButton0;
        // Return is the keyboard confirm key shared by all four players.
        KeyCode keyboard = KeyCode.Return;

        // The global controller flag decides for every player; with any joystick connected,
        // keyboard keys are never returned.
        return GMBase.InstanceBase.IsControllerConnected == true ? controller : keyboard;
    }

    /// <summary>
    /// Mirrors GetA_Select: any joystick's button 1, or Escape on the keyboard, cancels for every
    /// player.
    /// </summary>
    public KeyCode GetB_Select()
    {
        KeyCode controller = KeyCode.JoystickButton1;
        KeyCode keyboard = KeyCode.Escape;

        return GMBase.InstanceBase.IsControllerConnected == true ? controller : keyboard;
    }

    public KeyCode GetA()
    {
        KeyCode controller = KeyCode.JoystickButton0;
        // Player 1 uses the defaults set here; the switch only replaces the keyboard key for
        // players 2 to 4.
        KeyCode keyboard = KeyCode.A;

        // Example: index 3 gives Joystick3Button0 with a controller and D without one. An index of
        // 0 or 5 matches no case and keeps JoystickButton0 and A. JoystickButton0 answers to any
        // joystick, and A is also player 1's key.
        switch( mIndex )
        {
            case 1:
                // JoystickNButtonK pins the button to joystick N, so player index must match the
                // joystick order the system assigns.
                controller = KeyCode.Joystick1Button0;
                break;

            case 2:
                controller = KeyCode.Joystick2Button0;
                keyboard = KeyCode.K;
                break;

            case 3:
                controller = KeyCode.Joystick3Button0;
                keyboard = KeyCode.D;
                break;

            case 4:
                controller = KeyCode.Joystick4Button0;
                keyboard = KeyCode.H;
                break;
        }

        return GMBase.InstanceBase.IsControllerConnected == true ? controller : keyboard;
    }

    /// <summary>
    /// Across A, B, X and Y the keyboard keys form one cluster per player: player 1 uses A, S, Q,
    /// W; player 2 uses K, L, I, O; player 3 uses D, F, E, R; player 4 uses H, J, Y, U.
    /// </summary>
    public KeyCode GetB()
    {
        KeyCode controller = KeyCode.JoystickButton1;
        KeyCode keyboard = KeyCode.S;
        
        switch( mIndex )
        {
            case 1:
                controller = KeyCode.Joystick1Button1;
                break;
                
            case 2:
                controller = KeyCode.Joystick2Button1;
                keyboard = KeyCode.L;
                break;
                
            case 3:
                controller = KeyCode.Joystick3Button1;
                keyboard = KeyCode.F;
                break;
                
            case 4:
                controller = KeyCode.Joystick4Button1;
                keyboard = KeyCode.J;
                break;
        }
        
        // The flag is read again on every call and nothing is cached. Changing
        // IsControllerConnected switches every player's mapping on the next call.
        return GMBase.InstanceBase.IsControllerConnected == true ? controller : keyboard;
    }

    /// <summary>
    /// Player 4's X button falls back to the Y key, while player 4's Y button uses U, so the
    /// letters do not match the button names.
    /// </summary>
    public KeyCode GetX()
    {
        KeyCode controller = KeyCode.JoystickButton2;
        KeyCode keyboard = KeyCode.Q;
        
        switch( mIndex )
        {
        case 1:
            controller = KeyCode.Joystick1Button2;
            break;
            
        case 2:
            controller = KeyCode.Joystick2Button2;
            keyboard = KeyCode.I;
            break;
            
        case 3:
            controller = KeyCode.Joystick3Button2;
            keyboard = KeyCode.E;
            break;
            
        case 4:
            controller = KeyCode.Joystick4Button2;
                keyboard = KeyCode.Y;
            break;
        }
        
        return GMBase.InstanceBase.IsControllerConnected == true ? controller : keyboard;
    }

    public KeyCode GetY()
    {
        KeyCode controller = KeyCode.JoystickButton3;
        KeyCode keyboard = KeyCode.W;
        
        switch( mIndex )
        {
        case 1:
            controller = KeyCode.Joystick1Button3;
            break;
            
        case 2:
            controller = KeyCode.Joystick2Button3;
            keyboard = KeyCode.O;
            break;
            
        case 3:
            controller = KeyCode.Joystick3Button3;
            keyboard = KeyCode.R;
            break;
            
        case 4:
            controller = KeyCode.Joystick4Button3;
            keyboard = KeyCode.U;
            break;
        }
        
        return GMBase.InstanceBase.IsControllerConnected == true ? controller : keyboard;
    }

    /// <summary>
    /// The Start keyboard keys are X, Period, V and M for players 1 to 4. Each key is distinct from
    /// the same player's Select key.
    /// </summary>
    public KeyCode GetStart()
    {
        // Button 7 is Start and button 6 is Select in this layout, matching GamePadController's
        // Start and Back.
        KeyCode controller = KeyCode.JoystickButton7;
        KeyCode keyboard = KeyCode.X;
        
        switch( mIndex )
        {
        case 1:
            controller = KeyCode.Joystick1Button7;
            break;
            
        case 2:
            controller = KeyCode.Joystick2Button7;
            // Period and Comma are the keys that carry > and <.
            keyboard = KeyCode.Period;
            break;
            
        case 3:
            controller = KeyCode.Joystick3Button7;
            keyboard = KeyCode.V;
            break;
            
        case 4:
            controller = KeyCode.Joystick4Button7;
            keyboard = KeyCode.M;
            break;
        }
        
        return GMBase.InstanceBase.IsControllerConnected == true ? controller : keyboard;
    }

    /// <summary>
    /// The Select keyboard keys are Z, Comma, C and N for players 1 to 4. Each one sits beside that
    /// player's Start key.
    /// </summary>
    public KeyCode GetSelect()
    {
        KeyCode controller = KeyCode.JoystickButton6;
        KeyCode keyboard = KeyCode.Z;
        
        switch( mIndex )
        {
        case 1:
            controller = KeyCode.Joystick1Button6;
            break;
            
        case 2:
            controller = KeyCode.Joystick2Button6;
            keyboard = KeyCode.Comma;
            break;
            
        case 3:
            controller = KeyCode.Joystick3Button6;
            keyboard = KeyCode.C;
            break;
            
        case 4:
            controller = KeyCode.Joystick4Button6;
            keyboard = KeyCode.N;
            break;
        }
        
        return GMBase.InstanceBase.IsControllerConnected == true ? controller : keyboard;
    }

    /// <summary>
    /// The shoulder buttons fall back to the number row. LB and RB are Alpha1 and Alpha2 for player
    /// 1, Alpha8 and Alpha9 for player 2, Alpha3 and Alpha4 for player 3, and Alpha6 and Alpha7 for
    /// player 4.
    /// </summary>
    public KeyCode GetLB()
    {
        KeyCode controller = KeyCode.JoystickButton4;
        KeyCode keyboard = KeyCode.Alpha1;
        
        switch( mIndex )
        {
        case 1:
            controller = KeyCode.Joystick1Button4;
            break;
            
        case 2:
            controller = KeyCode.Joystick2Button4;
            keyboard = KeyCode.Alpha8;
            break;
            
        case 3:
            controller = KeyCode.Joystick3Button4;
            keyboard = KeyCode.Alpha3;
            break;
            
        case 4:
            controller = KeyCode.Joystick4Button4;
            keyboard = KeyCode.Alpha6;
            break;
        }
        
        return GMBase.InstanceBase.IsControllerConnected == true ? controller : keyboard;
    }

    public KeyCode GetRB()
    {
        KeyCode controller = KeyCode.JoystickButton5;
        KeyCode keyboard = KeyCode.Alpha2;
        
        switch( mIndex )
        {
        case 1:
            controller = KeyCode.Joystick1Button5;
            break;
            
        case 2:
            controller = KeyCode.Joystick2Button5;
            keyboard = KeyCode.Alpha9;
            break;
            
        case 3:
            controller = KeyCode.Joystick3Button5;
            keyboard = KeyCode.Alpha4;
            break;
            
        case 4:
            controller = KeyCode.Joystick4Button5;
            keyboard = KeyCode.Alpha7;
            break;
        }
        
        return GMBase.InstanceBase.IsControllerConnected == true ? controller : keyboard;
    }

    /// <summary>
    /// Buttons 8 and 9 come after the Select and Start buttons (6 and 7) and serve the stick
    /// presses. Player 3's keyboard key Alpha5 sits on the number row between that player's
    /// shoulder keys Alpha3/Alpha4 and player 4's Alpha6/Alpha7.
    /// </summary>
    public KeyCode GetLS()
    {
        KeyCode controller = KeyCode.JoystickButton8;
        KeyCode keyboard = KeyCode.Tab;
        
        switch( mIndex )
        {
        case 1:
            controller = KeyCode.Joystick1Button8;
            break;
            
        case 2:
            controller = KeyCode.Joystick2Button8;
            keyboard = KeyCode.P;
            break;
            
        case 3:
            controller = KeyCode.Joystick3Button8;
            keyboard = KeyCode.Alpha5;
            break;
            
        case 4:
            controller = KeyCode.Joystick4Button8;
            keyboard = KeyCode.G;
            break;
        }
        
        return GMBase.InstanceBase.IsControllerConnected == true ? controller : keyboard;
    }

    /// <summary>
    /// The right-stick press falls back to LeftShift for player 1, Semicolon for player 2, T for
    /// player 3 and B for player 4.
    /// </summary>
    public KeyCode GetRS()
    {
        KeyCode controller = KeyCode.JoystickButton9;
        KeyCode keyboard = KeyCode.LeftShift;

        switch( mIndex )
        {
        case 1:
            controller = KeyCode.Joystick1Button9;
            break;

        case 2:
            controller = KeyCode.Joystick2Button9;
            keyboard = KeyCode.Semicolon;
            break;

        case 3:
            controller = KeyCode.Joystick3Button9;
            keyboard = KeyCode.T;
            break;

        case 4:
            controller = KeyCode.Joystick4Button9;
            keyboard = KeyCode.B;
            break;
        }

        return GMBase.InstanceBase.IsControllerConnected == true ? controller : keyboard;
    }


    // LEFT SIDE JOYSTICKS
    public string LS_X()
    {
        // Axis names take the form prefix plus index, e.g. index 2 gives "LS_X_2"; every such name
        // must be defined in the Input Manager or reading it throws.
        return "LS_X_" + mIndex.ToString();
    }
    
    /// <summary>
    /// Unlike the button getters, the axis getters do not check IsControllerConnected. They return
    /// the same name whether input comes from a controller or not.
    /// </summary>
    public string LS_Y()
    {
        return "LS_Y_" + mIndex.ToString();
    }

    // RIGHT SIDE JOYSTICKS
    public string RS_X()
    {
        return "RS_X_" + mIndex.ToString();
    }
    
    public string RS_Y()
    {
        return "RS_Y_" + mIndex.ToString();
    }

    // DPAD
    public string DP_X()
    {
        return "DP_X_" + mIndex.ToString();
    }
    
    /// <summary>
    /// Example: index 4 gives "DP_Y_4". An out-of-range index still produces a name, such as
    /// "DP_Y_0" for index 0, because no switch limits the string form.
    /// </summary>
    public string DP_Y()
    {
        return "DP_Y_" + mIndex.ToString();
    }

    // TRIGGERS
    public string LT()
    {
        // Triggers are read as axes named "LT_1" to "LT_4" and "RT_1" to "RT_4".
        return "LT_" + mIndex.ToString();
    }

    /// <summary>
    /// The triggers come back as axis names rather than KeyCodes, so callers read them as analog
    /// values instead of as pressed or released.
    /// </summary>
    public string RT()
    {
        return "RT_" + mIndex.ToString();
    }
    //***************************************************************
}
