/*
 * On Awake ensures the game manager exists and, for LoadMenu, loads the menu scene additively.
 */
using UnityEngine;

[AddComponentMenu("Utils/GameStarter")]
public class GameStarter : MonoBehaviour 
{
    public enum LoadState
    {
        None = 0,
        LoadMenu
    }

    public LoadState loadState = LoadState.LoadMenu;

    //***********************************************
    void Awake() 
    {
        // Fetching InstanceBase creates the manager if missing; Awake is then called explicitly.
        GMBase.InstanceBase.Awake();

        switch( loadState )
        {
            case LoadState.None:
                break;
            case LoadState.LoadMenu:
                GMBase.InstanceBase.LoadScene(GMBase.MENU);
                break;
        }
    }
    //***********************************************
}
