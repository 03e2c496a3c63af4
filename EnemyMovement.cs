/*
 * Moves an enemy once Begin has set its speed and path: asteroids slide left at a fixed step while
 * keeping their current height, toxic enemies fly straight toward where Earth stood at Begin, and
 * tween-path enemies slide left faster, only after Begin. All movement runs in FixedUpdate and
 * halts while paused.
 */
using UnityEngine;

[AddComponentMenu("Shooting/EnemyMovement")]
public class EnemyMovement : MonoBehaviour 
{
	public enum MovementType
	{
		Normal,
		TweenPath,
	};
	
	public enum EnemyType
	{
		Asteroid,
		Toxic,
	};
	
	public MovementType movementType;
	public EnemyType enemyType;
	public bool noSpin;
	bool canGo = false;
	float movementx;
	float posy;
	float speed;
	Vector3 position = Vector3.zero;
	Vector3 ship = Vector3.zero;
	Vector3 direction = Vector3.zero;
	
	//Basic enemy move, different depending on what type, set-able in the editor
	public void Begin()
	{
		switch (enemyType)
		{
		case EnemyType.Asteroid:
			movementx = gameObject.transform.position.x;
			posy = gameObject.transform.position.y;
			// Speed is in units per second; times 0.02 per fixed step, a speed of 300 moves 6
			// units a step.
			speed = Random.Range(250f, 400f);
			break;
		case EnemyType.Toxic:
			movementx = gameObject.transform.position.x;
			speed = Random.Range(250f, 400f);
			position = gameObject.transform.position;
			GameObject earth = GameObject.Find("Earth");
			if (earth != null)
			{
				ship = earth.transform.position;
			}
			else 
			{
				ship = Vector3.zero;
			}
			
			// The heading is fixed at Begin; if no object named Earth exists the target is the
			// world origin.
			direction = (ship - position);
		    direction.Normalize();
			direction *= (speed * 0.02f);
			break;
		}
		
		if (movementType == MovementType.TweenPath)
		{
			canGo = true;
			speed *= 5f;	
		}
		
	}
	
	void FixedUpdate()
	{
		if (GameManager.Instance.pause)
		{
			return;
		}
		
		if (movementType == MovementType.Normal)
		{
			switch (enemyType)
			{
			case EnemyType.Asteroid:
				posy = gameObject.transform.position.y;
				movementx -= speed * 0.02f;
				position = new Vector3(movementx, posy, 0.0f);
				gameObject.transform.position = position;
				
				if (noSpin)
				{
					rigidbody.freezeRotation = true;
				}
				break;
			case EnemyType.Toxic:
				position += direction;
				gameObject.transform.position = position;
				break;
			}
		}
		else 
		{
			// Velocity is cleared each step so physics cannot push a tween-path enemy; with speed
			// 300 times 5 it moves 30 units a step.
			rigidbody.velocity = Vector3.zero;
			if (!canGo)
			{
				return;
			}
			
			//Keep going along the x while keeping the current y
			posy = gameObject.transform.position.y;
			movementx -= speed * 0.02f;
			position = new Vector3(movementx, posy, 0.0f);
			gameObject.transform.position = position;
			
			if (noSpin)
			{
				rigidbody.freezeRotation = true;
			}
		}
	}
}
