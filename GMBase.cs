/*
 * Keeps a single game manager that loads scenes additively and tracks their root objects so they
 * can be destroyed by name. InstanceBase finds the _GameManager object or builds it from a prefab.
 * Awake makes it the instance, adds an ObjectManager and records whether a joystick is present.
 * Each frame, when canQuit is set, Escape or the controller quit combination from ControlsBase
 * destroys every tracked scene and loads the menu scene. Scenes enter the list only through
 * AddScene, since LoadScene itself registers nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Utils/GMBase")]
public class GMBase : MonoBehaviour 
{
    //***********************************************
    static GMBase mInstanceBase = null;
    /// <summary>
    /// Scene names passed to LoadScene; MENU is the one QuitToMainMenu loads.
    /// </summary>
    public static string MENU = "Menu";
    public static string END = "End";

    // General Variables
    public AudioListener listener;
    public Camera bgCamera;
    public bool skipMenuIntro;
    public bool canQuit = true;

    bool controllerConnected = false;
    string mVersion = "0.0.0";

    // List of active Scenes in the Game.
    List<GameObject> mScenes = new List<GameObject>();

    // Resource Manager
    ObjectManager objManager;
    //***********************************************

    //***********************************************
    public static GMBase InstanceBase
    {
        get 
        {
            if( mInstanceBase == null )
            {
                GameObject obj = GameObject.Find( "_GameManager" );
                
                if( obj == null )
                {
                    GameObject tempObj = Instantiate(ObjectManager.LoadResource("Prefabs/", "GameManager")) as GameObject;
                    tempObj.name = "_GameManager";
                    
                    mInstanceBase = tempObj.GetComponent<GMBase>();
                }
                else
                {
                    mInstanceBase = obj.GetComponent<GMBase>();
                }
            } 
            
            return mInstanceBase;
        }
    }

    public List<GameObject> scenes { get { return mScenes; } }
    public string Version { get { return mVersion; } set { mVersion = value; } }
    public bool IsControllerConnected { get { return controllerConnected; } set { controllerConnected = value; } }
    //***********************************************

    //***********************************************
    public void Awake()
    {
        mInstanceBase = this;
        // Awake is public and GameStarter calls it again after Unity's own call, so this check
        // keeps a second ObjectManager from being added.
        if( objManager == null )
        {
            objManager = gameObject.AddComponent<ObjectManager>();
        }

        // Checked once in Awake; a pad plugged in later does not change the flag here.
        if( Input.GetJoystickNames().Length > 0 )
        {
            IsControllerConnected = true;
        }
    }
    
    // Update is called once per frame
    protected virtual void Update() 
    {
        if( canQuit )
        {
            if( Input.GetKeyDown( KeyCode.Escape ) )
            {
                QuitToMainMenu();
            }
            else if( ControlsBase.Instance.ControllerQuit() )
            {
                QuitToMainMenu();
            }
        }
    }

    void QuitToMainMenu()
    {
        SoundManager.Instance.ClearAllSources();
        skipMenuIntro = true;
        // Because scenes load additively, the tracked scene objects must be destroyed first or
        // they would stay alongside the menu.
        DeleteAll();
        LoadScene( GMBase.MENU );
    }
    //***********************************************

    //***********************************************
    // Loads a Scene additively.
    public void LoadScene( string name )
    {
        Application.LoadLevelAdditive( name );
    }
    
    public void LoadAndDelete( string name, string toDelete )
    {
        DeleteScene( toDelete );
        LoadScene( name );
    }
    
    public void AddScene( GameObject scene )
    {
        mScenes.Add( scene );
    }
    
    // Deletes the scenes with the name passed in
    public void DeleteScene( string name )
    {
        for( int i=0; i<mScenes.Count; i++ )
        {
            if( mScenes[i] != null && name == mScenes[i].name )
            {
                Destroy( mScenes[i] );
                mScenes.RemoveAt(i);
                // Stepping back after RemoveAt revisits the slot the next entry shifted into.
                // Deleting A from [A, A, B] removes index 0 twice and leaves [B]. Null entries are
                // skipped and stay in the list.
                i--;
            }
        }
    }
    
    public void DeleteAll()
    {
        for( int i=0; i<mScenes.Count; i++ )
        {
            if( mScenes[i] != null )
            {
                Destroy( mScenes[i] );
                mScenes.RemoveAt(i);
                i--;
            }
        }
    }

    public void DeleteAllExcept( string scene )
    {
        for( int i=0; i<mScenes.Count; i++ )
        {
            if( mScenes[i] != null && mScenes[i].name != scene )
            {
                Destroy( mScenes[i] );
                mScenes.RemoveAt(i);
                i--;
            }
        }
    }

    public void ReloadScene( string name )
    {
        DeleteScene( name );
        LoadScene( name );
    }
    //***********************************************
    
    //***********************************************
    void OnDestroy()
    {
        ObjectManager.ClearResources();
        DeleteAll();
    }
    //***********************************************
}
