using UnityEngine;

/// <summary>
/// On the shoot stage's "Shoot" object: drops a projectile upgrade where an enemy was.
/// </summary>
[AddComponentMenu("Shooting/PlayerProjectileUpgrades")]
public class PlayerProjectileUpgrades : MonoBehaviour
{
	public GameObject collectible;

	public void SpawnProjectileCollectible(Vector3 localPosition)
	{
		GameObject spawn = Instantiate(collectible) as GameObject;
		spawn.transform.parent = transform;
		spawn.transform.localPosition = localPosition;
	}
}
