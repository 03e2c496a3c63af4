using UnityEngine;

/// <summary>
/// The Earth's population. Each enemy that hits the Earth costs one, never below 0.
/// </summary>
[AddComponentMenu("Shooting/PlayerHealth")]
public class PlayerHealth : MonoBehaviour
{
	public int population;
	public int maxPopulation;
	public bool regenHealth;

	void OnCollisionEnter(Collision hit)
	{
		if (hit.collider.GetComponent<EnemyBlowup>() != null && population > 0)
		{
			population--;
		}
	}
}
