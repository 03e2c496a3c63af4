using UnityEngine;

/// <summary>
/// The minion's gun. While canShoot is set and the game isn't paused, a copy of the projectile
/// leaves the gun along its facing every interval seconds.
/// </summary>
[AddComponentMenu("Shooting/ShootProjectile")]
public class ShootProjectile : MonoBehaviour
{
	public GameObject projectile;
	public float interval = 1f;
	public float speed = 400f;
	public bool canShoot;

	float timer;

	void Update()
	{
		if (!canShoot || GameManager.Instance.pause)
		{
			return;
		}

		timer += Time.deltaTime;
		if (timer >= interval)
		{
			timer = 0f;
			GameObject shot = Instantiate(projectile, transform.position, transform.rotation) as GameObject;
			// The gun faces left, toward the Earth, along its own x axis.
			shot.GetComponent<Rigidbody>().velocity = transform.rotation * new Vector3(-speed, 0f, 0f);
		}
	}
}
