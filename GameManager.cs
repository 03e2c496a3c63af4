/*
 * Keeps the single-player progress record and the pause overlay on top of the GMBase scene
 * manager, reached through a lazily created singleton. Each frame, Update watches for a reset
 * chord while canReset is set: Q, W and E held together, or the controller sequence that
 * ControlsManager detects. It also toggles pause on player one's Start press while canPause is
 * set. Progress is the farthest planet index, kept in PlayerPrefs under the game name plus
 * "SinglePlayerProgress"; it is read in Start, only raised by SaveProgress and zeroed by
 * ResetProgress.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Extension of Game Manager class.
///
/// Needs to be placed in a game object.
/// 
/// The Game Manager script helps carry important information between levels
/// and is persistant throughout the game's lifetime.
///
/// For example, the GM will not be destroyed when we load the next level.
///
/// This script also controls the game's persistant sound manager.
/// </summary>

[AddComponentMenu("Utils/GameManager")]

public class GameManager : GMBase 
{
	private static GameManager mInstance;
    // Singleton

	public static string GAME = "Declassified";

	public static string SHOOT = "Shoot";
	public static string BOSS_BATTLE = "BossBattle";
	public static string VS_BATTLE = "VersusBattle";
    public static string END_CREDITS = "EndCredits";

    /// <summary>
    /// Reuses an existing "_GameManager" object if the scene has one; otherwise it instantiates the
    /// prefab and renames it so later lookups find it.
    /// </summary>
    public static GameManager Instance
	{
		get
		{
            if (mInstance == null)
            {
                GameObject gm = GameObject.Find("_GameManager");

                if (gm == null)
                {
                    GameObject insGI = Instantiate(ObjectManager.LoadResource("Prefabs/", "GameManager")) as GameObject;
                    insGI.name = "_GameManager";
                    mInstance = insGI.GetComponent<GameManager>();
                }

                else
                    mInstance = gm.GetComponent<GameManager>();
            }

			return mInstance;
		}
	}

    public enum GameType { SinglePlayer, MultiPlayer};

    public GameType type;

    public int SinglePlayerProgress { get { return farthestPlanet; } }

    public float playerHealthFromShoot = 1f;

    public List<PlanetBase.Planet> playerOne;
    public List<PlanetBase.Planet> playerTwo;
    public PlanetBase.Planet boss;

    public MenuController controller;

    public bool pause { get { return bPause; } set { bPause = value; } }

    bool bPause = false;

    public bool canPause;

    public bool canReset;

    GameObject pausePrefab;

    int farthestPlanet = 0;

    void Start()
    {
        Version = "2.0.0";

        LoadProgress();
    }

    protected override void Update()
    {
        base.Update();

        if (canReset)
        {
            if (Input.GetKey(KeyCode.Q) && Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.E))
            {
                ResetProgress();
            }

            else if (ControlsManager.InstanceCM.ControllerReset())
                ResetProgress();
        }
        
        if (canPause && ControlsBase.Instance.player1.GetStart_Pause())
        {
            Pause();
        }
    }

    void Pause()
    {
        // Toggles: the first call creates the overlay under the first scene root and the next call
        // destroys that same instance, so pausePrefab is only valid while bPause is true.
        if (!bPause)
        {
            bPause = true;
            pausePrefab = Instantiate(ObjectManager.LoadResource("Prefabs/Menus/", "Pause")) as GameObject;
            pausePrefab.transform.parent = scenes[0].transform;

            // The boss battle scene keeps the overlay at unit scale with a raised offset; every
            // other scene scales it up 60 times.
            if (Application.loadedLevelName != GameManager.BOSS_BATTLE)
            {
                pausePrefab.transform.localScale = new Vector3(60.0f, 60.0f, 1.0f);
                pausePrefab.transform.localPosition = new Vector3(0f, 0f, -8);
            }

            else
            {
                pausePrefab.transform.localScale = Vector3.one;
                pausePrefab.transform.localPosition = new Vector3(0.0f, 1.5f, -8f);
            }
        }

        else
        {
            bPause = false;
            Destroy(pausePrefab);
        }
    }

    public void LoadProgress()
    {
        if (PlayerPrefs.HasKey(GameManager.GAME + "SinglePlayerProgress"))
            farthestPlanet = PlayerPrefs.GetInt(GameManager.GAME + "SinglePlayerProgress");
    }

    public void SaveProgress(int index)
    {
        // Progress never goes down and is clamped at 7. With farthestPlanet at 3, SaveProgress(2)
        // does nothing and SaveProgress(9) stores 7.
        if (index < farthestPlanet)
            return;

        if (index >= 7)
            farthestPlanet = 7;

        else
            farthestPlanet = index;

        PlayerPrefs.SetInt(GameManager.GAME + "SinglePlayerProgress", farthestPlanet);
    }

    void ResetProgress()
    {
        PlayerPrefs.SetInt (GameManager.GAME + "SinglePlayerProgress", 0);

        // clear list of sound effects
        SoundManager.Instance.ClearAllSources ();

        skipMenuIntro = true;

        // Clears the scene set and returns to the menu. LoadProgress then rereads the zero just
        // written, so farthestPlanet matches storage.
        DeleteAll ();
        LoadScene (GMBase.MENU);

        LoadProgress ();
    }
}
