/*
 * Gives an enemy spin, off-screen cleanup and hit points; hits from Earth, player projectiles or
 * the moon cost health scaled by projectile stage, and at zero it explodes, may drop an item and
 * destroys itself. The Shoot object, found lazily, serves as parent for the enemy and its
 * explosion and supplies projectile upgrades for drops.
 */
using UnityEngine;

[AddComponentMenu("Shooting/EnemyBlowup")]
public class EnemyBlowup : MonoBehaviour 
{
	float zrot;
	public GameObject explosion;
	public int health;
	public bool dontRotate;
	public bool destroyOnContact;
	public BoomType changeHealth = BoomType.Max;
	Transform parent;
	PlayerProjectileUpgrades pUpgrades;
	
	public enum BoomType
	{
		Comet,
		Moon,
		Max
	};
	
	void Start()
	{
		zrot = Random.Range(0f, 10f);
		
		// Comet forces 2 health and Moon forces 3; Max keeps the value set in the inspector.
		if (changeHealth == BoomType.Comet)
		{
			health = 2;
		}
		else if (changeHealth == BoomType.Moon)
		{
			health = 3;
		}

	}
	
	//Destroys itself when off screen
	void Update () 
	{
		if (parent == null)
		{
			GameObject shoot = GameObject.Find("Shoot");
			if (shoot != null)
			{
				parent = shoot.transform;
				pUpgrades = shoot.GetComponent<PlayerProjectileUpgrades>();
			}
		}
		else
		{
			// Reparenting runs every frame, even while paused, because it comes before the pause
			// check.
			gameObject.transform.parent = parent;
		}
		
		if (GameManager.Instance.pause)
		{
			return;
		}
		
		if (gameObject.transform.position.x < -875f)
		{
			Destroy(gameObject);
		}
		
		if (!dontRotate)
		{
			//Adds some rotation so they are more interesting
			gameObject.transform.Rotate(new Vector3(0f, 0f, zrot));
		}
	}
	
	//Does different things when hit based on object meta
	void OnCollisionEnter(Collision hit)
	{
		if (hit.collider.tag == "Earth")
		{
			DoCollisionCheck(1);
		}
		
		if (hit.collider.tag == "Projectile_Stage1")
		{
			DoCollisionCheck(1);
		}
		
		if (hit.collider.tag == "Projectile_Stage2")
		{
			DoCollisionCheck(2);
		}
		
		if (hit.collider.tag == "Projectile_Stage3")
		{
			DoCollisionCheck(3);
		}
	}
	
	void OnTriggerEnter(Collider hit)
	{
		if (hit.tag == "MOON")
		{
			DoCollisionCheck(1);
		}
	}
	
	void DoCollisionCheck(int healthMod)
	{
		GameObject explode = null;
		// A Moon with 3 health hit by a stage-2 projectile drops to 1; a later stage-1 hit takes
		// it to 0 and blows it up.
		int damageToDo = 1 * healthMod;
		
		//A one trick pony - destroy self upon touching earth or our projectile..
		if (destroyOnContact)
		{
			CheckDropItem();
			explode = Instantiate(explosion, transform.position, transform.rotation) as GameObject;
			explode.transform.parent = parent;
			Destroy(gameObject);
		}
		else 
		{
			//Take damage and check if health > 0, destory self if not!
			health -= damageToDo;
			if (health <= 0)
			{
				CheckDropItem();
				explode = Instantiate(explosion, transform.position, transform.rotation) as GameObject;
				explode.transform.parent = parent;
				Destroy(gameObject);
			}
		}
	}
	
	void CheckDropItem()
	{
		// Rolls 0..49: 26..49 (24 of 50) try ItemManager.SpawnItem; otherwise a projectile
		// collectible spawns if upgrades were found.
		int val = Random.Range(0, 50);
		if (val > 25)
		{
		 	ItemManager.Instance.SpawnItem(transform);
		}
		else if (pUpgrades != null)
		{
			rigidbody.velocity = Vector3.zero;
			pUpgrades.SpawnProjectileCollectible(transform.localPosition);
		}
	}
}
