/*
 * Removes a projectile once its local position leaves fixed bounds, or when it collides with
 * anything other than its own side, judged by this object's name and the other collider's tag.
 */
using UnityEngine;

[AddComponentMenu("Shooting/DestroyProjectile")]
public class DestroyProjectile : MonoBehaviour 
{
	public enum MovementType
	{
		Normal,
		TweenPath,
	};
	
	public MovementType movementType;

	//Default destruction for individual and shot projectiles
	void Update () 
	{
		// Only Normal movement checks the right edge; TweenPath projectiles skip it, while the
		// left, top and bottom limits apply to both.
		if (movementType == MovementType.Normal)
		{
			if (gameObject.transform.localPosition.x > 780f)
			{
				Destroy(gameObject);
			}
		}
		
		if (gameObject.transform.localPosition.x < -800f)
		{
			Destroy(gameObject);
		}
		
		if (gameObject.transform.localPosition.y > 900f)
		{
			Destroy(gameObject);
		}
		
		if (gameObject.transform.localPosition.y < -900f)
		{
			Destroy(gameObject);
		}
	}
	
	//This destroys our projectiles if they hit an enemy or something else
	void OnCollisionEnter(Collision hit)
	{
		if (gameObject.name.Contains("martian"))
		{
			if (hit.collider.tag != "martians" && hit.collider.tag != "martianblast")
			{
				Destroy(gameObject);
			}
		} 
		else if (gameObject.name.Contains("minion"))
		{
			if (hit.collider.tag != "minion1" && hit.collider.tag != "minion2")
			{
				Destroy(gameObject);
			}
		}
		else 
		{
			Destroy(gameObject);
		}
	}
}
