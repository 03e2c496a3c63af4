using UnityEngine;
using System.Collections;

[AddComponentMenu("Battles/BossBattleController")]
public class BossBattleController : BattleBase
{
	public SpriteText healthAmount;
	public SpriteText attackAmount;

	// Next level
	PlanetBase.Planet levelToLoad;

	// Boss theme
	string clipToPlay = string.Empty;
	#region base functions
	void Awake()
	{
		battleOne.nav.canUse = false;
		message.Text = string.Empty;
		ChangeState(BattleState.Intro);
		SyncPlanets();
	}

	void SyncPlanets()
	{
		// Player one stuff
		battleOne.playerOne = PlanetBase.Planet.Earth;
		battleTwo.playerTwo = PlanetBase.Planet.Earth;
		// Player two stuff
		battleOne.playerTwo = GameManager.Instance.boss;
		// battleTwo is the mirror of battleOne: its player one is the boss, its player two is
		// Earth.
		battleTwo.playerOne = battleOne.playerTwo;
		// Instantiate them
		battleOne.InstantiateBothPlanets("SP");

		// Get player data
		Earth_GetAttackDamage(battleOne);
		// These must run after InstantiateBothPlanets, since the planet objects only exist once
		// battleOne has created them. battleTwo shares battleOne's instances rather than spawning
		// its own.
		battleTwo.planetOne = battleOne.planetTwo;
		battleTwo.planetTwo = battleOne.planetOne;
	}

	void Start()
	{
		// Boss planet
		switch (battleOne.playerTwo) {
		case PlanetBase.Planet.Mercury:
			SetBoss("Boss_Demo", PlanetBase.Planet.Venus);
			break;
		case PlanetBase.Planet.Venus:
			SetBoss("Boss_Demo", PlanetBase.Planet.Mars);
			break;
		case PlanetBase.Planet.Mars:
			SetBoss("Boss_Demo", PlanetBase.Planet.Jupiter);
			break;
		case PlanetBase.Planet.Jupiter:
			SetBoss("Boss_Demo", PlanetBase.Planet.Saturn);
			break;
		case PlanetBase.Planet.Saturn:
			SetBoss("Boss_Demo", PlanetBase.Planet.Uranus);
			break;
		case PlanetBase.Planet.Uranus:
			SetBoss("Boss_Demo", PlanetBase.Planet.Neptune);
			break;
		case PlanetBase.Planet.Neptune:
			SetBoss("Boss_Demo", PlanetBase.Planet.Pluto);
			break;
		case PlanetBase.Planet.Pluto:
			SetBoss("High_Stakes_Boss_Theme", PlanetBase.Planet.Max);
			break;
		}

		// Initialize the boss theme
		SoundManager.Instance.Play(clipToPlay, true);
	}

	void SetBoss(string clip, PlanetBase.Planet nextLevel)
	{
		battleOne.bossName.Text = battleOne.playerTwo.ToString();
		clipToPlay = clip;
		levelToLoad = nextLevel;
	}

	/// <summary>
	/// Jumps the current animation straight to its end state. Victory, death and next-level states
	/// are never skipped, so those scenes always play out in full.
	/// </summary>
	void Skip()
	{
		// If we're in intro then no need to animate as they will move into place below
		if (IsIntro()) {
			// Fixed resting positions. They must match where the intro animation leaves the
			// planets, the bars and the bottom area.
			battleOne.player.localPosition = new Vector3(-8f, battleOne.player.localPosition.y, battleOne.player.localPosition.z);
			battleOne.boss.localPosition = new Vector3(10f, battleOne.boss.localPosition.y, battleOne.boss.localPosition.z);
			Transform playerBar = battleOne.playerBar.transform, bossBar = battleOne.bossBar.transform;
			playerBar.localPosition = new Vector3(8.75f, playerBar.localPosition.y, playerBar.localPosition.z);
			bossBar.localPosition = new Vector3(-8.75f, bossBar.localPosition.y, bossBar.localPosition.z);
			battleOne.bottomArea.localPosition = new Vector3(battleOne.bottomArea.localPosition.x, 0f, battleOne.bottomArea.localPosition.z);
			battleOne.playerBar.Instant(GameManager.Instance.playerHealthFromShoot);
			battleOne.bossBar.Instant(1f); // boss has full health
			NextState = BattleState.PlayerTurn;
			ChangeState(BattleState.PlayerTurn);
		} else if (IsVictory() || IsDeath() || IsNextLevel())
			return;
		else {
			// If both states are the same then don't do anything
			if (NextState == State)
				return;

			// Instantly set the bar to where it needs to be
			battleOne.playerBar.Instant(battleOne.playerHealth);
			battleOne.bossBar.Instant(battleOne.bossHealth);

			// Stop the 'WaitFor' coroutine
			StopCoroutine("WaitFor");
			battleOne.StopCoroutine("ShowAction");

			// Change state to resemble the next state!
			ChangeState(NextState);
		}
	}

