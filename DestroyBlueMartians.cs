using UnityEngine;

[AddComponentMenu("Shooting/DestroyBlueMartians")]
public class DestroyBlueMartians : MonoBehaviour 
{
	//These are cloned martians and need reference for self-destruction
		public GameObject martianOne;
		public GameObject martianTwo;
	
	//Just checks for gameobject positions and destroys itself if both referenced martians are destroyed
	void Update ()
	{
		if (GameManager.Instance.pause)
		{
			return;
		}
		
		// Destroys this object when it passes x = -875 or when both clones are gone. It stays
		// frozen while the game is paused.
		if (gameObject.transform.position.x < -875f || (martianOne == null && martianTwo == null))
		{
			Destroy(gameObject);
		}
	}
}
