/*
 * On start, this object's camera becomes GMBase's background camera only if none is registered and
 * the object is named BG_Camera; if still none is registered, this camera clears to the skybox.
 */
using UnityEngine;

[AddComponentMenu("Utils/BGCameraHandler")]
public class BGCameraHandler : MonoBehaviour 
{

    private Camera bgCamera;


	// Use this for initialization
	void Start ()
    {
        bgCamera = gameObject.GetComponent<Camera>();

        if (bgCamera != null)
        {
            if (GMBase.InstanceBase.bgCamera == null && bgCamera.gameObject.name == "BG_Camera")
            {
                GMBase.InstanceBase.bgCamera = bgCamera;
            }
        }

        if (GMBase.InstanceBase.bgCamera == null && bgCamera != null)
        {
            bgCamera.clearFlags = CameraClearFlags.Skybox;
        }
	}
}