	void Update()
	{
		if (GameManager.Instance.pause)
			return;

		// Skip battle
		if (ControlsManager.InstanceCM.GetLB_Skip()) {
			// Same guard as inside Skip. It keeps end-of-battle scenes from being interrupted.
			if (IsVictory() || IsDeath() || IsNextLevel())
				return;

			Skip();
		}

		// State check
		switch (State) {
		case BattleState.None:			break;
		case BattleState.Intro:			Intro();						break;
		case BattleState.PlayerTurn:	CheckPlayerTurn();				break;
		case BattleState.BossTurn:		CheckBossTurn();				break;
		// Runs every frame until the health bar finishes animating, because the death handlers
		// return early while their bar is moving.
		case BattleState.Death:
			{
				// Boss is dead, can't be both.
				if (battleOne.isBossDeath)
					BossDeath();

				// Player is dead, can't be both.
				if (battleOne.isPlayerDeath)
					PlayerDeath();
				break;
			}
		case BattleState.Victory:		Victory();						break;
		case BattleState.Restart:
			{
   				SoundManager.Instance.StopAllSources();
				// Re-queue the same boss so the retry after the shoot stage returns to this fight.
				GameManager.Instance.boss = battleOne.playerTwo;
				GameManager.Instance.LoadAndDelete(GameManager.SHOOT, GameManager.BOSS_BATTLE);
				break;
			}
		case BattleState.NextLevel:		LoadNextLevel();				break;
		}
	}
	#endregion

	#region State functions
	void Intro()
	{
		if (State != BattleState.Intro)
			return;

		battleOne.playerBar.amount = GameManager.Instance.playerHealthFromShoot;
		battleOne.bossBar.amount = 1f; // boss has full health

		battleOne.Intro();
	}

	void CheckPlayerTurn()
	{
    	CheckForDeaths();

		// Boss or player is dead
		// So don't let the player do anything
		// Let time tick down
		if (battleOne.bossHealth == 0 || battleOne.playerHealth == 0)
			return;

		// Check modifiers
		battleOne.CheckDamageModifierEnd();

		// Animate buttons in
		if (battleOne.loseTurn) {
			DoLoseTurn(battleOne, battleTwo);
			return;
		} else {
			// Charge attack
			if (CanUseCharge(battleOne, battleOne.chargeAttackIndex)) {
				DoChargeAttack(battleOne, battleTwo);
				return;
			} else {
				// Bring in the buttons to choose from, if the panel doesn't exist already
				if (battleOne.panelManager.CurrentPanel == null)
					battleOne.BringInChoices();

				// Lasting effect for player one
				// This has to be here because it needs to go before the player can start using their choices
				DoLastingEffect(battleOne, battleTwo);

				CheckPlayerInput();
			}
		}
	}

