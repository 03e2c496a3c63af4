/*
 * Wraps one XInput gamepad, chosen by index, for a single player. Update copies a fresh
 * GamePadState each frame and then sends vibration. Every getter reads that stored snapshot, so
 * values only change at this component's next Update. SetRumble sets a level and starts a
 * coroutine that returns it to STOP 0.25 seconds later. Rumble turns the level into motor
 * strengths: 0.3, 0.5, 0.85 and 0.95 for the four active levels, and 0 for STOP.
 */
using UnityEngine;
using System.Collections;
using XInputDotNetPure;

[AddComponentMenu("Utils/Input/GamePadController")]
public class GamePadController : MonoBehaviour 
{
    public enum RumbleIntensity
    {
        Low = 0,
        Med,
        High,
        HolyShit,
        STOP
    }

    /// <summary>
    /// Public and overwritten each Update, so writes to it from outside last only until then.
    /// </summary>
    public GamePadState padState;
    public PlayerIndex index;

    float mLeftRumble;
    float mRightRumble;

    RumbleIntensity mRumble = RumbleIntensity.STOP;
    bool[] bButtonHeld = new bool[10];

    //*************************************************
    public bool[] ButtonHeld
    {
        get { return bButtonHeld; }
        set { bButtonHeld = value; }
    }
    //*************************************************

    //*************************************************
    void Awake()
    {
        // Starts stopped; the coroutine this starts also just ends at STOP.
        SetRumble( RumbleIntensity.STOP );
    }

    // Update is called once per frame
    void Update() 
    {
        padState = GamePad.GetState(index);
        Rumble();
    }

    public bool PlayerConnected()
    {
        return padState.IsConnected;
    }
    //*************************************************

    //*************************************************
    // This function handle the controller rumble.
    void Rumble()
    {
        // While disconnected no vibration is sent at all.
        if( !PlayerConnected() )
        {
            return;
        }
        
        switch( mRumble )
        {
        case RumbleIntensity.Low:
            mLeftRumble = 0.3f;
            mRightRumble = 0.3f;
            break;
            
        case RumbleIntensity.Med:
            mLeftRumble = 0.5f;
            mRightRumble = 0.5f;
            break;
            
        case RumbleIntensity.High:
            mLeftRumble = 0.85f;
            mRightRumble = 0.85f;
            break;
            
        case RumbleIntensity.HolyShit:
            mLeftRumble = 0.95f;
            mRightRumble = 0.95f;
            break;
            
        case RumbleIntensity.STOP:
            mLeftRumble = 0.0f;
            mRightRumble = 0.0f;
            break;
        }
        
        // Sent every frame, so the STOP level also zeros the motors once the coroutine has run.
        GamePad.SetVibration(index, mLeftRumble, mRightRumble);
    }
    
    // Function that sets the rumble intensity of the controller.
    // SetRumble(RumbleIntensity.Intensity)
    public void SetRumble( RumbleIntensity intensity )
    {
        mRumble = intensity;
        
        // Earlier coroutines are not stopped: each sets STOP 0.25 s after its own call. A call at
        // 0.0 s followed by one at 0.1 s therefore ends the second pulse at 0.25 s.
        StartCoroutine( DoRumble(0.25f) );
    }

    IEnumerator DoRumble( float time )
    {
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the level never returns to
        // STOP.
        yield return new WaitForSeconds(time);
        
        mRumble = RumbleIntensity.STOP;
    }
    //*************************************************

    //-------------------------------------------------------------------
    public float LS_X()
    {
        return padState.ThumbSticks.Left.X;
    }
    
    public float LS_Y()
    {
        return padState.ThumbSticks.Left.Y;
    }
    
    public float RS_X()
    {
        return padState.ThumbSticks.Right.X;
    }
    
    public float RS_Y()
    {
        return padState.ThumbSticks.Right.Y;
    }

    public float LT()
    {
        // Trigger values run from 0 when released to 1 when fully pulled.
        return padState.Triggers.Left;
    }
    
    public float RT()
    {
        return padState.Triggers.Right;
    }

    public float DP_X()
    {
        // Left gives -1 and Right gives +1, as the stick does; if both are pressed, Left wins.
        if( DP_Left() ) { return -1.0f; }
        if( DP_Right() ) { return 1.0f; }
        
        return 0.0f;
    }
    
    public float DP_Y()
    {
        // Up gives +1 and Down -1; if both are pressed, Up wins.
        if( DP_Up() ) { return 1.0f; } 
        if( DP_Down() ) { return -1.0f; }
        
        return 0.0f;
    }
    
    bool DP_Left()
    {
        return padState.DPad.Left == ButtonState.Pressed;
    }
    
    bool DP_Right()
    {
        return padState.DPad.Right == ButtonState.Pressed;
    }
    
    bool DP_Up()
    {
        return padState.DPad.Up == ButtonState.Pressed;
    }
    
    bool DP_Down()
    {
        return padState.DPad.Down == ButtonState.Pressed;
    }
    
    public bool GetA()
    {
        return padState.Buttons.A == ButtonState.Pressed;
    }
    
    public bool GetB()
    {
        return padState.Buttons.B == ButtonState.Pressed;
    }
    
    public bool GetX()
    {
        return padState.Buttons.X == ButtonState.Pressed;
    }
    
    public bool GetY()
    {
        return padState.Buttons.Y == ButtonState.Pressed;
    }
    
    public bool GetStart()
    {
        return padState.Buttons.Start == ButtonState.Pressed;
    }
    
    public bool GetSelect()
    {
        // Select reads the XInput Back button.
        return padState.Buttons.Back == ButtonState.Pressed;
    }
    
    public bool GetLB()
    {
        return padState.Buttons.LeftShoulder == ButtonState.Pressed;
    }
    
    public bool GetRB()
    {
        return padState.Buttons.RightShoulder == ButtonState.Pressed;
    }
    
    public bool GetLS()
    {
        return padState.Buttons.LeftStick == ButtonState.Pressed;
    }
    
    public bool GetRS()
    {
        return padState.Buttons.RightStick == ButtonState.Pressed;
    }
    //-------------------------------------------------------------------
    
    //*************************************************
    void OnDestroy()
    {
        mRumble = RumbleIntensity.STOP;
        // Zeroed directly because Update, which normally sends the STOP level, no longer runs
        // after destruction.
        GamePad.SetVibration(index, 0.0f, 0.0f);
        
        StopAllCoroutines();
    }
    //*************************************************
}
