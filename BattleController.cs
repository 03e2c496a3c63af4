/*
 * Runs one battle between a player planet and a boss planet. It slides both sides and their health
 * bars on screen, applies attacks as health-bar deductions and tracks per-attack turn state. Awake
 * parks both sides off screen, and the intro slides then run once per call to Intro until
 * everything snaps into place. The planets must be instantiated before Start, because Start fills
 * in the attack labels from the player planet. PlayerAttack reads the player planet's attack data,
 * updates the charge, lasting-effect and damage-modifier state keyed to the turn counter, then
 * calls DeductDamage. DeductDamage moves the battle to the Death state through mBase when a bar
 * reaches zero.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Battles/BattleController")]
public class BattleController : MonoBehaviour
{	
// STUFF
	public BattleBase mBase;
	public UIPanelManager panelManager;
	public MenuNavigation nav;
	
	public PlanetBase.Planet playerOne;
	public PlanetBase.Planet playerTwo;
	public BarValueInterpolator playerBar;
	public BarValueInterpolator bossBar;
	public SpriteText actionText;
	public SpriteText playerName;
	public SpriteText bossName;
	/// <summary>
	/// Defaults to 3 and is only stored here; its get and set do no checks.
	/// </summary>
	private int mPlanetsLeft = 3;
	private int mCurrentPlanetIndex;
	public int PlanetsLeft {
		get{ return mPlanetsLeft;}
		set{ mPlanetsLeft = value;}
	}
	public int CurrentPlanetIndex {
		get{ return mCurrentPlanetIndex;}
		set{ mCurrentPlanetIndex = value;}
	}
	
	
	/// <summary>
	/// Exact equality works because IntroSlidePlayerBar snaps the bar to exactly 18 when it slides
	/// out.
	/// </summary>
	public bool PlayerBarOffScreen ()
	{
		return playerBar.transform.localPosition.x == 18f;
	}
	
	public bool BossBarOffScreen ()
	{
		return bossBar.transform.localPosition.x == -18f;
	}
	
	public bool EitherBarAnimating ()
	{
		return playerBar.BarAnimating () || bossBar.BarAnimating ();
	}
	
	public Transform player;
	public Transform boss;
	public Transform bottomArea;
	/// <summary>
	/// These exact float comparisons hold only after the slide methods have clamped the transform
	/// to the constant.
	/// </summary>
	public bool PlayerOffScreen ()
	{
		return player.localPosition.x == PLAYER_OFF_SCREEN;	
	}
	
	public bool PlayerOnScreen ()
	{
		return player.localPosition.x == PLAYER_ON_SCREEN;	
	}
	
	public bool BossOffScreen ()
	{
		return boss.localPosition.x == BOSS_OFF_SCREEN;	
	}
	
	public bool BossOnScreen ()
	{
		return boss.localPosition.x == BOSS_ON_SCREEN;	
	}

	public SpriteText[] actions;
	public GameObject[] controllerButtons;
	public GameObject[] keyboardKeys;
	
	// planet information
	private PlanetBase playerOnePlanet;
	private PlanetBase playerTwoPlanet;
	public PlanetBase planetOne {
		get {
			return playerOnePlanet;
		}
		set {
			playerOnePlanet = value;
		}
	}
	public PlanetBase planetTwo {
		get {
			return playerTwoPlanet;
		}
		set {
			playerTwoPlanet = value;
		}
	}
	
	private string playerTookDamageFrom;
	private bool playerDeath;
	private bool bossDeath;
	public bool isPlayerDeath {
		get {
			return playerDeath;
		}
		set {
			playerDeath = value;
		}
	}
	public bool isBossDeath {
		get {
			return bossDeath;
		}
		set {
			bossDeath = value;
		}
	}
	
	// TURNS
	private int mTurnCounter;
	public int turnCounter {
		get {
			return mTurnCounter;
		}
	}
	
	/// <summary>
	/// Only stored and exposed here; nothing in this class reads it.
	/// </summary>
	private bool mLoseTurn;
	public bool loseTurn {
		get {
			return mLoseTurn;
		}
		set {
			mLoseTurn = value;
		}
	}
// END STUFF
// DAMAGE MODIFIER	
	private float attackDamage;
	private float additionalDamage;
	/// <summary>
	/// Starts at -1 so it never equals the turn counter, which starts at 0 and only goes up, until
	/// a damage-modifier attack sets it.
	/// </summary>
	private int stopDamageModifier = -1;
	private float mDamageModifier = 1f;
	public float damageModifier {
		get {
			return mDamageModifier;
		}
		set {
			mDamageModifier = value;
		}
	}

	/// <summary>
	/// Multiplies every player attack's damage in DeductDamage, so 1 means full damage.
	/// </summary>
	private float reducedDamage = 1f;
	public float reduceDamageBy {
		get {
			return reducedDamage;
		}
		set {
			reducedDamage = value;
		}
	}
// END DAMAGE MODIFIER	

	
// INTRO
	public float playerHealth = 1f;
	public float bossHealth = 1f;
	private const float PLAYER_ON_SCREEN = -8f;
	private const float PLAYER_OFF_SCREEN = -20f;
	private const float BOSS_ON_SCREEN = 10f;
	private const float BOSS_OFF_SCREEN = 22f;
	/// <summary>
	/// These are per-frame slide speeds, not positions: each frame adds a small step to them, so
	/// the slides speed up until they clamp.
	/// </summary>
	private float yPosBottomArea;
	private float xPosBossBar;
	private float xPosPlayerBar;
	private float xPosPlayer;
	private float xPosBoss;
	private Vector3 playerStart;
	private Vector3 bossStart;

	
	/// <summary>
	/// Starts both sides off screen so the intro can slide them in from the edges.
	/// </summary>
	private void Awake ()
	{
		InitialSetupPlayer ();
		InitialSetupBoss ();
	}
	
	public void InitialSetupPlayer ()
	{
		playerStart = new Vector3 (PLAYER_OFF_SCREEN, player.localPosition.y, player.localPosition.z);
		player.localPosition = playerStart;
	}
	
	public void InitialSetupBoss ()
	{
		bossStart = new Vector3 (BOSS_OFF_SCREEN, boss.localPosition.y, boss.localPosition.z);
		boss.localPosition = bossStart;
	}
	
	private void Start()
	{
		// keyboardKeys is indexed with the controllerButtons length, so it needs at least as many
		// entries. A connected controller hides the keyboard hints, and otherwise the controller
		// hints are hidden.
		for (int i = 0; i < controllerButtons.Length; i++)
		{
			if (GameManager.Instance.IsControllerConnected)
			{
				if (keyboardKeys[i] != null)
				{
					ObjectManager.Set_Active(keyboardKeys[i], false);
				}
			}
			else
			{
				if (controllerButtons[i] != null)
				{
					ObjectManager.Set_Active(controllerButtons[i], false);
				}
			}
		}
		
		if (actionText != null)
		{
			actionText.Text = string.Empty;
		}
		
		SetActionTexts();
	}
	
	/// <summary>
	/// Needs playerOnePlanet already assigned and at least four entries in actions whenever the
	/// array is non-empty.
	/// </summary>
	public void SetActionTexts()
	{
		if (actions != null && actions.Length > 0)
		{
			actions[0].Text = playerOnePlanet.GetAttackName(0);
			actions[1].Text = playerOnePlanet.GetAttackName(1);
			actions[2].Text = playerOnePlanet.GetAttackName(2);
			actions[3].Text = playerOnePlanet.GetAttackName(3);
		}
	}

	#region Instantiation
	public void InstantiateBothPlanets (string prefix)
	{
		InstantiatePlayerOne (prefix);
		InstantiatePlayerTwo (prefix);
	}

	public void InstantiatePlayerOne(string prefix)
	{
		InstantiatePlayerOne(prefix, playerOne);
	}

	/// <summary>
	/// Also records the chosen type in playerOne, so a later InstantiatePlayerOne(prefix) uses the
	/// same planet again.
	/// </summary>
	public void InstantiatePlayerOne(string prefix, PlanetBase.Planet type)
	{
		playerOnePlanet = InstantiatePlanet(prefix, type, player, false);
		playerName.Text = type.ToString();
		playerOne = type;
	}

	
	public void InstantiatePlayerTwo(string prefix)
	{
		InstantiatePlayerTwo (prefix, playerTwo);
	}

	public void InstantiatePlayerTwo(string prefix, PlanetBase.Planet type)
	{
		playerTwoPlanet = InstantiatePlanet(prefix, type, boss, true);
		bossName.Text = type.ToString();
		playerTwo = type;
	}
	
	/// <summary>
	/// Loads the prefab named prefix, an underscore and the planet type's name; prefix "A" with
	/// type B loads "Prefabs/Planets/A_B". The new object is parented to the given side's transform
	/// and placed at its origin.
	/// </summary>
	public PlanetBase InstantiatePlanet(string prefix, PlanetBase.Planet type, Transform parent, bool isBossPosition)
	{
		PlanetBase planetBase = null;
		
		GameObject planet = Instantiate(ObjectManager.LoadResource("Prefabs/Planets/", prefix + "_" + type.ToString())) as GameObject;
		planetBase = planet.GetComponent<PlanetBase>();
		planetBase.SetPlanetSprite(type, isBossPosition);
		planet.transform.parent = parent;
		planet.transform.localPosition = Vector3.zero;
		
		return planetBase;
	}
	#endregion
	
	/// <summary>
	/// Stores and returns the turn on which the attack is free again. At turn 5 with a cooldown of
	/// 2, it gives 7. The index is 0-based.
	/// </summary>
	public int CalculateCooldown(int attack)
	{
		return attackCooldown[attack] = mTurnCounter + playerOnePlanet.GetCoolDown(attack);
	}
	
	/// <summary>
	/// Reset runs after canUse is set, so the menu is both enabled and freshly reset when the
	/// choices panel arrives.
	/// </summary>
	public void BringInChoices()
	{
		if (panelManager != null)
		{
			panelManager.BringIn("Choices");
		}
		if (nav != null)
		{
			nav.canUse = true;
			nav.Reset();
		}
	}
	
	public void BringInActions()
	{
		if (panelManager != null)
		{
			panelManager.BringIn("Buttons");
		}
		if (nav != null)
		{
			nav.canUse = false;
		}
	}
	
	
	/// <summary>
	/// Mirrors the bar values each frame, so playerHealth and bossHealth lag a DeductDamage call by
	/// up to one frame.
	/// </summary>
	void Update ()
	{
		playerHealth = playerBar.amount;
		bossHealth = bossBar.amount;
	}
	
	#region Intro States
	/// <summary>
	/// Meant to be called every frame. Each call advances the slides a step, and the fight flash
	/// and the wait only start once both sides sit exactly at their on-screen x and neither bar is
	/// animating.
	/// </summary>
	public void Intro ()
	{
		IntroSlidePlayerBar(true);
		IntroSlideBossBar(true);
		
		// The step grows each frame, so the bottom area accelerates upward until it is clamped at
		// y = 0.
		yPosBottomArea += Time.deltaTime * 0.05f;
		bottomArea.Translate(0f, yPosBottomArea, 0f);
		
		if (bottomArea.localPosition.y >= 0f)
		{
			bottomArea.localPosition = new Vector3(bottomArea.localPosition.x, 0f, bottomArea.localPosition.z);
		}
		
		IntroSlidePlayer(true);
		IntroSlideBoss(true);
		
		if (PlayerOnScreen() && BossOnScreen())
		{
			if (EitherBarAnimating())
			{
				return;
			}
			
			mBase.StartCoroutine(mBase.FlashFight());
			// wait 0.8 secs
			mBase.Wait (0.8f, BattleBase.BattleState.PlayerTurn);
		}
	}
	
	/// <summary>
	/// Translate uses the transform's own axes, while the end check uses localPosition. On arrival
	/// the position is snapped to the constant and the speed reset, so the next slide starts from
	/// rest.
	/// </summary>
	public void IntroSlidePlayer(bool slideIn)
	{
		if( slideIn )
		{
			xPosPlayer += Time.deltaTime * 0.05f;
			player.Translate(xPosPlayer, 0f, 0f);
			
			if (player.localPosition.x >= PLAYER_ON_SCREEN)
			{
				player.localPosition = new Vector3(PLAYER_ON_SCREEN, player.localPosition.y, player.localPosition.z);
				xPosPlayer = 0f;
			}
		}
		else
		{
			xPosPlayer -= Time.deltaTime * 0.05f;
			player.Translate(xPosPlayer, 0f, 0f);
			
			if (player.localPosition.x <= PLAYER_OFF_SCREEN)
			{
				player.localPosition = new Vector3(PLAYER_OFF_SCREEN, player.localPosition.y, player.localPosition.z);
				xPosPlayer = 0f;
			}
		}
	}
	
	/// <summary>
	/// The boss mirrors the player: it slides in toward smaller x, stops at 10, and leaves toward
	/// 22.
	/// </summary>
	public void IntroSlideBoss(bool slideIn)
	{
		if( slideIn )
		{
			xPosBoss -= Time.deltaTime * 0.05f;
			boss.Translate(xPosBoss, 0f, 0f);
			
			if (boss.localPosition.x <= BOSS_ON_SCREEN)
			{
				boss.localPosition = new Vector3(BOSS_ON_SCREEN, boss.localPosition.y, boss.localPosition.z);
				xPosBoss = 0f;
			}
		}
		else
		{
			xPosBoss += Time.deltaTime * 0.05f;
			boss.Translate(xPosBoss, 0f, 0f);
			
			if (boss.localPosition.x >= BOSS_OFF_SCREEN)
			{
				boss.localPosition = new Vector3(BOSS_OFF_SCREEN, boss.localPosition.y, boss.localPosition.z);
				xPosBoss = 0f;
			}
		}
	}
	
	#region Health Bar Slides
	/// <summary>
	/// On screen the player bar rests at x 8.75 and off screen at 18. The boss bar mirrors this at
	/// -8.75 and -18.
	/// </summary>
	public void IntroSlidePlayerBar(bool slideIn)
	{
		if( slideIn )
		{
			xPosPlayerBar -= Time.deltaTime * 0.06f;
			playerBar.transform.Translate(xPosPlayerBar, 0f, 0f);
			
			if (playerBar.transform.localPosition.x <= 8.75f)
			{
				playerBar.transform.localPosition = new Vector3(8.75f, playerBar.transform.localPosition.y, playerBar.transform.localPosition.z);
				xPosPlayerBar = 0f;
			}
		}
		else
		{
			xPosPlayerBar += Time.deltaTime * 0.06f;
			playerBar.transform.Translate(xPosPlayerBar, 0f, 0f);
			
			if (playerBar.transform.localPosition.x >= 18f)
			{
				playerBar.transform.localPosition = new Vector3(18f, playerBar.transform.localPosition.y, playerBar.transform.localPosition.z);
				xPosPlayerBar = 0f;
			}
		}
	}
	
	public void IntroSlideBossBar(bool slideIn)
	{
		if( slideIn )
		{
			xPosBossBar += Time.deltaTime * 0.06f;
			bossBar.transform.Translate(xPosBossBar, 0f, 0f);
			
			if (bossBar.transform.localPosition.x >= -8.75f)
			{
				bossBar.transform.localPosition = new Vector3(-8.75f, bossBar.transform.localPosition.y, bossBar.transform.localPosition.z);
				xPosBossBar = 0f;
			}
		}
		else
		{
			xPosBossBar -= Time.deltaTime * 0.06f;
			bossBar.transform.Translate(xPosBossBar, 0f, 0f);
			
			if (bossBar.transform.localPosition.x <= -18f)
			{
				bossBar.transform.localPosition = new Vector3(-18f, bossBar.transform.localPosition.y, bossBar.transform.localPosition.z);
				xPosBossBar = 0f;
			}
		}
	}
	#endregion
	#endregion	

	
	#region Player Attack Stuff
	/// <summary>
	/// attack is 1-based (1 to 4), and each array here is read with attack - 1. A charge attack
	/// takes two calls. The first only marks it charging, stores its 1-based number in
	/// chargeAttackIndex and spends a turn. A later call skips that branch because attackCharging
	/// is set, and so deals the damage.
	/// </summary>
	public void PlayerAttack (int attack)
	{	
		if (attack - 1 < 0 || attack - 1 >= playerOnePlanet.attacks.Length)
		{
			Debug.LogError("Invalid attack index");
			return;
		}
		
		if (playerOnePlanet.GetAttackModifier(attack - 1, PlanetBase.ModifierType.Charge) && attackCharging[attack - 1] == false && chargeAttackIndex == 0)
		{
			attackCharging[attack - 1] = true;
			chargeAttackIndex = attack;
			IncrementTurn();
			return;
		}

		// Clears the active lasting effect once the turn counter reaches its stored end turn. For
		// example, an effect set at turn 3 that lasts 2 turns clears on a call at turn 5 or later.
		if (lastingEffectIndex > 0 && lastingEffects[lastingEffectIndex - 1] > 0 && mTurnCounter >= lastingEffects[lastingEffectIndex - 1])
		{
			lastingEffects[lastingEffectIndex - 1] = 0;
			lastingEffectIndex = 0;
		}

		attackDamage = playerOnePlanet.GetAttackDamage(attack - 1);
		
		if (playerOnePlanet.GetAttackModifier(attack - 1, PlanetBase.ModifierType.Damage))
		{
			// Modifiers stack additively: 1 plus 0.5 gives 1.5. CheckDamageModifierEnd resets the
			// value on the stored turn.
			mDamageModifier += playerOnePlanet.GetDamageModifier(attack - 1);
			stopDamageModifier = mTurnCounter + playerOnePlanet.GetDamageLastsFor(attack - 1);
		}
		
		// A lasting effect is only started when its slot is 0, so it cannot be re-armed while
		// still pending.
		if (playerOnePlanet.GetAttackModifier(attack - 1, PlanetBase.ModifierType.LastingEffect) && lastingEffects[attack - 1] == 0)
		{
			lastingEffects[attack - 1] = mTurnCounter + playerOnePlanet.GetDamageLastsFor(attack - 1);
			lastingEffectIndex = attack;
			didLastingEffect[attack - 1] = false;
		}
		
		DeductDamage(attackDamage, bossBar, reducedDamage);

		// A zero-damage attack holds the current state for 2 seconds through mBase.Wait.
		if (attackDamage == 0f)
		{
			mBase.Wait(2f, mBase.State);
		}
		
		IncrementTurn();
	}

	/// <summary>
	/// Uses the same 1-based attack number and the same damage reduction as PlayerAttack, but does
	/// not advance the turn.
	/// </summary>
	public void DoAdditionalDamage(int attack)
	{
		additionalDamage = playerOnePlanet.GetAdditionalAttackDamage(attack - 1);
		DeductDamage(additionalDamage, bossBar, reducedDamage);
		
		if (additionalDamage == 0f)
		{
			mBase.Wait(2f, mBase.State);
		}
	}
	
	/// <summary>
	/// Compares for the exact turn only, so the modifier is only reset if this runs on that turn.
	/// The reset value includes the planet type bonus, which is 0 in single player.
	/// </summary>
	public void CheckDamageModifierEnd ()
	{
		if (mTurnCounter == stopDamageModifier)
		{
			mDamageModifier = 1f + GetPlanetTypeModifier();
		}
	}

	private void IncrementTurn ()
	{
		mTurnCounter++;
		Debug.Log("Current turn counter: " + mTurnCounter);
	}
	
	/// <summary>
	/// Kept apart from attackCooldown: these values are only set and read through SetCooldown and
	/// GetCooldown, with 0-based indices 0 to 3.
	/// </summary>
	private int[] cooldowns = new int[4]; 
	public int GetCooldown (int index)
	{
		return cooldowns[index];
	}
	public void SetCooldown (int index, int amount)
	{
		cooldowns[index] = amount;
	}
	
	private int[] attackCooldown = new int[4];
	
	
	private bool[] attackUsed = new bool[4];
	public bool GetAttackUsed (int index)
	{
		return attackUsed[index];
	}
	public void SetAttackUsed (int index, bool state)
	{
		attackUsed[index] = state;
	}
	
	private bool[] attackCharging = new bool[4];
	public bool GetAttackCharging (int index)
	{
		return attackCharging[index];
	}
	public void SetAttackCharging (int index, bool state)
	{
		attackCharging[index] = state;
	}
	
	/// <summary>
	/// Holds the 1-based attack being charged, and 0 means none. PlayerAttack only starts a new
	/// charge while this is 0.
	/// </summary>
	private int mChargeAttackIndex = 0;
	public int chargeAttackIndex {
		get {
			return mChargeAttackIndex;
		}
		set {
			mChargeAttackIndex = value;
		}
	}
	
	/// <summary>
	/// Each slot holds the turn on which that attack's lasting effect ends, and 0 means inactive.
	/// </summary>
	private int[] lastingEffects = new int[4];
	public int GetLastingEffects (int index)
	{
		return lastingEffects[index];
	}
	public void SetLastingEffects (int index, int amount)
	{
		lastingEffects[index] = amount;
	}
	
	private bool[] didLastingEffect = new bool[4];
	public bool GetDidLastingEffects (int index)
	{
		return didLastingEffect[index];
	}
	public void SetDidLastingEffects (int index, bool state)
	{
		didLastingEffect[index] = state;
	}
	
	private int mLastingEffectIndex = 0;
	public int lastingEffectIndex {
		get {
			return mLastingEffectIndex;
		}
		set {
			mLastingEffectIndex = value;
		}
	}
	#endregion
	
	/// <summary>
	/// Returns true if any of the four attacks is marked charging.
	/// </summary>
	public bool CheckForChargingAttack ()
	{
		bool isCharging = false;
		for (int i = 0; i < attackCharging.Length; i++)
		{
			if (attackCharging[i])
			{
				isCharging = true;
			}
		}
		return isCharging;
	}
	
	public void CancelChargeAttacks ()
	{
		for (int i = 0; i < attackCharging.Length; i++)
		{
			attackCharging[i] = false;
		}
	}
	
	#region Type Modifiers
	/// <summary>
	/// Looks up the pairing from the boss's type against the player's type. The flag passed is true
	/// for Outer vs Inner, Inner vs Middle and Middle vs Outer, and false for the reverse pairs.
	/// Matching types leave the result at 0.
	/// </summary>
	public float GetPlanetTypeModifier ()
	{
		if (GameManager.Instance.type == GameManager.GameType.SinglePlayer)
		{
			// Not used when in single player mode
			return 0f;
		}
		
		float result = 0f;
		
		switch (playerTwoPlanet.type)
		{
			case PlanetBase.Type.Inner:
				switch (playerOnePlanet.type)
				{
					case PlanetBase.Type.Middle: // Middle vs Inner
						result = playerOnePlanet.GetPlanetTypeModifer(false);
						break;
					case PlanetBase.Type.Outer: // Outer vs Inner
						result = playerOnePlanet.GetPlanetTypeModifer(true);
						break;
				}
				break;
			case PlanetBase.Type.Middle:
				switch (playerOnePlanet.type)
				{
					case PlanetBase.Type.Inner: // Inner vs Middle
						result = playerOnePlanet.GetPlanetTypeModifer(true);
						break;
					case PlanetBase.Type.Outer: // Outer vs Middle
						result = playerOnePlanet.GetPlanetTypeModifer(false);
						break;
				}
				break;
			case PlanetBase.Type.Outer:
				switch (playerOnePlanet.type)
				{
					case PlanetBase.Type.Inner: // Inner vs Outer
						result = playerOnePlanet.GetPlanetTypeModifer(false);
						break;
					case PlanetBase.Type.Middle: // Middle vs Outer
						result = playerOnePlanet.GetPlanetTypeModifer(true);
						break;
				}
				break;
		}
		return result;
	}
	#endregion
	
	
	
	#region Health Bars
	private void DeductDamage (float damage, BarValueInterpolator bar)
	{
		DeductDamage(damage, bar, 1f);
	}
	
	/// <summary>
	/// Scales the damage by reduce and subtracts it from the bar. Any result below 0.01 is floored
	/// to 0: a bar at 0.3 hit for 0.25 with reduce 0.8 drops to 0.1, but 0.055 minus 0.05 gives
	/// 0.005, which becomes 0. Clearing bar.increase first makes the bar move down.
	/// </summary>
	private void DeductDamage (float damage, BarValueInterpolator bar, float reduce)
	{
		if (bar.increase)
		{
			bar.increase = false;
		}
		
		float oldBar = bar.amount;
		float newDamage = damage * reduce;
		float newBar = oldBar - newDamage;
		
		if (newBar < 0.01f)
		{
			newBar = 0f;
		}		

		bar.amount = newBar;
		if (bar.amount == 0f)
		{
			// The side that died is told apart only by the bar object's name, so renaming the boss
			// bar would credit its deaths to the player.
			if (bar.name == "Boss_Bar")
			{
				bossDeath = true;
			}
			else
			{
				playerDeath = true;
			}
			mBase.ChangeState(BattleBase.BattleState.Death);
		}
		Debug.Log("NewDamage: " + newDamage + "; Previous: " + oldBar + ";\nDamage: " + damage + "; Reduce: " + reduce);

	}
	#endregion

	
	#region Action messages
	/// <summary>
	/// Holds the running message timer so a newer Action call can stop it.
	/// </summary>
	private Coroutine mShowAction;
	public void Action (string text)
	{
		Action(text, 3f);
	}
	public void Action (string text, float time)
	{
		if (mShowAction != null)
			StopCoroutine(mShowAction);
		mShowAction = StartCoroutine(ShowAction(text, time));
	}
			
	/// <summary>
	/// Each call stops the previous message's timer, so only the newest message's time blanks it.
	/// </summary>
	private IEnumerator ShowAction (string text, float time)
	{
		if (actionText != null)
		{
			actionText.Text = text;
		}
		yield return new WaitForSeconds(time);
		if (actionText != null)
		{
			actionText.Text = string.Empty;
		}
	}

	#endregion
	
	#region Animations
	public void MoveForAttack (bool isPlayer)
	{
		Transform target = isPlayer? player : boss;
		
		Move(target, isPlayer, false);
	}
	
	public void ShakeFromAttack (bool isPlayer)
	{
		Transform target = isPlayer? player : boss;
		
		Move(target, isPlayer, true);
	}
	
	/// <summary>
	/// Each call starts an independent coroutine. Overlapping calls on the same transform add their
	/// offsets together, but each one still returns to where it began.
	/// </summary>
	private void Move (Transform t, bool isPlayer, bool shake)
	{
		if(t == null)
		{
			Debug.LogError("Transform is null!");
			return;
		}

		StartCoroutine(MoveIt(t, isPlayer, shake));
	}

	private IEnumerator MoveIt(Transform t, bool isPlayer, bool shake)
	{
		// The offsets -0.4, +0.8 and -0.4 cancel out, so the shake ends where it started after
		// about 0.1 seconds.
		if(shake)
		{
			// shake effect
			Vector3 shakeLeft = new Vector3(-0.4f, 0f, 0f);
			Vector3 shakeRight = new Vector3(0.8f, 0f, 0f);
			
			t.Translate(shakeLeft);
			yield return new WaitForSeconds(0.05f);
			t.Translate(shakeRight);
			yield return new WaitForSeconds(0.05f);
			t.Translate(shakeLeft);
		}
		else
		{
			Vector3 currentPosition = Vector3.zero;
			Vector3 attackPosition = Vector3.zero;
			
			// The player lunges by (2, 1) and the boss by (-2, -1). After 0.2 seconds the opposite
			// offset is applied, so the net movement is zero.
			if(isPlayer)
			{
				currentPosition = new Vector3(-2f,-1f,0f);
				attackPosition = new Vector3(2f,1f,0f);
			}
			else
			{
				currentPosition = new Vector3(2f, 1f, 0f);
				attackPosition = new Vector3(-2f,-1f,0f);
			}
			
			t.Translate(attackPosition);
			yield return new WaitForSeconds(0.2f);
			t.Translate(currentPosition);
		}
	}
	#endregion
}