	void CheckPlayerInput()
	{
		// Set item counter
		healthAmount.Text = "x" + ItemManager.Instance.GetNumHealthBuffs().ToString();
		attackAmount.Text = "x" + ItemManager.Instance.GetNumAttackBuffs().ToString();

		// CurrentPanel is only null-checked by the caller. Reaching this with no panel would
		// throw.
		if (battleOne.panelManager.CurrentPanel.name == "Choices") {
			if (ControlsBase.Instance.player1.GetA_Select() && battleOne.nav.canUse) {
				if (battleOne.nav.buttonPosition == 0)
					battleOne.BringInActions();
				else if (battleOne.nav.buttonPosition == 1)
					BringInItems();
			}
		} else {
			if (battleOne.panelManager.CurrentPanel.name == "Buttons") {
				if (ControlsBase.Instance.player1.GetX())
					ButtonQX();
				if (ControlsBase.Instance.player1.GetY())
					ButtonWY();
				if (ControlsBase.Instance.player1.GetA())
					ButtonAA();
				if (ControlsBase.Instance.player1.GetB())
					ButtonSB();
			} else if (battleOne.panelManager.CurrentPanel.name == "Items") {
				if (ControlsBase.Instance.player1.GetX())
					ButtonQX_Item();
				if (ControlsBase.Instance.player1.GetY())
					ButtonWY_Item();
			}
		}
	}

	void ButtonQX()
	{
		if (!IsPlayerTurn())
			return;

		DoAttack(battleOne, battleTwo, 1, true);
	}

	void ButtonWY()
	{
		if (!IsPlayerTurn())
			return;

		DoAttack(battleOne, battleTwo, 2, true);
	}

	void ButtonAA()
	{
		if (!IsPlayerTurn())
			return;

		DoAttack(battleOne, battleTwo, 3, true);
	}

	void ButtonSB()
	{
		if (!IsPlayerTurn())
			return;

		DoAttack(battleOne, battleTwo, 4, true);
	}

	void BringInItems()
	{
		if (battleOne.panelManager != null)
			battleOne.panelManager.BringIn("Items");

		if (battleOne.nav != null)
			battleOne.nav.canUse = false;
	}

	void ButtonQX_Item()
	{
		if (!IsPlayerTurn())
			return;

		string s = string.Empty;

		if (ItemManager.Instance.GetNumHealthBuffs() <= 0) {
			s = "You don't have any health items!";
			battleOne.BringInChoices();
		} else {
			s = battleOne.playerName.Text + " used a Health Buff!";

			ItemManager.Instance.UseHealthBuff(battleOne);
			// Dissapear the buttons
			if (battleOne.panelManager != null)
				battleOne.panelManager.Dismiss();

			// Wait for next player turn
			Wait(2f, Turn());
		}

		ShowMessage(s, s);
	}

	void ButtonWY_Item()
	{
		if (!IsPlayerTurn())
			return;

		string s = string.Empty;

		if (ItemManager.Instance.GetNumAttackBuffs() <= 0) {
			s = "You don't have any attack items!";
			battleOne.BringInChoices();
		} else {
			s = battleOne.playerName.Text + " used an Attack Buff!";
            
			// The buff is applied to battleTwo, the mirrored side whose planetTwo is the player,
			// while the health buff takes battleOne.
			ItemManager.Instance.UseAttackBuff(battleTwo);
			// Dissapear the buttons
			if (battleOne.panelManager != null)
				battleOne.panelManager.Dismiss();

			// Wait for next player turn
			Wait(2f, Turn());
		}

		ShowMessage(s, s);
	}

	void CheckBossTurn()
	{
    	CheckForDeaths();

		// Boss or player is dead
		// So don't let the player do anything
		// Let time tick down
		if (battleOne.bossHealth == 0 || battleOne.playerHealth == 0)
			return;

		// Check modifiers
		battleTwo.CheckDamageModifierEnd();

		if (battleTwo.loseTurn) {
			DoLoseTurn(battleTwo, battleOne);
			return;
		} else {
			// Charge attack
			if (CanUseCharge(battleTwo, battleTwo.chargeAttackIndex)) {
				DoChargeAttack(battleTwo, battleOne);
				return;
			} else {
				DoLastingEffect(battleTwo, battleOne);
				StartCoroutine(BossTurn());
				// Moving to None stops CheckBossTurn from starting the coroutine again on the next
				// frame while BossTurn picks an attack.
				ChangeState(BattleState.None);
			}
		}
	}

