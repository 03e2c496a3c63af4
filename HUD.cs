/*
 * Moves the HUD bar and feeds the health bar, driven by a state set from outside. Intro slides
 * mover down to y 9.25 and End slides it up to y 10.6, each raising its done flag on arrival.
 * Shoot shows the player's population share every frame, and None does nothing.
 */
using UnityEngine;

[AddComponentMenu("UI/HUD")]
public class HUD : MonoBehaviour
{
	public Transform mover;
	public PlayerController player;
	public BarValueInterpolator healthBar;
	public float population;
	public int populationEarth;
	public bool outro;

	private enum BarState
	{
		None = 0,
		Intro,
		Shoot,
		End
	}
	private BarState mBarState = BarState.None;
	
	private float xPos, yPos;
	private float speed;
	private bool bIsDoneIntro = false;
	private bool bIsDoneEnd = false;

	public bool IsDoneIntro { get { return bIsDoneIntro; } }
	public bool IsDoneEnd { get { return bIsDoneEnd; } }
	
	private void Awake()
	{
		// Without an assigned player, the PlayerController on the object named Earth is used.
		if (player == null)
		{
			player = GameObject.Find("Earth")
				.GetComponent<PlayerController>();
		}
	}
	
	private void Start ()
	{
		// x is kept from the starting position; Intro and End move only y and fix z at -4.
		xPos = mover.transform.localPosition.x;
		yPos = mover.transform.localPosition.y;
	}

	public void SetIsNone()
	{
		mBarState = BarState.None;
	}

	public void SetIsIntro()
	{
		mBarState = BarState.Intro;
		// Speed is per frame, not per second: at 0.05, a move of one unit takes 20 frames.
		speed = 0.05f;
	}

	public void SetIsShoot()
	{
		mBarState = BarState.Shoot;
	}

	public void SetIsEnd()
	{
		mBarState = BarState.End;
		speed = 0.05f;
	}

	private void Update()
	{
		switch(mBarState)
		{
		case BarState.None:
			break;
		case BarState.Intro:
			Intro();
			break;
		case BarState.Shoot:
			Shoot();
			break;
		case BarState.End:
			End();
			break;
		}
	}

	private void Intro()
	{
		yPos = mover.localPosition.y;
		yPos -= speed;
		
		if (yPos <= 9.25f)
		{
			speed = 0f;
			yPos = 9.25f;
			bIsDoneIntro = true;
		}
		mover.localPosition = new Vector3(xPos, yPos, -4f);
	}

	private void Shoot()
	{
		populationEarth = player.PlayerHealth.population;
		// Population as a fraction: 150 of 200 gives 0.75. The float casts keep integer division
		// from giving 0.
		population = (float)populationEarth / (float)player.PlayerHealth.maxPopulation;
		healthBar.increase = player.PlayerHealth.regenHealth;
		healthBar.amount = population;
		GameManager.Instance.playerHealthFromShoot = healthBar.amount;
	}
	
	private void End()
	{
		yPos = mover.localPosition.y;
		yPos += speed;
		
		if (yPos >= 10.6f)
		{
			speed = 0f;
			yPos = 10.6f;
			bIsDoneEnd = true;
		}
		mover.localPosition = new Vector3(xPos, yPos, -4f);
	}
}
