/*
 * Collects up to four player input components under one manager object and merges their input into
 * single answers. The lazy Instance property reuses the object named _ControlsManager or builds it
 * from a prefab. Start then creates one PlayerControls child per player, numbered from 1. Button
 * queries OR every player's result, and axis queries return the last non-zero value in player
 * order. ControllerQuit reports whether any player holds both triggers fully with Select pressed.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Utils/Input/ControlsBase")]
public class ControlsBase : MonoBehaviour 
{
    //***********************************************
    static ControlsBase mBaseInstance = null;

    /// <summary>
    /// Number of PlayerControls children Start creates; the player1 to player4 properties assume it
    /// is at least 4.
    /// </summary>
    int MAX_PLAYERS = 4;
    List<PlayerControls> mPlayers = new List<PlayerControls>();
    //***********************************************

    //***********************************************
    public static ControlsBase Instance
    {
        get 
        {
            if (mBaseInstance == null)
            {
                // An existing _ControlsManager object is reused. Only if none exists is the prefab
                // loaded, and it is renamed so later Find calls reach it.
                GameObject tempMB = GameObject.Find("_ControlsManager");
                if (tempMB == null)
                {
                    GameObject tempObj = Instantiate(ObjectManager.LoadResource("Prefabs/", "ControlsManager")) as GameObject;
                    tempObj.name = "_ControlsManager";

                    mBaseInstance = tempObj.GetComponent<ControlsBase>();
                }
                else
                {
                    mBaseInstance = tempMB.GetComponent<ControlsBase>();
                }
            }

            return mBaseInstance;
        }
    }

    public List<PlayerControls> players { get { return mPlayers; } }
    /// <summary>
    /// These index the list filled in Start, so reading them before Start has run throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public PlayerControls player1 { get { return mPlayers[0]; } }
    public PlayerControls player2 { get { return mPlayers[1]; } }
    public PlayerControls player3 { get { return mPlayers[2]; } }
    public PlayerControls player4 { get { return mPlayers[3]; } }
    //***********************************************

    //***********************************************
    void Awake()
    {
        // Set in Awake so a manager placed in a scene becomes the instance without a lookup by
        // name.
        mBaseInstance = this;
    }

    // Creates the PlayerControls
    void Start()
    {
        for (int i = 1; i <= MAX_PLAYERS; i++)
        {
            mPlayers.Add(AddInput(i));
        }
    }

    // Adds and returns a PlayerControls component.
    PlayerControls AddInput(int index)
    {
        GameObject temp = Instantiate(ObjectManager.LoadResource("Prefabs/", "PlayerControls"), Vector3.zero, Quaternion.identity) as GameObject;

        // index is 1-based here, so children are named _Player1 to _Player4. They are parented
        // under the manager, so destroying it destroys them too.
        temp.name = "_Player" + index.ToString();
        temp.transform.parent = this.transform;

        PlayerControls controls = temp.GetComponent<PlayerControls>();
        controls.index = index;
        return controls;
    }

    // The Controller X-ed out
    public bool ControllerQuit()
    {
        if( QuitSequence() )
        {
            return true;
        }

        return false;
    }

    // Hold down both triggers and press the select button
    bool QuitSequence()
    {
        // Any player's controller can hold the quit combination.
        for( int i=0; i<mPlayers.Count; i++ )
        {
            if( mPlayers[i] != null )
            {
                // Both triggers must read at least 1.0, that is fully pulled; a partial pull such
                // as 0.9 does not count. The first matching player ends the loop.
                if (mPlayers[i].LT() >= 1.0f && mPlayers[i].RT() >= 1.0f && mPlayers[i].GetSelect())
                    return true;
            }
        }

        return false;
    }
    //***********************************************

    //***********************************************
    public bool GetA_Select()
    {
        bool result = false;
        // Every non-null player is read each time, so a press by any player counts.
        for( int i=0; i<mPlayers.Count; i++ )
        {
            if( mPlayers[i] != null )
            {
                // The call comes before || result so it still runs after an earlier player already
                // gave true.
                result = mPlayers[i].GetA_Select() || result;
            }
        }

        return result;
    }

    public bool GetB_Select()
    {
        bool result = false;
        for( int i=0; i<mPlayers.Count; i++ )
        {
            if( mPlayers[i] != null )
            {
                // Same OR merge as GetA_Select, applied to the B select input.
                result = mPlayers[i].GetB_Select() || result;
            }
        }

        return result;
    }

    public float LS_X()
    {
        float result = 0.0f;
        for( int i=0; i<mPlayers.Count; i++ )
        {
            // Later players overwrite earlier ones, so the last non-zero value wins: player1 at
            // 0.5 and player3 at -0.2 give -0.2. All zero, or no players, give 0.
            if( mPlayers[i] != null && mPlayers[i].LS_X() != 0.0f )
            {
                result = mPlayers[i].LS_X();
            }
        }

        return result;
    }

    public float LS_Y()
    {
        float result = 0.0f;
        for( int i=0; i<mPlayers.Count; i++ )
        {
            if( mPlayers[i] != null && mPlayers[i].LS_Y() != 0.0f )
            {
                result = mPlayers[i].LS_Y();
            }
        }

        return result;
    }

    /// <summary>
    /// The right stick and D-pad axes below follow the same last-non-zero merge as LS_X.
    /// </summary>
    public float RS_X()
    {
        float result = 0.0f;
        for( int i=0; i<mPlayers.Count; i++ )
        {
            if( mPlayers[i] != null && mPlayers[i].RS_X() != 0.0f )
            {
                result = mPlayers[i].RS_X();
            }
        }

        return result;
    }

    public float RS_Y()
    {
        float result = 0.0f;
        for( int i=0; i<mPlayers.Count; i++ )
        {
            if( mPlayers[i] != null && mPlayers[i].RS_Y() != 0.0f )
            {
                result = mPlayers[i].RS_Y();
            }
        }

        return result;
    }

    public float DP_X()
    {
        float result = 0.0f;
        for( int i=0; i<mPlayers.Count; i++ )
        {
            if( mPlayers[i] != null && mPlayers[i].DP_X() != 0.0f )
            {
                result = mPlayers[i].DP_X();
            }
        }

        return result;
    }

    public float DP_Y()
    {
        float result = 0.0f;
        for( int i=0; i<mPlayers.Count; i++ )
        {
            if( mPlayers[i] != null && mPlayers[i].DP_Y() != 0.0f )
            {
                result = mPlayers[i].DP_Y();
            }
        }

        return result;
    }
    //***********************************************

    //***********************************************
    void OnDestroy()
    {
        StopAllCoroutines();
    }
    //***********************************************
}
