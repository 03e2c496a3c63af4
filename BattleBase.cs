/*
 * Runs a turn-based battle between two BattleController screens, where screenOne is the acting
 * side and screenTwo its opponent. DoAttack, DoLoseTurn and DoChargeAttack resolve one action,
 * show matching text on both screens and then call Wait. Wait pauses in the None state and, after
 * a delay, moves to whatever Turn returned. Turn alternates between the player's and the boss's
 * turn. Attack numbers passed in are 1-based, and every per-attack lookup subtracts one. The
 * planet-specific helpers act only when the given screen's playerOne is that planet.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Battles/BattleBase")]
public class BattleBase : MonoBehaviour
{
    /// <summary>
    /// None doubles as the paused state during Wait, so Waiting() is true, and CanUseCharge and
    /// CanDoLastingEffect refuse until the delay ends.
    /// </summary>
    public enum BattleState
    {
        None,
        Intro,
        PlayerTurn,
        BossTurn,
        Death,
        Victory,
        Restart,
        NextLevel
    }

    public BattleController battleOne = null;
    public BattleController battleTwo = null;

    public SpriteText message = null;
    public GameObject explosion = null;

    private BattleState mState = BattleState.None;
    /// <summary>
    /// The state that WaitFor applies when its delay finishes; Wait overwrites it on every call.
    /// </summary>
    private BattleState mNextState = BattleState.None;

    /// <summary>
    /// Whose turn it is; only Turn flips it.
    /// </summary>
    private bool mBossTurn = false;

    // Public Properties
    public BattleState State
    {
        get { return mState; }
        set { mState = value; }
    }

    public BattleState NextState
    {
        get { return mNextState; }
        set { mNextState = value; }
    }

    // Public Methods
    public bool Waiting() { return mState == BattleState.None; }
    public bool IsIntro() { return mState == BattleState.Intro; }
    public bool IsDeath() { return mState == BattleState.Death; }
    public bool IsVictory() { return mState == BattleState.Victory; }
    public bool IsRestart() { return mState == BattleState.Restart; }
    public bool IsNextLevel() { return mState == BattleState.NextLevel; }
    public bool IsBossTurn() { return mState == BattleState.BossTurn; }
    public bool IsPlayerTurn() { return mState == BattleState.PlayerTurn; }

    /// <summary>
    /// Flips mBossTurn and returns the state for the side now moving. Starting from false, the
    /// first call returns BossTurn and the second returns PlayerTurn. Calling it only to read the
    /// value still changes the turn.
    /// </summary>
    public BattleState Turn()
    {
        BattleState next = BattleState.None;

        if (mBossTurn)
        {
            next = BattleState.PlayerTurn;
            mBossTurn = false;
        }

        else
        {
            next = BattleState.BossTurn;
            mBossTurn = true;
        }

        return next;
    }

    public void DoAttack(BattleController screenOne, BattleController screenTwo, int attack, bool isScreenOne)
    {
        DoAttack(screenOne, screenTwo, attack, isScreenOne, 3.0f);
    }

    /// <summary>
    /// actionLength only sets how long the attack text stays up; the state change is always
    /// scheduled 3 seconds out.
    /// </summary>
    public void DoAttack(BattleController screenOne, BattleController screenTwo, int attack, bool isScreenOne, float actionLength)
    {
        if (screenOne == null || screenTwo == null)
        {
            Debug.LogError("WHAT IS WRONG WITH YOU? Why would either BattleController be null??!?!");
            return;
        }

        if (screenOne.panelManager != null)
        {
            screenOne.panelManager.Dismiss();
        }

        // An attack named "N/A" is not yet unlocked, so nothing else runs.
        if (screenOne.planetOne.GetAttackName(attack - 1) == "N/A")
        {
            screenOne.Action("You don't have this ability yet!");
            return;
        }

        // The cooldown is held as the turn number at which the attack frees up. With a cooldown of
        // 5 and turnCounter 5, it is cleared here; with turnCounter 3, the next block reports
        // "available in 2 turns".
        if (screenOne.GetAttackUsed(attack - 1) && screenOne.turnCounter >= screenOne.GetCooldown(attack - 1))
        {
            screenOne.SetCooldown(attack - 1, 0);
            screenOne.SetAttackUsed(attack - 1, false);
        }

        if (screenOne.GetAttackUsed(attack - 1))
        {
            screenOne.StopCoroutine("ShowAction");
            screenOne.Action(screenOne.planetOne.GetAttackName(attack - 1) + " is in cooldown and will be available in " + (screenOne.GetCooldown(attack - 1) - screenOne.turnCounter).ToString() + " turns.");
            return;
        }

        // The opponent's damageModifier must be copied before PlayerAttack so the reduction
        // applies to this hit.
        screenOne.reduceDamageBy = screenTwo.damageModifier;
		screenOne.PlayerAttack(attack);

        // Charge attacks get no cooldown here; DoChargeAttack sets it when the charge is released.
        // The attack is marked used only if the cooldown lands after the current turn.
        if (!screenOne.planetOne.GetAttackModifier(attack - 1, PlanetBase.ModifierType.Charge))
        {
            screenOne.SetCooldown(attack - 1, screenOne.CalculateCooldown(attack - 1));
            if (screenOne.GetCooldown(attack - 1) > screenOne.turnCounter)
            {
                screenOne.SetAttackUsed(attack - 1, true);
            }
        }

        if (screenOne.planetOne.GetAttackModifier(attack - 1, PlanetBase.ModifierType.LoseTurn))
        {
            // Sets the flag on the opponent; DoLoseTurn clears it when that side's turn is
            // skipped.
            screenTwo.loseTurn = true;
        }

        // A charge attack still charging after PlayerAttack shows the charging text and no
        // movement. Any other case shows the attack text and plays the attack animation.
        if (screenOne.planetOne.GetAttackModifier(attack - 1, PlanetBase.ModifierType.Charge) && screenOne.GetAttackCharging(attack - 1))
        {
            ShowMessage(GetChargingText(screenOne, attack - 1, true), GetChargingText(screenTwo, attack - 1, false));
        }

        else
        {
            ShowMessage(GetAttackingText(screenOne, attack - 1, true), GetAttackingText(screenTwo, attack - 1, false), actionLength);
            DoMovement(isScreenOne);
        }

        // After a boss death no Wait is scheduled, so the state stays and the turn does not flip.
        if (!screenOne.isBossDeath)
            Wait(3.0f, Turn());
    }

    /// <summary>
    /// Picks the message by whether a charge was in progress before CancelChargeAttacks clears it.
    /// The text lasts 4 seconds, but the turn changes after 3.
    /// </summary>
    public void DoLoseTurn(BattleController screenOne, BattleController screenTwo)
    {
        if (screenOne.CheckForChargingAttack())
        {
            ShowMessage(GetLostTurnText(screenOne, true, true), GetLostTurnText(screenTwo, false, true), 4.0f);
        }

        else
        {
            ShowMessage(GetLostTurnText(screenOne, true, false), GetLostTurnText(screenTwo, false, false), 4.0f);
        }

        screenOne.loseTurn = false;
        screenOne.CancelChargeAttacks();
        Wait(3.0f, Turn());
    }

    public void DoChargeAttack(BattleController screenOne, BattleController screenTwo)
    {
        // Clearing the charging flag first makes DoAttack take the normal attack branch, with
        // attack text and movement. Movement always plays as screen one's attack.
        screenOne.SetAttackCharging(screenOne.chargeAttackIndex - 1, false);
        DoAttack(screenOne, screenTwo, screenOne.chargeAttackIndex, true, 4.0f);
        // The cooldown is set here because DoAttack skips it for Charge attacks. Resetting the
        // index to 0 makes CanUseCharge return false afterwards.
        screenOne.SetCooldown(screenOne.chargeAttackIndex - 1, screenOne.CalculateCooldown(screenOne.chargeAttackIndex - 1));
        if (screenOne.GetCooldown(screenOne.chargeAttackIndex - 1) > screenOne.turnCounter)
        {
            screenOne.SetAttackUsed(screenOne.chargeAttackIndex - 1, true);
        }
        screenOne.chargeAttackIndex = 0;
    }

    /// <summary>
    /// Runs at most once per attack, through the DidLastingEffects flag. It schedules no turn
    /// change itself.
    /// </summary>
    public void DoLastingEffect(BattleController screenOne, BattleController screenTwo)
    {
        if (CanDoLastingEffect(screenOne, screenOne.lastingEffectIndex) && !screenOne.GetDidLastingEffects(screenOne.lastingEffectIndex - 1))
        {
            screenOne.SetDidLastingEffects(screenOne.lastingEffectIndex - 1, true);
            int attackIndex = screenOne.lastingEffectIndex - 1;
            screenOne.DoAdditionalDamage(screenOne.lastingEffectIndex);
            screenOne.ShakeFromAttack(false);
            screenTwo.ShakeFromAttack(true);
            ShowMessage(GetLastingEffectText(screenOne, attackIndex, true), GetLastingEffectText(screenTwo, attackIndex, false), 4.0f);
        }
    }

    /// <summary>
    /// Blinks "FIGHT!" on, off and on, then clears it about 1.4 seconds (0.2+0.2+0.2+0.8) after
    /// starting, and only then lets battleOne's navigation be used. Callers must start it as a
    /// coroutine.
    /// </summary>
    public IEnumerator FlashFight()
    {
        string fightText = "FIGHT!";
        yield return new WaitForSeconds(0.2f);
        message.Text = fightText;
        yield return new WaitForSeconds(0.2f);
        message.Text = string.Empty;
        yield return new WaitForSeconds(0.2f);
        message.Text = fightText;
        yield return new WaitForSeconds(0.8f);
        message.Text = string.Empty;

        if (battleOne.nav != null)
        {
            battleOne.nav.canUse = true;
        }
    }

    public void ShowMessage(string screenOne, string screenTwo)
    {
        ShowMessage(screenOne, screenTwo, 3.0f);
    }

    /// <summary>
    /// Stops any running ShowAction on both screens so an earlier message cannot outlast or
    /// overwrite the new one.
    /// </summary>
    public void ShowMessage(string screenOne, string screenTwo, float time)
    {
        battleOne.StopCoroutine("ShowAction");
        battleTwo.StopCoroutine("ShowAction");
        battleOne.Action(screenOne, time);
        battleTwo.Action(screenTwo, time);
    }

    public void DoMovement(bool isScreenOne)
    {
        // In single player only battleOne animates, and battleTwo is left untouched.
        bool singlePlayer = GameManager.Instance.type == GameManager.GameType.SinglePlayer;
        if (isScreenOne)
        {
            battleOne.MoveForAttack(true);
            battleOne.ShakeFromAttack(false);
            if (!singlePlayer)
            {
                battleTwo.MoveForAttack(false);
                battleTwo.ShakeFromAttack(true);
            }
        }

        else
        {
            battleOne.MoveForAttack(false);
            battleOne.ShakeFromAttack(true);
            if (!singlePlayer)
            {
                battleTwo.MoveForAttack(true);
                battleTwo.ShakeFromAttack(false);
            }
        }
    }

    // Planet methods
    public void Earth_GetAttackDamage(BattleController battle)
    {
        if (battle.playerOne == PlanetBase.Planet.Earth)
        {
            Earth earth = battle.planetOne.GetComponent<Earth>();
            if (earth != null)
            {
                earth.DoSinglePlayerAttackDamage(battleOne.playerTwo);
            }
        }
    }

    /// <summary>
    /// Sets Death directly instead of going through Wait, so the change is immediate.
    /// </summary>
    public void Saturn_SelfDestruct(BattleController battle)
    {
        if (battle.playerOne == PlanetBase.Planet.Saturn)
        {
            Saturn saturn = battle.planetOne.GetComponent<Saturn>();
            if (saturn != null)
            {
                saturn.SelfDestruct(battle.playerBar);
                ChangeState(BattleState.Death);
            }
        }
    }

    /// <summary>
    /// The new name is written to screenOne's boss label and screenTwo's player label only.
    /// </summary>
    public void Uranus_MP_ChangeName(BattleController screenOne, BattleController screenTwo)
    {
        if (screenOne.playerOne == PlanetBase.Planet.Uranus)
        {
            Uranus uranus = screenOne.planetOne.GetComponent<Uranus>();
            if (uranus != null)
            {
                string name = uranus.GetName();
                screenOne.bossName.Text = name;
                screenTwo.playerName.Text = name;
            }
        }
    }

    public void Uranus_SP_ChangeName(BattleController battle)
    {
        if (battle.playerOne == PlanetBase.Planet.Uranus)
        {
            Uranus uranus = battle.planetOne.GetComponent<Uranus>();
            if (uranus != null)
            {
                string name = uranus.GetName();
                battle.bossName.Text = name;
            }
        }
    }

    public void Pluto_Declassify(BattleController battle, BarValueInterpolator bar)
    {
        if (battle.playerOne == PlanetBase.Planet.Pluto)
        {
            Pluto pluto = battle.planetOne.GetComponent<Pluto>();
            if (pluto != null)
            {
                pluto.Declassify(bar);
            }
        }
    }

    /// <summary>
    /// Returns without effect unless both planets exist. The explosion spawns at the boss or player
    /// transform, the matching planet object is destroyed, and the explosion is parented under this
    /// object.
    /// </summary>
    public void ExplodePlanet(BattleController battle, bool isBoss)
    {
        if (battle.planetOne == null || battle.planetTwo == null)
        {
            return;
        }

        Vector3 position = Vector3.zero;
        Quaternion rotation = Quaternion.identity;
        GameObject planetObject = null;
        if (isBoss)
        {
            planetObject = battle.planetTwo.gameObject;
            position = battle.boss.transform.position;
            rotation = battle.boss.transform.rotation;
        }

        else
        {
            planetObject = battle.planetOne.gameObject;
            position = battle.player.transform.position;
            rotation = battle.player.transform.rotation;
        }

        GameObject explosionObject = Instantiate(explosion, position, rotation) as GameObject;
        Destroy(planetObject);
        explosionObject.transform.parent = this.transform;
    }

    // Utility methods
    public bool CanUseCharge(BattleController screen, int attack)
    {
        if (attack == 0 || Waiting())
        {
            return false;
        }

        return screen.planetOne.GetAttackModifier(attack - 1, PlanetBase.ModifierType.Charge) && screen.GetAttackCharging(attack - 1);
    }

    /// <summary>
    /// GetLastingEffects holds the last turn the effect applies, with 0 meaning none. A value of 6
    /// allows the effect while turnCounter is 6 or less.
    /// </summary>
    public bool CanDoLastingEffect(BattleController screen, int attack)
    {
        if (attack == 0 || Waiting())
        {
            return false;
        }

        return screen.GetLastingEffects(attack - 1) != 0 &&
                screen.turnCounter <= screen.GetLastingEffects(attack - 1);
    }

    /// <summary>
    /// attack here is already 0-based. player true reads playerName and planetOne; false reads
    /// bossName and planetTwo.
    /// </summary>
    public string GetAttackingText(BattleController screen, int attack, bool player)
    {
        string returnValue = string.Empty;
        if (player)
        {
            returnValue = screen.playerName.Text + " used " + screen.planetOne.GetAttackName(attack);
        }

        else
        {
            returnValue = screen.bossName.Text + " used " + screen.planetTwo.GetAttackName(attack);
        }

        return returnValue;
    }

    public string GetChargingText(BattleController screen, int attack, bool player)
    {
        string returnValue = string.Empty;
        if (player)
        {
            returnValue = screen.playerName.Text + " is charging " + screen.planetOne.GetAttackName(attack);
        }

        else
        {
            returnValue = screen.bossName.Text + " is charging " + screen.planetTwo.GetAttackName(attack);
        }

        return returnValue;
    }

    public string GetLostTurnText(BattleController screen, bool player, bool wasCharging)
    {
        string returnValue = string.Empty;
        if (player)
        {
            if (wasCharging)
            {
                returnValue = screen.playerName.Text + " lost a turn due to confusion and stopped charging their attack!";
            }

            else
            {
                returnValue = screen.playerName.Text + " lost a turn due to confusion!";
            }
        }

        else
        {
            if (wasCharging)
            {
                returnValue = screen.bossName.Text + " lost a turn due to confusion and stopped charging their attack!";
            }

            else
            {
                returnValue = screen.bossName.Text + " lost a turn due to confusion!";
            }
        }

        return returnValue;
    }

    /// <summary>
    /// The names are swapped relative to the other text helpers: for the player side, the boss is
    /// named as the one taking damage.
    /// </summary>
    public string GetLastingEffectText(BattleController screen, int attack, bool player)
    {
        string returnValue = string.Empty;
        if (player)
        {
            returnValue = screen.bossName.Text + " took additional damage from " + screen.planetOne.GetAttackName(attack);
        }

        else
        {
            returnValue = screen.playerName.Text + " took additional damage from " + screen.planetTwo.GetAttackName(attack);
        }

        return returnValue;
    }

    /// <summary>
    /// Stores the next state before entering None, then starts WaitFor by string name.
    /// </summary>
    public void Wait(float seconds, BattleState next)
    {
        mNextState = next;
        ChangeState(BattleState.None);
        StartCoroutine("WaitFor", seconds);
    }

    /// <summary>
    /// Reads mNextState when the delay ends, so a later Wait call changes which state is applied.
    /// </summary>
    private IEnumerator WaitFor(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        ChangeState(mNextState);
    }

    /// <summary>
    /// Every state change made through this method is logged.
    /// </summary>
    public void ChangeState(BattleState newState)
    {
        mState = newState;
        Debug.Log("New State: " + newState.ToString());
    }
}
