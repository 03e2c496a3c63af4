/*
 * Slowly spins the attached camera about its Z axis by 0.005 degrees per frame, so the speed
 * depends on the frame rate.
 */
using UnityEngine;

[AddComponentMenu("UI/BGCameraController")]
public class BGCameraController : MonoBehaviour {

	private Camera bgCamera;
	private float rotationZ;

	void Awake() {
		bgCamera = gameObject.GetComponent<Camera>();
	}

	void Update() {
		if(bgCamera != null) {
			rotationZ += 0.005f;
			bgCamera.transform.localEulerAngles = new Vector3(0, 0, rotationZ);
		}
	}
}
