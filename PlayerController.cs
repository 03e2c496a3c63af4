using UnityEngine;

/// <summary>
/// The shoot stage's Earth. HUD finds it on the object named "Earth" and reads its health.
/// </summary>
[AddComponentMenu("Shooting/PlayerController")]
public class PlayerController : MonoBehaviour
{
	public PlayerHealth PlayerHealth
	{
		get { return GetComponent<PlayerHealth>(); }
	}
}
