/*
 * Drives a minion through an intro and a battle: it waits for its movement and then its HUD to
 * finish their intros, then each frame keeps both in battle mode and lets the projectile fire,
 * choosing a random movement and projectile pattern every five seconds.
 */
using UnityEngine;

[AddComponentMenu("Shooting/MinonController")]
public class MinionController : MonoBehaviour 
{
	enum MinionState
	{
		None,
		Intro,
		Battle
	};
	
	enum MinionProjectileState
	{
		Forward,
		Spin,
		Max
	};
	
	public MinionMovement movement;
	public EnemyBlowup enemyBlowup;
	public ShootProjectile projectile;	
	public MinionHUD hud;
	MinionState mMinionState = MinionState.None;
	bool bIsDoneIntro = false;
	
	MinionProjectileState mProjectileState = MinionProjectileState.Forward;
	float changeTime = 0;
	float waitTime = 5f;
	float fRotationSpeed = 100f;
	Vector3 vOriginalProjectile = Vector3.zero;
	
	public int MaxProjectileState()
	{
		return ((int)MinionProjectileState.Max);
	}
	
	public int CurrentProjectileState()
	{
		return ((int)mProjectileState);
	}
	
	public bool IsDoneIntro 
	{
		get 
		{
			return bIsDoneIntro;
		}
	}
	
	void Start()
	{
		// The starting local position is stored before any spin so ResetProjectile can snap back
		// to it.
		vOriginalProjectile = projectile.transform.localPosition;
		ChangeProjectileState(MinionProjectileState.Forward);
	}
	
	void Update () 
	{	
		// The intro starts only once a HUD is assigned and movement has not finished its own
		// intro.
		if (mMinionState == MinionState.None && hud != null)
		{
			if (movement.IsDoneIntro == false)
			{
				mMinionState = MinionState.Intro;
			}
		}
		
		switch(mMinionState)
		{
		case MinionState.None:
			break;
		case MinionState.Intro:
			Intro();
			break;
		case MinionState.Battle:
			Battle();
			break;
		}
	}
	
	void Intro()
	{
		movement.SetIsIntro();
		if (movement.IsDoneIntro == true)
		{
			hud.SetIsIntro();
			if (hud.IsDoneIntro == true)
			{
				bIsDoneIntro = true;
				mMinionState = MinionState.Battle;
			}
		}
	}
	
	void Battle()
	{
		hud.SetIsBattle();
		movement.SetIsBattle();
		projectile.canShoot = true;
		
		// changeTime starts at 0, so the first battle frame picks a behaviour at once.
		if (Time.time >= changeTime)
		{
			RandomBehaviour();
			changeTime = Time.time + waitTime;
		}
		
		switch(mProjectileState)
		{
		case MinionProjectileState.Forward:
			ResetProjectile();
			break;
		case MinionProjectileState.Spin:
			SpinProjectile();
			break;
		}
	}
	
	void ChangeProjectileState(MinionProjectileState next)
	{
		mProjectileState = next;
		Debug.Log("New ProjectileState: " + next.ToString());
	}
	
	void SpinProjectile()
	{
		projectile.transform.RotateAround(transform.position, Vector3.forward, fRotationSpeed * Time.deltaTime);
	}
	
	void ResetProjectile()
	{
		// Euler z runs 0..360, so a spun projectile keeps turning forward at four times the spin
		// speed until it wraps past 360 to 25 or less, then snaps back.
		if (projectile.transform.localEulerAngles.z > 25f)
		{
			projectile.transform.RotateAround(transform.position, Vector3.forward, (fRotationSpeed * 4f) * Time.deltaTime);
		}
		else 
		{
			projectile.transform.localPosition = vOriginalProjectile;
			projectile.transform.localEulerAngles = Vector3.zero;
		}
	}
	
	void RandomBehaviour()
	{
		int next = this.movement.MaxBattleStates() - 1;
		// If MaxBattleStates returned 3, next is 2 and random is 0..7: 0..2 choose up-down, 3..5
		// up-side-down-side, 6..7 side-side.
		int random = UnityEngine.Random.Range(0, next * 4);
		
		if (random <= next)
		{
			movement.SetIsUpDown();
			ChangeProjectileState(MinionProjectileState.Forward);
		}
		else if (random > next && random < (next + next * next))
		{
			movement.SetIsUpSideDownSide();
			ChangeProjectileState(MinionProjectileState.Spin);
		}
		else 
		{
			movement.SetIsSideSide();
			ChangeProjectileState(MinionProjectileState.Spin);
		}
	}
}
