using UnityEngine;

/// <summary>
/// ControlsBase extension.
/// 
/// Add to Controls Manager game object.
/// 
/// Needs to be added to the middle panel of the boss battle. This same panel is used
/// between levels.
/// 
/// Use ControlsBase.Instance to access the current input controller's buttons.
/// </summary>

[AddComponentMenu ("Input/ControlsManager")]

public class ControlsManager : ControlsBase
{
    static ControlsManager mInstanceCM;

    public static ControlsManager InstanceCM 
    { 
        get 
        {
            if (mInstanceCM == null)
            {
                GameObject cm = GameObject.Find("_ControlsManager");

                if (cm == null)
                {
                    GameObject insCM = Instantiate(ObjectManager.LoadResource("Prefabs/", "ControlsManager")) as GameObject;
                    insCM.name = "_ControlsManager";
                    mInstanceCM = insCM.GetComponent<ControlsManager>();
                }

                else
                    mInstanceCM = cm.GetComponent<ControlsManager>();
            }

            return mInstanceCM;
	    }
    }

    void Awake()
    {
        // The scene's own instance takes over, so InstanceCM neither searches for nor spawns
        // another.
        mInstanceCM = this;
    }

    public bool GetLB_Skip()
    {
        bool buttonPress = false;

        for (int i = 0; i < players.Count; ++i)
        {
            if (players[i] != null)
                buttonPress = players[i].GetLB_Skip() || buttonPress;
        }

        return buttonPress;
    }

    public bool ControllerReset()
    {
        if (ResetSequence())
            return true;

        return false;
    }

    bool ResetSequence()
    {
        for (int i = 0; i < players.Count; ++i)
        {
            if (players[i] != null)
            {
                // Both triggers must be fully pulled (1.0) and B held on the same pad.
                if (players[i].LT() >= 1.0f && players[i].RT() >= 1.0f && players[i].GetB())
                    return true;
            }
        }

        return false;
    }
}
