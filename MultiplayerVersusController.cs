/*
 * Runs a two-player versus battle as two mirrored BattleControllers: on battleOne, player one is
 * the player side and player two the boss side, and battleTwo is the reverse. Update drives the
 * BattleBase state machine, then copies names, bar amounts and death flags across so both screens
 * agree. Each player owns planet slots with remembered health, and swaps go through the Planets
 * panel, ChoosePlanet and the ChooseOutroIntro coroutine. A planet death runs Death, then Victory,
 * then either Restart, which reopens the Planets panel for a replacement, or the end message and
 * the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu ("Battles/MultiplayerVersusController")]


public class MultiplayerVersusController : BattleBase
{
    public MultiplayerCameraManager cameraManager;

    /// <summary>
    /// Manual is the normal mode. Restart is set after a planet dies: turns then open with the
    /// Planets panel, the death check in CheckPlayersTurns is skipped, and death flags are cleared
    /// once a pick is made.
    /// </summary>
    ChoosePlanetState mChooseState = ChoosePlanetState.Manual;

    PlanetBase mPlanetBaseOne;
    PlanetBase mPlanetBaseTwo;

    Transform mPlanetSpawnLeft;
    Transform mPlanetSpawnRight;

    [System.Serializable]
    public class MultiplayerPlanets
    {
        public PlanetBase.Planet type = PlanetBase.Planet.Max;
        public float health = 1.0f;
    }

    /// <summary>
    /// Per-slot planet type and remembered health from 0 to 1; a slot at 0 or below can't be picked
    /// and is hidden in the panel. Start overwrites the first entries from GameManager's player
    /// lists.
    /// </summary>
    public MultiplayerPlanets[] mpPlanetOne = new MultiplayerPlanets[3];
    public MultiplayerPlanets[] mpPlanetTwo = new MultiplayerPlanets[3];

    /// <summary>
    /// Slot currently fighting for each player; OtherIndices of it gives the two slots offered in
    /// the Planets panel.
    /// </summary>
    int mPlanetOneIndex = 0;
    int mPlanetTwoIndex = 0;

    enum ChoosePlanetState
    {
        Manual,
        Restart
    }

    void ChangeChooseState (ChoosePlanetState state)
    {
        if (mChooseState == state)
            return;
        mChooseState = state;
    }

    bool IsChooseRestart ()
    {
        return mChooseState == ChoosePlanetState.Restart;
    }

    void Awake ()
    {
        GameManager.Instance.canQuit = true;

        // Turns off GameManager's reset chord for this scene.
        GameManager.Instance.canReset = false;

        battleOne.nav.canUse = false;
        battleTwo.nav.canUse = false;

        message.Text = string.Empty;

        // Puts slot 0 of each GameManager list on both screens before the intro, so both lists
        // must be non-empty here.
        InitialPlanetSync ();

        ChangeState (BattleState.Intro);
    }

    void Start ()
    {
        SoundManager.Instance.Play ("Boss_Demo", true);

        // Copies each player's planet list into its slots at full health. The list must not be
        // longer than the slot array, and each slot object must already exist.
        InitialMultiplayerPlanets (GameManager.Instance.playerOne, mpPlanetOne);
        InitialMultiplayerPlanets (GameManager.Instance.playerTwo, mpPlanetTwo);
    }

    void InitialPlanetSync ()
    {
        battleOne.playerOne = GameManager.Instance.playerOne [mPlanetOneIndex];
        battleTwo.playerOne = GameManager.Instance.playerTwo [mPlanetTwoIndex];

        // Each screen's boss is the other screen's player, so both controllers instantiate the
        // same two planet types.
        battleOne.playerTwo = battleTwo.playerOne;
        battleTwo.playerTwo = battleOne.playerOne;

        battleOne.InstantiateBothPlanets ("MP");
        battleTwo.InstantiateBothPlanets ("MP");

        // Adds the type modifier to whatever damageModifier already held; a later swap in
        // ChooseOutroIntro instead sets it to 1 plus the modifier.
        battleOne.damageModifier += battleOne.GetPlanetTypeModifier ();
        battleTwo.damageModifier += battleTwo.GetPlanetTypeModifier ();
    }

    void InitialMultiplayerPlanets (List<PlanetBase.Planet> fromList, MultiplayerPlanets[] mpPlanet)
    {
        for (int i = 0; i < fromList.Count; ++i)
        {
            mpPlanet [i].type = fromList [i];
            mpPlanet [i].health = 1.0f;
        }
    }

    void Update ()
    {
        // Nothing runs until the camera manager and both battles are assigned.
        if (cameraManager == null || battleOne == null || battleTwo == null)
            return;

        switch (State)
        {
            case BattleState.None:
                break;
            case BattleState.Intro:
                Intro ();
                break;
            case BattleState.PlayerTurn:
            case BattleState.BossTurn:
                CheckPlayersTurns ();
                break;
            case BattleState.Death:
                CheckForEndGame ();
                break;
            case BattleState.Victory:
                Victory ();
                break;
            case BattleState.Restart:
                Restart ();
                break;
            case BattleState.NextLevel:
                GameManager.Instance.LoadAndDelete (GMBase.MENU, GameManager.VS_BATTLE);
                break;
        }

        // Death flags are mirrored every frame, but names and bars stop mirroring while victory,
        // restart or death handling runs.
        SyncDeath ();

        if (IsVictory () || IsRestart () || IsDeath ())
            return;

        SyncPlanets ();
    }

    void Intro ()
    {
        battleOne.playerBar.amount = 1.0f;
        battleTwo.playerBar.amount = 1.0f;
        battleOne.bossBar.amount = 1.0f;
        battleTwo.bossBar.amount = 1.0f;

        battleOne.Intro ();
        battleTwo.Intro ();
    }

    void CheckForNameChange (BattleController one, BattleController two, int index)
    {
        // index comes 1-based from the attack buttons, while GetAttackName takes a 0-based
        // position, so button 1 checks attack 0.
        if (one.planetOne.GetAttackName (index - 1) == "NAME CHANGE")
        {
            Uranus_MP_ChangeName (one, two);
        }

        // Once no lasting effect remains, a boss name that no longer matches its planet type is
        // put back, together with the matching player name on the other screen.
        if (one.bossName.Text != one.playerTwo.ToString () && 
            one.lastingEffectIndex == 0)
        {
            one.bossName.Text = one.playerTwo.ToString ();
            two.playerName.Text = two.playerOne.ToString ();
        }
    }

    void CheckPlayersTurns ()
    {
        // Increase flags left by a planet swap are cleared on all four bars at once whenever
        // battleOne's player bar still has one set.
        if (battleOne.playerBar.increase)
        {
            battleOne.playerBar.increase = false;
            battleTwo.playerBar.increase = false;
            battleOne.bossBar.increase = false;
            battleTwo.bossBar.increase = false;
        }

        // While a restart pick is pending the death flags are still set, so this check is skipped.
        // Otherwise a boss death on either screen moves to Death once.
        if (IsChooseRestart () == false)
            if (battleOne.isBossDeath || battleTwo.isBossDeath)
                if (IsDeath () == false)
                {
                    ChangeState (BattleState.Death);
                    return;
                }

        // The boss turn is player two's turn. It waits for battleOne's boss bar and any Wait to
        // finish, swipes to screen two, then reads input on battleTwo against battleOne.
        if (IsBossTurn ())
        {
            if (battleOne.bossBar.BarAnimating () || Waiting ())
                return;

            cameraManager.ChangeScreens (MultiplayerCameraManager.Screens.ScreenTwo);

            if (cameraManager.IsSwiping ())
                return;

            // After a restart, the player whose turn this is starts on the Planets panel, and both
            // screens redo their player and boss setup.
            if (IsChooseRestart () == true)
            {
                BringInPlanets (battleTwo, mpPlanetTwo, mPlanetTwoIndex);
                battleTwo.InitialSetupPlayer ();
                battleOne.InitialSetupBoss ();
            }

            CheckScreenInput (battleTwo, battleOne, false);
        }

        else
        {
            if (battleTwo.bossBar.BarAnimating () || Waiting ())
                return;

            cameraManager.ChangeScreens (MultiplayerCameraManager.Screens.ScreenOne);

            if (cameraManager.IsSwiping ())
                return;

            if (IsChooseRestart () == true)
            {
                BringInPlanets (battleOne, mpPlanetOne, mPlanetOneIndex);
                battleOne.InitialSetupPlayer ();
                battleTwo.InitialSetupBoss ();
            }

            CheckScreenInput (battleOne, battleTwo, true);
        }
    }

    void CheckScreenInput (BattleController screenOne, BattleController screenTwo, bool isScreenOne)
    {
        if (cameraManager.IsSwiping () || IsIntro () || Waiting ())
            return;

        screenOne.CheckDamageModifierEnd ();

        // A lost turn or a ready charge attack consumes the turn and returns before the choice
        // panel or input are handled, so this order matters.
        if (screenOne.loseTurn)
        {
            DoLoseTurn (screenOne, screenTwo);
            return;
        }

        if (CanUseCharge (screenOne, screenOne.chargeAttackIndex))
        {
            DoChargeAttack (screenOne, screenTwo);
            return;
        }

        // Choices is brought in only when no panel is up, so an already open panel stays.
        if (screenOne.panelManager.CurrentPanel == null)
            screenOne.BringInChoices ();

        DoLastingEffect (screenOne, screenTwo);
        CheckPlayerInput (screenOne, isScreenOne);
    }

    void CheckPlayerInput (BattleController battle, bool isScreenOne)
    {
        // On the Choices panel, A works only while nav is usable: position 0 opens the attack
        // buttons and position 1 opens the planet picker for this player's slots.
        if (battle.panelManager.CurrentPanel.name == "Choices")
        {
            if (ControlsBase.Instance.GetA_Select () && battle.nav.canUse
                )
            {
                if (battle.nav.buttonPosition == 0)
                {
                    battle.BringInActions ();
                    return;
                }

                else if (battle.nav.buttonPosition == 1)
                {
                    BringInPlanets (battle, (isScreenOne ? mpPlanetOne : mpPlanetTwo),
                                            (isScreenOne ? mPlanetOneIndex : mPlanetTwoIndex));
                    return;
                }
            }
        }

        // X, Y, A and B map to attacks 1 to 4, read from player one's pad on screen one and player
        // two's pad on screen two.
        if (battle.panelManager.CurrentPanel.name == "Buttons")
        {
            if ((isScreenOne ? ControlsBase.Instance.player1.GetX() : ControlsBase.Instance.player2.GetX()))
            {
                if (isScreenOne)
                    ButtonQX ();
                else
                    ButtonIX ();
            }

            if ((isScreenOne ? ControlsBase.Instance.player1.GetY() : ControlsBase.Instance.player2.GetY()))
            {
                if (isScreenOne)
                    ButtonWY ();
                else
                    ButtonOY ();
            }

            if ((isScreenOne ? ControlsBase.Instance.player1.GetA() : ControlsBase.Instance.player2.GetA()))
            {
                if (isScreenOne)
                    ButtonAA ();
                else
                    ButtonKA ();
            }

            if ((isScreenOne ? ControlsBase.Instance.player1.GetB() : ControlsBase.Instance.player2.GetB()))
            {
                if (isScreenOne)
                    ButtonSB ();
                else
                    ButtonLB ();
            }
        }

        else if (battle.panelManager.CurrentPanel.name == "Planets")
        {
            // In the Planets panel, X picks the left slot and Y the right one.
            if ((isScreenOne ? ControlsBase.Instance.player1.GetX() : ControlsBase.Instance.player2.GetX()))
            {
                if (isScreenOne)
                    ButtonQX_Planet ();
                else
                    ButtonIX_Planet ();
            }

            if ((isScreenOne ? ControlsBase.Instance.player1.GetY() : ControlsBase.Instance.player2.GetY()))
            {
                if (isScreenOne)
                    ButtonWY_Planet ();
                else
                    ButtonOY_Planet ();
            }
        }
    }

    #region Attack Buttons

    /// <summary>
    /// Screen-one buttons attack from battleOne into battleTwo; the I, O, K and L versions below
    /// mirror this for screen two.
    /// </summary>
    void ButtonQX ()
    {
        DoAttack (battleOne, battleTwo, 1, true);
        CheckForNameChange (battleOne, battleTwo, 1);
    }

    void ButtonWY ()
    {
        DoAttack (battleOne, battleTwo, 2, true);
        CheckForNameChange (battleOne, battleTwo, 2);
    }

    void ButtonAA ()
    {
        DoAttack (battleOne, battleTwo, 3, true);
        CheckForNameChange (battleOne, battleTwo, 3);
    }

    void ButtonSB ()
    {
        DoAttack (battleOne, battleTwo, 4, true);
        CheckForNameChange (battleOne, battleTwo, 4);
    }

    void ButtonIX ()
    {
        DoAttack (battleTwo, battleOne, 1, false);
        CheckForNameChange (battleTwo, battleOne, 1);
    }

    void ButtonOY ()
    {
        DoAttack (battleTwo, battleOne, 2, false);
        CheckForNameChange (battleTwo, battleOne, 2);
    }

    void ButtonKA ()
    {
        DoAttack (battleTwo, battleOne, 3, false);
        CheckForNameChange (battleTwo, battleOne, 3);
    }

    void ButtonLB ()
    {
        DoAttack (battleTwo, battleOne, 4, false);
        CheckForNameChange (battleTwo, battleOne, 4);
    }

    #endregion
    #region Planet Buttons

    void BringInPlanets (BattleController battle, MultiplayerPlanets[] mpPlanets, int currentIndex)
    {
        if (battle.panelManager != null)
            battle.panelManager.BringIn ("Planets");


        if (battle.nav != null)
            battle.nav.canUse = false; 

        // Child 1 of the Planets panel holds the left slot and child 2 the right; a slot whose
        // planet has no health left is hidden.
        Transform panel1 = battle.panelManager.CurrentPanel.transform.GetChild (1);
        Transform panel2 = battle.panelManager.CurrentPanel.transform.GetChild (2);

        mPlanetSpawnLeft = panel1.FindChild ("PlanetSpawn_Left");
        mPlanetSpawnRight = panel2.FindChild ("PlanetSpawn_Right");

        // With three slots and current index 1, the left slot shows slot 0 and the right slot
        // shows slot 2.
        if (mpPlanets [(OtherIndices (mpPlanets, currentIndex) [0])].health <= 0.0f)
            ObjectManager.Set_Active (panel1.gameObject, false);
        else if (!ObjectManager.active_(panel1.gameObject))
            ObjectManager.Set_Active (panel1.gameObject, true);

        if (mpPlanets [(OtherIndices (mpPlanets, currentIndex) [1])].health <= 0.0f)
            ObjectManager.Set_Active (panel2.gameObject, false);
        else if (!ObjectManager.active_(panel2.gameObject))
            ObjectManager.Set_Active (panel2.gameObject, true);

        if (mPlanetSpawnLeft == null || mPlanetSpawnRight == null)
        {
            Debug.LogError ("Couldn't find transforms to spawn other planets.");
            return;
        }

        SpawnPlanetsInPanel (battle, mpPlanets, currentIndex);
    }

    void SpawnPlanetsInPanel (BattleController battle, MultiplayerPlanets[] mpPlanets, int currentIndex)
    {
        PlanetBase.Planet plan1 = mpPlanets [(OtherIndices (mpPlanets, currentIndex) [0])].type;
        PlanetBase.Planet plan2 = mpPlanets [(OtherIndices (mpPlanets, currentIndex) [1])].type;

        // Old previews are removed first. Destroy takes effect at the end of the frame, so the
        // child count stays fixed while the loop runs.
        if (mPlanetSpawnLeft.GetChildCount () > 0)
        {
            for (int i = 0; i < mPlanetSpawnLeft.GetChildCount (); ++i)
                Destroy (mPlanetSpawnLeft.GetChild (i).gameObject);
        }

        if (mPlanetSpawnRight.GetChildCount () > 0)
        {
            for (int i = 0; i < mPlanetSpawnRight.GetChildCount (); ++i)
                Destroy (mPlanetSpawnRight.GetChild (i).gameObject);
        }

        // Only slots with health above 0 get a preview.
        if (mpPlanets [(OtherIndices (mpPlanets, currentIndex) [0])].health > 0.0f)
            mPlanetBaseOne = battle.InstantiatePlanet ("MP", plan1, mPlanetSpawnLeft, false);

        if (mpPlanets [(OtherIndices (mpPlanets, currentIndex) [1])].health > 0.0f)
            mPlanetBaseTwo = battle.InstantiatePlanet ("MP", plan2, mPlanetSpawnRight, false);

        Vector3 planetOneScale = new Vector3 (0.85f, 0.85f, 1f);
        Vector3 planetTwoScale = new Vector3 (0.85f, 0.85f, 1f);

        bool exceptionOne = (plan1 == PlanetBase.Planet.Jupiter || plan1 == PlanetBase.Planet.Saturn);
        bool exceptionTwo = (plan2 == PlanetBase.Planet.Jupiter || plan2 == PlanetBase.Planet.Saturn);

        if (exceptionOne)
            planetOneScale = new Vector3 (0.63f, 0.63f, 1f);

        if (exceptionTwo)
            planetTwoScale = new Vector3 (0.63f, 0.63f, 1f);

        if (mPlanetBaseOne != null)
            mPlanetBaseOne.transform.localScale = planetOneScale;

        if (mPlanetBaseTwo != null)
            mPlanetBaseTwo.transform.localScale = planetTwoScale;
    }

    /// <summary>
    /// Lists every slot index except excludedIndex, in ascending order. With 3 slots and
    /// excludedIndex 2 it returns [0, 1]. An out-of-range excludedIndex returns all slots.
    /// </summary>
    List<int> OtherIndices (MultiplayerPlanets[] mpPlanets, int excludedIndex)
    {
        List<int> indexList = new List<int>();

        for (int i = 0; i < mpPlanets.Length; ++i)
            if (i != excludedIndex)
                indexList.Add(i);

        return indexList;
    }

    void ButtonQX_Planet ()
    {
        // The outgoing planet's bar is saved into its slot before the switch, so swapping back
        // later restores it; a planet left at 0.4 returns at 0.4.
        mpPlanetOne [mPlanetOneIndex].health = battleOne.playerBar.amount;

        int oneIndex = OtherIndices (mpPlanetOne, mPlanetOneIndex) [0];

        // A dead target is ignored and the Planets panel stays open.
        if (mpPlanetOne [oneIndex].health <= 0.0f)
            return;

        ChoosePlanet (true, battleOne, battleTwo, mpPlanetOne, oneIndex);
    }

    void ButtonWY_Planet ()
    {
        mpPlanetOne [mPlanetOneIndex].health = battleOne.playerBar.amount;

        int twoIndex = OtherIndices (mpPlanetOne, mPlanetOneIndex) [1];

        if (mpPlanetOne [twoIndex].health <= 0.0f)
            return;

        ChoosePlanet (true, battleOne, battleTwo, mpPlanetOne, twoIndex);
    }

    void ButtonIX_Planet ()
    {
        mpPlanetTwo [mPlanetTwoIndex].health = battleTwo.playerBar.amount;

        int fourIndex = OtherIndices (mpPlanetTwo, mPlanetTwoIndex) [0];

        if (mpPlanetTwo [fourIndex].health <= 0.0f)
            return;

        ChoosePlanet (false, battleTwo, battleOne, mpPlanetTwo, fourIndex);
    }

    void ButtonOY_Planet ()
    {
        mpPlanetTwo [mPlanetTwoIndex].health = battleTwo.playerBar.amount;

        int fiveIndex = OtherIndices (mpPlanetTwo, mPlanetTwoIndex) [1];

        if (mpPlanetTwo [fiveIndex].health <= 0.0f)
            return;

        ChoosePlanet (false, battleTwo, battleOne, mpPlanetTwo, fiveIndex);
    }

    void ChoosePlanet (bool isScreenOne, BattleController screenOne, BattleController screenTwo, MultiplayerPlanets[] mpPlanets, int index)
    {
        if (screenOne.panelManager != null)
            screenOne.panelManager.Dismiss ();

        ClearPlanetPanel ();

        // Death flags are cleared only for a restart pick, which lets CheckPlayersTurns resume its
        // death check.
        if (IsChooseRestart () == true)
        {
            ResetDeathBools (screenOne);
            ResetDeathBools (screenTwo);
        }

        // The current state is parked in NextState, and the machine idles in None while the
        // coroutine animates the swap.
        NextState = State;
        ChangeState (BattleState.None);
        StartCoroutine (ChooseOutroIntro (screenOne, screenTwo, mpPlanets, index));

        // The coroutine takes index as an argument, so updating the field after starting it does
        // not change which planet comes in.
        UpdateIndex (isScreenOne, index);
    }

    IEnumerator ChooseOutroIntro (BattleController screenOne, BattleController screenTwo, MultiplayerPlanets[] mpPlanets, int index)
    {
        // Slides out until either side is off-screen, because the loop stops as soon as one check
        // turns true.
        while (screenOne.PlayerOffScreen () == false && screenTwo.BossOffScreen () == false)
        {
            screenOne.IntroSlidePlayer (false);
            screenOne.IntroSlidePlayerBar (false);
            screenTwo.IntroSlideBoss (false);
            screenTwo.IntroSlideBossBar (false);
            yield return null;
        }

        if (screenOne.planetOne != null)
            Destroy (screenOne.planetOne.gameObject);

        if (screenTwo.planetTwo != null)
            Destroy (screenTwo.planetTwo.gameObject);

        yield return new WaitForSeconds (0.1f);

        screenOne.InstantiatePlayerOne ("MP", mpPlanets [index].type);
        // The new planet is made both as this screen's player and as the other screen's boss.
        screenTwo.InstantiatePlayerTwo ("MP", mpPlanets [index].type);

        screenOne.SetActionTexts ();

        // When the saved health is higher than the bar shows, the increase flag is set before the
        // amount is assigned.
        if (mpPlanets [index].health > screenOne.playerBar.amount)
            screenOne.playerBar.increase = true;

        if (mpPlanets [index].health > screenTwo.bossBar.amount)
            screenTwo.bossBar.increase = true;

        screenOne.playerBar.amount = mpPlanets [index].health;
        screenTwo.bossBar.amount = mpPlanets [index].health;

        // The damage modifier is rebuilt from scratch as 1 plus the new type's modifier.
        screenOne.damageModifier = 1f + screenOne.GetPlanetTypeModifier ();
        screenTwo.damageModifier = 1f + screenTwo.GetPlanetTypeModifier ();

        while (screenOne.PlayerOnScreen () == false && screenTwo.BossOnScreen () == false)
        {
            screenOne.IntroSlidePlayer (true);
            screenOne.IntroSlidePlayerBar (true);
            screenTwo.IntroSlideBoss (true);
            screenTwo.IntroSlideBossBar (true);
            yield return null;
        }

        while (screenOne.playerBar.BarAnimating () || screenTwo.bossBar.BarAnimating ())
        {
            yield return null;
        }

        if (screenOne.playerBar.increase)
            screenOne.playerBar.increase = false;

        if (screenTwo.bossBar.increase)
            screenTwo.bossBar.increase = false;

        // A manual swap hands over to whatever Turn() returns. A restart pick returns to the
        // parked state and opens the choices on this screen.
        if (IsChooseRestart() == false)
            ChangeState (Turn ());
        else
        {
            ChangeState (NextState);
            screenOne.BringInChoices ();
        }

        ChangeChooseState (ChoosePlanetState.Manual);
    }

    void UpdateIndex (bool isScreenOne, int newIndex)
    {
        if (isScreenOne)
            mPlanetOneIndex = newIndex;
        else
            mPlanetTwoIndex = newIndex;
    }

    void ClearPlanetPanel ()
    {
        if (mPlanetBaseOne != null)
            Destroy (mPlanetBaseOne.gameObject);

        if (mPlanetBaseTwo != null)
            Destroy (mPlanetBaseTwo.gameObject);

        mPlanetSpawnLeft = null;
        mPlanetSpawnRight = null;

        mPlanetBaseOne = null;
        mPlanetBaseTwo = null;
    }

    #endregion
    #region Syncs

    /// <summary>
    /// Each screen's boss side is copied onto the other screen's player side; battleTwo's boss bar
    /// at 0.3 becomes battleOne's player bar at 0.3.
    /// </summary>
    void SyncPlanets ()
    {
        battleOne.bossName.Text = battleTwo.playerName.Text;
        battleTwo.bossName.Text = battleOne.playerName.Text;

        battleOne.playerBar.amount = battleTwo.bossBar.amount;
        battleTwo.playerBar.amount = battleOne.bossBar.amount;
    }

    /// <summary>
    /// battleOne's player is battleTwo's boss, so a boss death on one screen marks the player dead
    /// on the other.
    /// </summary>
    void SyncDeath ()
    {
        battleOne.isPlayerDeath = battleTwo.isBossDeath;
        battleTwo.isPlayerDeath = battleOne.isBossDeath;
    }

    #endregion
    #region Death

    void CheckForEndGame ()
    {
        // Victory waits until the boss bar has stopped animating on the screen that reported the
        // death.
        if ((battleOne.isBossDeath && !battleOne.bossBar.BarAnimating()) ||
            (battleTwo.isBossDeath && !battleTwo.bossBar.BarAnimating()))
            if (IsVictory () == false)
                ChangeState (BattleState.Victory);
    }

    void Victory ()
    {
        // Each screen explodes what died on it. Only the screen whose player side died decrements
        // PlanetsLeft, so one death costs the loser one planet.
        ExplodePlayer (battleOne);
        ExplodePlayer (battleTwo);

        // The match goes on only while both players still have planets. Otherwise the victory
        // theme plays, the winner is named, and Wait moves to NextLevel after 13.5 seconds.
        if (battleOne.PlanetsLeft > 0 && battleTwo.PlanetsLeft > 0)
        {
            ChangeState (BattleState.Restart);
            return;
        }

        else
        {
            SoundManager.Instance.Stop ("Boss_Demo");
            SoundManager.Instance.Play ("Victory_Theme");

            GameManager.Instance.skipMenuIntro = true;

            VictoryMessage (battleOne);
            VictoryMessage (battleTwo);

            Wait (13.5f, BattleState.NextLevel);
        }
    }

    void ExplodePlayer (BattleController battle)
    {
        if (battle.isBossDeath)
            ExplodePlanet (battle, true);

        else if (battle.isPlayerDeath)
        {
            ExplodePlanet (battle, false);
            battle.PlanetsLeft--;
        }

        // Every damage modifier goes back to 1 after a death, on both screens.
        battle.damageModifier = 1.0f;
    }

    void VictoryMessage (BattleController battle)
    {
        // Only the screen whose boss died names a winner, its own player; both calls write the
        // same shared message label.
        if (battle.isBossDeath)
            message.Text = "VICTORY\n\n" + battle.playerName.Text;
    }

    void Restart ()
    {
        ChangeChooseState (ChoosePlanetState.Restart);

        SlideHealthBar (battleOne);
        SlideHealthBar (battleTwo);

        // Moves on once the loser's bars are gone from both screens: player one's side on
        // battleOne with the boss bar on battleTwo, or the reverse.
        if ((battleOne.PlayerBarOffScreen () && battleTwo.BossBarOffScreen ()) || 
            (battleOne.BossBarOffScreen () && battleTwo.PlayerBarOffScreen ()))
            ChangeState (Turn ());
    }

    void SlideHealthBar (BattleController battle)
    {
        if (battle.isBossDeath)
            battle.IntroSlideBossBar (false);

        else if (battle.isPlayerDeath)
            battle.IntroSlidePlayerBar (false);
    }

    void ResetDeathBools (BattleController battle)
    {
        battle.isBossDeath = false;
        battle.isPlayerDeath = false;
    }

    #endregion
}
