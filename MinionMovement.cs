/*
 * Moves a minion each frame by writing its local position directly, zeroing the rigidbody velocity
 * so physics adds no motion. SetIsIntro or SetIsBattle chooses between an intro slide and one of
 * three battle patterns, and nothing moves until one of them is called. Battle patterns step 5
 * units per frame inside the public bounds, and every step is skipped while
 * GameManager.Instance.pause is set.
 */
using UnityEngine;

[AddComponentMenu("Shooting/MinionMovement")]
public class MinionMovement : MonoBehaviour
{
	
	public float xMin = -360;
	public float xMax = 360f;
	public float yMin = -400;
	public float yMax = 400f;
	
	private float moveByX = 5f;
	private float moveByY = 5f;

	private float moveX;
	private float moveY;

	private bool bIsDoneIntro;

	private enum MovementState
	{
		None,
		Intro,
		Battle
	}
	private MovementState mMovementState;

	private enum MinionBattleState
	{
		UpDown,
		SideSide,
		UpSideDownSide,

		Max
	}
	private MinionBattleState mBattleState;

	/// <summary>
	/// Max counts the three real patterns, so a caller can draw a value from 0 to 2 and pass it to
	/// SetRandomBattleState.
	/// </summary>
	public int MaxBattleStates()
	{
		return (int)MinionBattleState.Max;
	}
	public int CurrentState()
	{
		return (int)mBattleState;
	}
	
	public bool IsDoneIntro
	{
		get { return bIsDoneIntro; }
	}
	
	void Start ()
	{
		moveX = transform.localPosition.x;
		moveY = transform.localPosition.y;
		
		rigidbody.freezeRotation = true;

		//Default
		SetIsUpDown();
	}
	
	public void SetIsIntro ()
	{
		mMovementState = MovementState.Intro;
	}

	public void SetIsBattle ()
	{
		mMovementState = MovementState.Battle;
	}

	public void SetIsUpDown()
	{
		ChangeBattleState (MinionBattleState.UpDown);
	}

	public void SetIsSideSide()
	{
		ChangeBattleState (MinionBattleState.SideSide);
	}

	public void SetIsUpSideDownSide()
	{
		ChangeBattleState (MinionBattleState.UpSideDownSide);
	}

	public void SetRandomBattleState(int random)
	{
		// The int is cast without a check, so Max or any higher value matches no case in Battle
		// and the minion holds still.
		ChangeBattleState ((MinionBattleState)random);
	}

	void Update ()
	{
		rigidbody.velocity = Vector3.zero;
	
		switch (mMovementState)
		{
		case MovementState.None:
			break;
		case MovementState.Intro:
			Intro();
			break;
		case MovementState.Battle:
			Battle();
			break;
		}
	}
	
	private void Intro()
	{
		if (GameManager.Instance.pause)
		{	
			return;
		}
		
		moveX = transform.localPosition.x;
		
		// While x is at or beyond xMax, the minion slides left 5 per frame. For example, x goes
		// 370, 365, 360, 355, and at 355 the intro is marked done.
		if (moveX >= xMax)
		{
			moveX -= moveByX;
		}
		else
		{
			bIsDoneIntro = true;
		}
		
		this.gameObject.transform.localPosition = new Vector3(moveX, moveY, 0.0f);
	}
	
	private void Battle()
	{
		if (GameManager.Instance.pause)
		{	
			return;
		}

		switch (mBattleState)
		{
		case MinionBattleState.UpDown:
			UpDown ();
			break;
		case MinionBattleState.SideSide:
			SideSide ();
			break;
		case MinionBattleState.UpSideDownSide:
			UpSideDownSide ();
			break;
		}
		
		this.gameObject.transform.localPosition = new Vector3 (moveX, moveY, 0.0f);
	}

	private void UpDown ()
	{		
		// x creeps right until it clamps at xMax, while y reverses direction at yMin and yMax.
		if (moveX < xMax)
		{
			moveByX = 5;
			moveX += moveByX;
		}
		else
		{
			moveX = xMax;
		}

		moveY = transform.localPosition.y;
		
		if (moveY <= yMin)
		{
			moveByY = 5f;
		}
		if (moveY >= yMax)
		{
			moveByY = -5f;
		}
		
		moveY += moveByY;
	}

	private void SideSide ()
	{
		// Once y is within 15 of the centre it snaps to 0. Otherwise it steps 5 toward the centre
		// while x bounces between xMin and xMax.
		if (moveY >= -15 && moveY <= 15)
		{
			moveY = 0;
		}
		else
		{
			if (moveY <= -15)
			{
				moveByY = 5f;
			}
			if (moveY >= 15)
			{
				moveByY = -5f;
			}
			
			moveY += moveByY;
		}



		moveX = transform.localPosition.x;

		if (moveX <= xMin)
		{
			moveByX = 5f;
		}
		if (moveX >= xMax)
		{
			moveByX = -5f;
		}
		
		moveX += moveByX;
	}

	private void UpSideDownSide ()
	{
		moveX = transform.localPosition.x;
		moveY = transform.localPosition.y;

		// Both axes bounce at once, so the minion moves diagonally and reflects off each bound.
		if (moveX <= xMin)
		{
			moveByX = 5f;
		}
		if (moveX >= xMax)
		{
			moveByX = -5f;
		}
		
		if (moveY <= yMin)
		{
			moveByY = 5f;
		}
		if (moveY >= yMax)
		{
			moveByY = -5f;
		}
		
		moveX += moveByX;
		moveY += moveByY;
	}

	void ChangeBattleState (MinionBattleState next)
	{
		mBattleState = next;
		Debug.Log ("New BattleState: " + next.ToString());	
	}
}