	IEnumerator BossTurn()
	{
		int max = battleOne.planetTwo.attacks.Length + 1;
		// Attacks are numbered from 1 and indexed as attack - 1. The upper bound of the int Range
		// is exclusive, so max is one past the last attack.
		int attack = Random.Range(1, max);
		int count = 0;

		// Loop until an unused attack is found
		while (count < 1) {
			if (count >= 1)
				break;

			// Just skip the loop and try again
			if (battleTwo.GetAttackUsed(attack - 1)) {
				Debug.Log("Bad attack index, trying again...");
				attack = Random.Range(1, max);
			} else
				count = 1;

			yield return null;
		}

		DoAttack(battleTwo, battleOne, attack, false);

		// Special boss moves are recognised by their display name, so renaming an attack disables
		// its effect.
		if (battleTwo.planetOne.GetAttackName(attack - 1) == "DECLASSIFY") {
			Debug.LogWarning("Pluto_Declassify");
			Pluto_Declassify(battleTwo, battleOne.playerBar);
		} else if (battleTwo.planetOne.GetAttackName(attack - 1) == "NAME CHANGE") {
			Debug.LogWarning("Uranus_SP_ChangeName");
			Uranus_SP_ChangeName(battleTwo);
		} else if (battleTwo.planetOne.GetAttackName(attack - 1) == "SELF DESTRUCT") {
			Debug.LogWarning("Saturn_SelfDestruct");
			Saturn_SelfDestruct(battleTwo);
		}
	}
    
	/// <summary>
	/// Runs every frame while the state is Victory, so these calls repeat until Wait changes the
	/// state.
	/// </summary>
	void Victory()
	{
		message.Text = "VICTORY!";

		SoundManager.Instance.Stop(clipToPlay);
		SoundManager.Instance.Play("Victory_Theme");

		// Progress the level so we know what the next boss will be when we come back
		int planetValue = (int)(battleOne.playerTwo);
		// Turns the planet enum into the level select's index, which leaves Earth out: values below
		// 2 pass through unchanged and the rest shift down by one; then one more is added for the
		// next planet. For example, Mars (3) saves 3 and Jupiter (4) saves 4.
		int levelIndex = (planetValue < 2) ? planetValue : (planetValue - 1);
		GameManager.Instance.SaveProgress(levelIndex + 1); // unlocks the next planet

		Wait(13.5f, BattleState.NextLevel);
	}

	void CheckForDeaths()
	{
		if (battleOne.bossHealth == 0 || battleOne.playerHealth == 0) {
			// Both flags can be set on the same frame, in which case Update runs both death
			// handlers.
			battleOne.isBossDeath = battleOne.bossHealth == 0;
			battleOne.isPlayerDeath = battleOne.playerHealth == 0;
			ChangeState(BattleState.Death);
		}
	}

	/// <summary>
	/// playerHealth == 0f so boss wins. Explode the player planet and restart
	/// </summary>
	void PlayerDeath()
	{
		if (battleOne.playerBar.BarAnimating())
			return;

		battleOne.Action(battleOne.bossName.Text + " has defeated you!");
		ExplodePlanet(battleOne, false);

		SoundManager.Instance.Stop(clipToPlay);
		SoundManager.Instance.Play("Game_Over");

		Wait(7.1f, BattleState.Restart);
	}
    
	/// <summary>
	/// bossHealth == 0f so player wins. Explode the boss planet
	/// </summary>
	void BossDeath()
	{
		if (battleOne.bossBar.BarAnimating())
			return;

		ExplodePlanet(battleOne, true);

		// If both planets fall together, the player's death decides the outcome and there is no
		// victory.
		if (battleOne.isPlayerDeath)
			return;

		ChangeState(BattleState.Victory);
	}

	void LoadNextLevel()
	{
		// Max marks the final boss, so the credits load instead of another shoot stage.
		if ((levelToLoad == PlanetBase.Planet.Max) && IsNextLevel()) {
			SoundManager.Instance.Stop("Victory_Theme");
			GameManager.Instance.LoadAndDelete(GameManager.END_CREDITS, GameManager.BOSS_BATTLE);
		} else {
			SoundManager.Instance.Stop(clipToPlay);
			SoundManager.Instance.Stop("Victory_Theme");
			GameManager.Instance.boss = levelToLoad;
			GameManager.Instance.LoadAndDelete(GameManager.SHOOT, GameManager.BOSS_BATTLE);
		}
	}
	#endregion

	void OnDestroy()
	{
		// Keeps BossTurn or waits from running against a scene that is being unloaded.
		StopAllCoroutines();
	}
}
