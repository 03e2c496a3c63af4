using UnityEngine;
using System.Collections;

[AddComponentMenu("Shooting/DestroyAfterTime")]
public class DestroyAfterTime : MonoBehaviour 
{
	/// <summary>
	/// The lifetime in seconds.
	/// </summary>
	float lifetime = 4f;
	
	//Starts coroutine to self destruct..
	void Start()
	{
		StartCoroutine(TimeToDestroy());	
	}
	
	//Destroys object after 4 seconds
	IEnumerator TimeToDestroy()
	{
		yield return new WaitForSeconds(lifetime);
		Destroy(gameObject);
	}
}
